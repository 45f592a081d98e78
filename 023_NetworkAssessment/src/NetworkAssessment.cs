/*
 * Models one scanned computer and the per-machine security scan, and derives report values from
 * the raw collected data. Computer holds hardware, OS, login, disk and security-product data, and
 * its helpers turn that data into display strings, inclusion and recency decisions, OS-family
 * checks, and affected-computer lists for low disk space. The service-backed and process-backed
 * product dictionaries feed GetActiveSecurityProducts alongside the Security Center lists.
 * Separate comparers sort computers by name or OS install date and assessments by first IPv4
 * address. ComputerSecurityAssessment carries scan options, port/URL results and policy output,
 * and ConfigurationValue is a small data contract.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
	/// <summary>
	/// The class is marked both Serializable and DataContract, so DataContractSerializer writes
	/// only the members tagged DataMember (WindowsServices, the memory figures, Cpus, Os, Domain),
	/// while field-based serializers capture every field.
	/// </summary>
	[Serializable]
	[DataContract(Name="Computer", Namespace="http://schemas.vendor.example")]
	[KnownType(typeof(Cpu))][KnownType(typeof(Cpu))][KnownType(typeof(WindowsService))][KnownType(typeof(WindowsService))][KnownType(typeof(Domain))][KnownType(typeof(Domain))][KnownType(typeof(OperatingSystem))][KnownType(typeof(OperatingSystem))]
	public class Computer : Diffable, IComparable
	{
		/// <summary>
		/// Grade values are plain strings set from outside this class; nothing here computes or
		/// reads them.
		/// </summary>
		public string GradeAntivirus { get; set; }
		public string GradeAntispyware { get; set; }
		public string GradeLocalFirewall { get; set; }
		public string GradeMissingCriticalPatches { get; set; }
		public string GradeInsecureListeningPorts { get; set; }
		public string GradeFailedLogins { get; set; }
		public string GradeNetworkVulnerabilities { get; set; }
		public string GradeScreenLockTimeout { get; set; }
		public string GradeSystemAging { get; set; }
		public string GradeSupportOs { get; set; }
		public string GradeOverall { get; set; }

		public MacComputer macComputer;
		public linux.LinuxComputer linuxComputer;
		public HyperVHost hyperVHost = new HyperVHost();
		/// <summary>
		/// Starts at -1 and is never changed by code in this class.
		/// </summary>
		public int dbId = -1;
		public bool hasData = true;
		public string osBestValue = "";
		public string osBestValueNoOsVersion = "";
		public string directXVersion = "";
		public string osDetailedValue = "";
		public SQLite.Data.SqlDomain DomainClientProgressReport { get; set; }
		public List<string> processorDetails = new List<string>();
		public List<string> mainBoardDetails = new List<string>();
		public List<VideoController> videoControllers = new List<VideoController>();
		public List<Driver> drivers = new List<Driver>();
		public List<TcpIpPrinterPort> tcpIpPrinterPorts = new List<TcpIpPrinterPort>();
		public string distinguishedname = "";
		/// <summary>
		/// Keyed products whose values are cast to ServiceProduct and matched by code in
		/// GetSecurityCenterServiceProducts; appProducts below plays the same role for
		/// process-backed products.
		/// </summary>
		public Dictionary<string, ServiceProduct> serviceProducts = new Dictionary<string, ServiceProduct>();
		public Dictionary<string, ServiceProduct> appProducts = new Dictionary<string, ServiceProduct>();
		public string DomainRole { get; set; }
		public string osReleaseId = "";
		public WindowsFirewall windowsFirewall = new WindowsFirewall();
		/// <summary>
		/// Gets or sets a list of WindowsService objects for the Computer.
		/// </summary>
		[DataMember]
		public List<WindowsService> WindowsServices { get; set; }

		private bool enabled;
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		private List<Printer> printers;
		public List<Printer> Printers
		{
			get
			{
				return printers;
			}
			set
			{
				printers = value;
			}
		}
		private string processorName;
		public string ProcessorName
		{
			get { return processorName; }
			set { processorName = value; }
		}

		public int Id { get; set; }

		private string name;
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		private string ipAddresses;
		public string IpAddresses
		{
			get { return ipAddresses; }
			set { ipAddresses = value; }
		}

		private string dnsEntries;
		public string DnsEntries
		{
			get { return dnsEntries; }
			set { dnsEntries = value; }
		}

		private string operatingSystems;
		public string OperatingSystems
		{
			get { return operatingSystems; }
			set { operatingSystems = value; }
		}

		public List<Share> Shares { get; set; }

		private string status;
		public string Status
		{
			get { return status; }
			set { status = value; }
		}

		private string cpu;
		public string Cpu
		{
			get { return cpu; }
			set { cpu = value; }
		}

		private string osLanguage = string.Empty;
		public string OsLanguage
		{
			get { return osLanguage; }
			set { osLanguage = value; }
		}

		private string locale = string.Empty;
		public string Locale
		{
			get { return locale; }
			set { locale = value; }
		}

		private string enclosure = string.Empty;
		public string Enclosure
		{
			get { return enclosure; }
			set { enclosure = value; }
		}


		public string timeZone = string.Empty;
		public string TimeZone
		{
			get { return timeZone; }
			set { timeZone = value; }
		}

		[DataMember]
		public string Ram { get; set; }

		[DataMember]
		public int RamAvailableMb { get; set; }

		[DataMember]
		public int PageFileMb { get; set; }

		[DataMember]
		public int PageFileAvailableMb { get; set; }

		[DataMember]
		public int SystemCacheMb { get; set; }

		[DataMember]
		public string SystemMemoryState { get; set; }

		private string desktopMonitorCount = string.Empty;
		public string DesktopMonitorCount
		{
			get { return desktopMonitorCount; }
			set { desktopMonitorCount = value; }
		}

		private string systemEventLog;
		public string SystemEventLog
		{
			get { return systemEventLog; }
			set { systemEventLog = value; }
		}

		private string applicationEventLog;
		public string ApplicationEventLog
		{
			get { return applicationEventLog; }
			set { applicationEventLog = value; }
		}

		private string scheduledTasks;
		public string ScheduledTasks
		{
			get { return scheduledTasks; }
			set { scheduledTasks = value; }
		}

		private string diskCapacity;
		public string DiskCapacity
		{
			get { return diskCapacity; }
			set { diskCapacity = value; }
		}

		private List<Disk> disks = new List<Disk>();
		public List<Disk> Disks
		{
			get
			{
				return disks;
			}
			set
			{
				disks = value;
			}
		}

		private List<PhysicalDisk> physicalDisks = new List<PhysicalDisk>();
		public List<PhysicalDisk> PhysicalDisks
		{
			get { return physicalDisks; }
			set { physicalDisks = value; }
		}

		private List<LogonEvent> logonEvents = new List<LogonEvent>();
		public List<LogonEvent> LogonEvents
		{
			get { return logonEvents; }
			set { logonEvents = value; }
		}

		/// <summary>
		/// A public flag that nothing in this class sets or reads beyond its false default.
		/// </summary>
		public bool haveLogonEventFailures = false;

		private List<Application> applications = new List<Application>();
		public List<Application> Applications
		{
			get { return applications; }
			set { applications = value; }
		}

		private string lastLogin;
		public string LastLogin
		{
			get { return lastLogin; }
			set { lastLogin = value; }
		}

		private string lastLoginTimestamp;
		public string LastLoginTimestamp
		{
			get { return lastLoginTimestamp; }
			set { lastLoginTimestamp = value; }
		}

		private string bestLastLogin;
		public string BestLastLogin
		{
			get { return bestLastLogin; }
			set { bestLastLogin = value; }
		}

		public DateTime LastBootTime { get; set; }

		private string serviceTag = string.Empty;
		public string ServiceTag
		{
			get { return serviceTag; }
			set { serviceTag = value; }
		}

		private string cpuCount = string.Empty;
		public string CpuCount
		{
			get { return cpuCount; }
			set { cpuCount = value; }
		}

		private string cpuCoreCount = string.Empty;
		public string CpuCoreCount
		{
			get { return cpuCoreCount; }
			set { cpuCoreCount = value; }
		}

		private string windowsKey = string.Empty;
		public string WindowsKey
		{
			get { return windowsKey; }
			set { windowsKey = value; }
		}

		private string osVersionFromRegistry = string.Empty;
		public string OsVersionFromRegistry
		{
			get { return osVersionFromRegistry; }
			set { osVersionFromRegistry = value; }
		}

		private string makeModel = string.Empty;
		public string MakeModel
		{
			get { return makeModel; }
			set { makeModel = value; }
		}


		private string manufacturer = "";
		public string Manufacturer
		{
			get { return manufacturer; }
			set { manufacturer = value; }
		}

		private List<MemoryBank> memoryBanks = new List<MemoryBank>();
		public List<MemoryBank> MemoryBanks
		{
			get { return memoryBanks; }
			set { memoryBanks = value; }
		}

		[DataMember]
		public List<Cpu> Cpus { get; set; }


		private List<SystemSlot> systemSlots = new List<SystemSlot>();
		public List<SystemSlot> SystemSlots
		{
			get { return systemSlots; }
			set { systemSlots = value; }
		}

		private List<Nic> nics = new List<Nic>();
		public List<Nic> Nics
		{
			get { return nics; }
			set { nics = value; }
		}

		[DataMember]
		public OperatingSystem Os { get; set; }

		private List<SecurityCenter> antiVirusProducts = new List<SecurityCenter>();
		public List<SecurityCenter> AntiVirusProducts
		{
			get { return antiVirusProducts; }
			set { antiVirusProducts = value; }
		}

		private List<SecurityCenter> antiSpywareProducts = new List<SecurityCenter>();
		public List<SecurityCenter> AntiSpywareProducts
		{
			get { return antiSpywareProducts; }
			set { antiSpywareProducts = value; }
		}

		private List<SecurityCenter> firewallProducts = new List<SecurityCenter>();
		public List<SecurityCenter> FirewallProducts
		{
			get { return firewallProducts; }
			set { firewallProducts = value; }
		}

		/// <summary>
		/// Unlike the other product lists, this one is not initialised by the constructor, so it is
		/// null until assigned and GetLocalBackupString then returns an empty string.
		/// </summary>
		public List<SecurityCenter> BackupProducts { get; set; }

		[DataMember]
		public Domain Domain { get; set; }
		public int DomainId { get; set; }
		public string Description { get; set; }
		public string LocalDomain { get; set; }
		public string Workgroup { get; set; }
		public bool WmiWorks { get; set; }
		public bool RemoteRegistryWorks { get; set; }
		public bool CdfRun { get; set; }
		public bool HasEnabledAccess { get; set; }
		public bool PiiRun { get; set; }
		public string GdprScanType { get; set; }
		public string HipaaScanType { get; set; }
		public string PciScanType { get; set; }
		public string Source { get; set; }
		public string Access { get; set; }
		public string MacAddress { get; set; }

		/// <summary>
		/// Only Os, Cpus, WindowsServices and Shares get empty instances here; Printers,
		/// BackupProducts, Domain and the other auto-properties without initialisers stay null.
		/// </summary>
		public Computer()
		{
			Os = new OperatingSystem();
			Cpus = new List<Cpu>();
			WindowsServices = new List<WindowsService>();
			Enabled = true;
			Shares = new List<Share>();
		}

		/// <summary>
		/// Orders by the lowercased name fields, so callers must pass a Computer with a non-null
		/// name, and so must this instance.
		/// </summary>
		public int CompareTo(object obj)
		{
			Computer c = (Computer)obj;
			int result;
			result = this.name.ToLower().CompareTo(c.name.ToLower());
			return result;
		}

		/// <summary>
		/// Two computers are equal when their names match ignoring case under the invariant
		/// culture; any other object type is handled by the base class.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Computer)
			{
				return string.Compare(this.Name, ((Computer)obj).Name, StringComparison.InvariantCultureIgnoreCase) == 0;
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Exclusion happens when enabled access is missing, or when no live check (WMI, remote
		/// registry, scan confirmation) succeeded and the best login is more than 30 days before
		/// runTime. A login exactly 30 days earlier still counts, since runTime must be strictly
		/// greater than login plus 30 days. If the best date can't be resolved, the exception is
		/// swallowed and the recency rule is skipped.
		/// </summary>
		public bool Include(DateTime runTime)
		{
			bool include = true;

			// Must have enabled accounts
			if (!this.HasEnabledAccess)
			{
				include = false;
			}

            // Must have communicated in last 30 days if no WMI, RR, or Scan does not confirm
            if (!this.WmiWorks && !this.RemoteRegistryWorks && !this.CdfRun)
            {
                try
                {
                    string source = "";
                    DateTime bestLogin = SQLite.Data.AssessmentData.GetBestDateTime(this.LastLogin, this.lastLoginTimestamp, ref source);
                    if (runTime > bestLogin.AddDays(30))
                    {
                        include = false;
                    }
                }
                catch (Exception)
                {
                }
            }

			return include;
		}

		/// <summary>
		/// Name is the single identifying property, in line with Equals.
		/// </summary>
		public override string[] GetMatchProperties()
		{
			return new[] { "Name" };
		}

		/// <summary>
		/// The text comes from the source string that GetBestDateTime chooses and returns through
		/// ref, passed through GetDateStringWithFixes; any failure gives an empty string.
		/// </summary>
		public string GetBestLastLogonString()
		{
			string lastLoginString = string.Empty;
			try
			{
				string source = "";
				DateTime bestLogin = SQLite.Data.AssessmentData.GetBestDateTime(this.LastLogin, this.LastLoginTimestamp, ref source);
				lastLoginString = SQLite.Data.AssessmentData.GetDateStringWithFixes(source);
			}
			catch (Exception)
			{
			}
			return lastLoginString;
		}

		/// <summary>
		/// Replaces whatever Utility recognises as a never-logged-in value with its own never-date
		/// text.
		/// </summary>
		public string GetBestLastLogonLocalized()
		{
			string lastLoginString = GetBestLastLogonString();
			if (Utility.IsNeverDateString(lastLoginString))
			{
				lastLoginString = Utility.GetNeverDateString();
			}
			return lastLoginString;
		}

		/// <summary>
		/// Builds one SecurityCenter entry, tagged "sv", for every service-backed product whose
		/// codes contain the given code. Enabled state comes from whether the product is running
		/// and is stored as the strings "True"/"False", matching the Security Center entries so
		/// callers can compare them the same way. Up-to-date status is not known here, so it is set
		/// to "N/A".
		/// </summary>
		public List<SecurityCenter> GetSecurityCenterServiceProducts(string code, bool addAsterisk)
		{
			List<SecurityCenter> products = new List<SecurityCenter>();

			IDictionaryEnumerator enumerator = serviceProducts.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var product = (ServiceProduct)enumerator.Value;

				if (product.codes.Contains(code))
				{
					// These are service backed products, should have from = "sv"
					var fullProduct = new SecurityCenter();
					fullProduct.from = "sv";
					if (addAsterisk)
						fullProduct.Name = product.name + '*';
					else
						fullProduct.Name = product.name;
					if (product.running)
						fullProduct.IsEnabled = "True";
					else
						fullProduct.IsEnabled = "False";
					fullProduct.UpToDate = "N/A";
					products.Add(fullProduct);
				}
			}
			return products;
		}

		/// <summary>
		/// Same shape as the service version but reads appProducts and tags entries "ap"; output
		/// order follows dictionary enumeration.
		/// </summary>
		public List<SecurityCenter> GetSecurityCenterAppProducts(string code, bool addAsterisk)
		{
			List<SecurityCenter> products = new List<SecurityCenter>();

			IDictionaryEnumerator enumerator = appProducts.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var product = (ServiceProduct)enumerator.Value;

				if (product.codes.Contains(code))
				{
					// These are process backed products, should have from = "ap"
					var fullProduct = new SecurityCenter();
					fullProduct.from = "ap";
					if (addAsterisk)
						fullProduct.Name = product.name + '*';
					else
						fullProduct.Name = product.name;
					if (product.running)
						fullProduct.IsEnabled = "True";
					else
						fullProduct.IsEnabled = "False";
					fullProduct.UpToDate = "N/A";
					products.Add(fullProduct);
				}
			}
			return products;
		}

		/// <summary>
		/// Returns Full SecurityCenter Name of matched item type
		/// </summary>
		public string GetActiveSecurityProducts(string code, string emptyString)
		{
            var productNames = new List<string>();

			List<SecurityCenter> products;
			if (code == "v")
			{
				// Antivirus
                foreach (SecurityCenter product in this.antiVirusProducts)
                {
                    if (product.IsEnabled.ToLower() == "true")
                    {
                        productNames.Add(product.Name);
                    }
                }
			}
			else if (code == "s")
			{
				// Antispyware
				foreach (SecurityCenter product in this.antiSpywareProducts)
				{
					if (product.IsEnabled.ToLower() == "true")
					{
						productNames.Add(product.Name);
					}
				}
			}

            // Interrogate services for products
            products = GetSecurityCenterServiceProducts(code, false);
			foreach (SecurityCenter product in products)
			{
				// Stopped services are not counted as active protection.
				if (product.IsEnabled.ToLower() != "true")
				{
					continue;
				}
				bool skip = false;
				foreach (String pn in productNames)
				{
					if (pn.ToLower().Contains(product.Name.ToLower()))
					{
						skip = true;
						break;
					}
				}
				if (!skip)
					productNames.Add(product.Name);
			}

			// Interrogate processes for products only if nothing found yet
			if (productNames.Count == 0)
			{
				products = GetSecurityCenterAppProducts(code, false);
				foreach (SecurityCenter product in products)
				{
					if (!productNames.Contains(product.Name))
						productNames.Add(product.Name);
				}
			}

			// Should be populated with a product
			if (productNames.Count < 1)
				return emptyString;
			return String.Join(", ", productNames.ToArray());
		}

		/// <summary>
		/// Thirty-day shortcut for IsLoggedWithinDaysCount.
		/// </summary>
		public bool IsLoggedWithinThirtyDaysCount(DateTime runDate)
		{
			return IsLoggedWithinDaysCount(runDate, 30);
		}

		/// <summary>
		/// Returns true when runDate is no later than the best login plus dayCount days, so the
		/// boundary day counts. Any run date before the year 2000 gives false, as does any
		/// exception while resolving the login date.
		/// </summary>
		public bool IsLoggedWithinDaysCount(DateTime runDate, int dayCount)
		{
			bool loggedIn = false;

			try
			{
				string source = "";
				DateTime bestLogin = SQLite.Data.AssessmentData.GetBestDateTime(LastLogin, lastLoginTimestamp, ref source);

				if (runDate.Year < 2000)
				{
					return loggedIn;
				}

				if (runDate <= bestLogin.AddDays(dayCount))
				{
					loggedIn = true;
				}
			}
			catch (Exception)
			{
			}
			return loggedIn;
		}

		/// <summary>
		/// The result counts calendar months and ignores the day of month. For example, a run in
		/// March of year N against an install in December of year N-1 gives (12N+3) - (12(N-1)+12)
		/// = 3. It is -1 when Os is null, the install date doesn't parse, or the date is earlier
		/// than 1970.
		/// </summary>
		public int GetOsInstallAgeInMonths(DateTime runDate)
		{
			// anything < 0 is weird and could be unknown or error
			int monthCount = -1;
			try
			{
				if (this.Os == null)
				{
					return monthCount;
				}
				DateTime installDate = DateTime.Now;

				try
				{
					installDate = DateTime.Parse(this.Os.InstallDate);
				}
				catch(Exception)
				{
					return monthCount;
				}

				// Dates before 1970 are treated as errors
				try
				{
					if (installDate < DateTime.Parse("1/1/1970"))
					{
						return monthCount;
					}
				}
				catch (Exception)
				{
					return monthCount;
				}

				monthCount = (runDate.Year * 12 + runDate.Month) - (installDate.Year * 12 + installDate.Month);

				// a count of -1 would look like an error, report it as zero months
				if (monthCount == -1)
				{
					return 0;
				}
			}
			catch
			{
			}
			return monthCount;
		}

		/// <summary>
		/// Matching is case-sensitive: "OS X" or "macOS" anywhere, or a leading "Darwin".
		/// </summary>
		public bool IsMacOs(string bestOs)
		{
			if (bestOs != null)
			{
				if (bestOs.Contains("OS X"))
				{
					return true;
				}
				if (bestOs.Contains("macOS"))
				{
					return true;
				}
				if (bestOs.StartsWith("Darwin"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The OS text is lowercased first, so each distribution name matches anywhere in the
		/// string regardless of case; null gives false.
		/// </summary>
		public bool IsLinux(string bestOs)
		{
			if (bestOs != null)
			{
				string checkOs = bestOs.ToLower();
				if (checkOs.Contains("centos"))
				{
					return true;
				}
				if (checkOs.Contains("debian"))
				{
					return true;
				}
				if (checkOs.Contains("linux"))
				{
					return true;
				}
				if (checkOs.Contains("red hat"))
				{
					return true;
				}
				if (checkOs.Contains("suse"))
				{
					return true;
				}
				if (checkOs.Contains("ubuntu"))
				{
					return true;
				}
				if (checkOs.Contains("fedora"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Produces one line per disk in the form "&lt;drive&gt; &lt;avail&gt; GB free /
		/// &lt;total&gt; GB total", or an empty string when there are no disks or building the text
		/// throws.
		/// </summary>
		public string GetDisksString()
		{
			try
			{
				System.Text.StringBuilder disks = new System.Text.StringBuilder();

				if (this.Disks.Count > 0)
				{
					foreach (Disk drive in this.Disks)
					{
						disks.AppendLine(drive.Drive + " " + drive.Avail + " GB free / " + drive.Total + " GB total");
					}
				}
				return disks.ToString();
			}
			catch { }
			return "";
		}

		/// <summary>
		/// Bank descriptions are concatenated with no separator added, so the split in
		/// GetNewMemoryBanksString only separates banks whose descriptions already contain
		/// Environment.NewLine.
		/// </summary>
		public string GetMemoryBanksString()
		{
			try
			{
				string banks = "";
				foreach (MemoryBank bank in this.MemoryBanks)
				{
					banks += bank.GetDescription();
				}
				banks = GetNewMemoryBanksString(banks);
				return banks;
			}
			catch { }
			return "";
		}

		/// <summary>
		/// Each "&lt;slot available&gt;" line (exact, case-sensitive) is counted instead of kept,
		/// and blank lines are dropped. The other lines are rejoined with a summary line appended.
		/// For example, "A", "&lt;slot available&gt;", "B", "&lt;slot available&gt;" becomes "A",
		/// "B", "Empty Slots Available: 2".
		/// </summary>
		public static string GetNewMemoryBanksString(string memoryBanks)
		{
			string newBanks = "";
			string[] banks = memoryBanks.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			int emptyCount = 0;
			List<string> realBanks = new List<string>();
			foreach (string bank in banks)
			{
				if (bank.Equals("<slot available>"))
				{
					emptyCount++;
				}
				else
				{
					realBanks.Add(bank);
				}
			}

			if (emptyCount > 0)
			{
				realBanks.Add("Empty Slots Available: " + emptyCount);
			}

			newBanks = string.Join(Environment.NewLine, realBanks);
			return newBanks;
		}

		/// <summary>
		/// Convert.ToBoolean accepts "True"/"true" and treats null as false; any other text throws,
		/// and the catch then turns the whole result into an empty string. Each name is followed by
		/// a space, so a non-empty result ends with one. The two methods that follow work the same
		/// way.
		/// </summary>
		public string GetActiveAntiVirusString()
		{
			try
			{
				string avProducts = "";
				foreach (SecurityCenter secCenter in this.AntiVirusProducts)
				{
					if (Convert.ToBoolean(secCenter.IsEnabled))
					{
						avProducts += secCenter.Name + " ";
					}
				}
				return avProducts;
			}
			catch { }

			return "";
		}

		public string GetActiveAntiSpywareString()
		{
			try
			{
				string asProducts = "";
				foreach (SecurityCenter secCenter in this.AntiSpywareProducts)
				{
					if (Convert.ToBoolean(secCenter.IsEnabled))
					{
						asProducts += secCenter.Name + " ";
					}
				}
				return asProducts;
			}
			catch { }

			return "";
		}

		public string GetActiveFirewallString()
		{
			try
			{
				string firewallProducts = "";
				foreach (SecurityCenter secCenter in this.FirewallProducts)
				{
					if (Convert.ToBoolean(secCenter.IsEnabled))
					{
						firewallProducts += secCenter.Name + " ";
					}
				}
				return firewallProducts;
			}
			catch { }
			return "";
		}

		/// <summary>
		/// BackupProducts is not created by the constructor, so when it is null the exception is
		/// caught and the empty string is returned.
		/// </summary>
		public string GetLocalBackupString()
		{
			string backupProducts = string.Empty;
			try
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				foreach (SecurityCenter backup in BackupProducts)
				{
					if (Convert.ToBoolean(backup.IsEnabled))
					{
						sb.Append(backup.Name).Append(" ");
					}
				}
				backupProducts = sb.ToString();
			}
			catch (Exception)
			{
			}
			return backupProducts;
		}

		/// <summary>
		/// Returns the MAC of the first NIC whose address list still has text after IPv4 filtering,
		/// or null if no NIC qualifies or an exception occurs.
		/// </summary>
		public string GetFirstIpv4MacAddress()
		{
			string macAddress = null;
			try
			{
				if (this.Nics != null && this.Nics.Count > 0)
				{
					foreach (Nic nic in this.Nics)
					{
						var ip = SQLite.Data.AssessmentData.GetOnlyIpV4Addresses(nic.IpAddresses);
						if (!string.IsNullOrEmpty(ip))
						{
							macAddress = nic.MacAddress;
							break;
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return macAddress;
		}

        /// <summary>
        /// Adds the computer name at most once, on the first low-space drive, which gives a
        /// per-computer list.
        /// </summary>
        public void DisksNetworkIssueTypeDiskSpaceAddAffectedComputerNames(List<string> affected)
        {
            foreach (Disk drive in this.Disks)
            {
                double percent = 0.0;
                if (drive.IsLowDiskSpace(ref percent))
                {
                    affected.Add(this.Name);
                    break;
                }
            }
        }

        /// <summary>
        /// Adds one detailed entry per low-space drive, so a computer can appear several times, as
        /// "name - drive : N GB free".
        /// </summary>
        public void DisksCMMCLevel2IssueTypeDiskSpaceAddedAffectedComputerNamesDrivesAvailableSpace(List<string> affected)
        {
            foreach (Disk drive in this.Disks)
            {
                double percent = 0.0;
                if (drive.IsLowDiskSpace(ref percent))
                {
                    affected.Add(this.Name + " - " + drive.Drive + " : " + drive.Avail + " GB free");
                }
            }
        }

        /// <summary>
        /// Linux mount-point counterpart of the per-computer disk check; nothing is added when
        /// Linux data or its mount points are absent.
        /// </summary>
        public void LinuxMountPointsNetworkIssueTypeDiskSpaceAddAffectedComputerNames(List<string> affected)
        {
            if (this.linuxComputer != null && this.linuxComputer.mountPoints != null)
            {
                foreach (linux.LinuxMountPoint mountPoint in this.linuxComputer.mountPoints)
                {
                    double percent = 0.0;
                    if (mountPoint.IsLowDiskSpace(ref percent))
                    {
                        affected.Add(this.Name);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Linux counterpart of the per-drive detailed list, using the mount path and available
        /// gigabytes.
        /// </summary>
        public void LinuxMountPointsCMMCLevel2IssueTypeDiskSpaceAddedAffectedComputerNamesDrivesAvailableSpace(List<string> affected)
        {
            if (this.linuxComputer != null && this.linuxComputer.mountPoints != null)
            {
                foreach (linux.LinuxMountPoint mountPoint in this.linuxComputer.mountPoints)
                {
                    double percent = 0.0;
                    if (mountPoint.IsLowDiskSpace(ref percent))
                    {
                        affected.Add(this.Name +" - "+ mountPoint.mountedOn +" : " + mountPoint.availGb + " GB free");
                    }
                }
            }
        }

        /// <summary>
        /// The localised "free" and "GB total" words come from the caller; lines are appended to
        /// the caller's builder, and nothing is written without Linux mount points.
        /// </summary>
        public void AppendLinesLinuxDiskCapacity(ref System.Text.StringBuilder disks, string freeString, string GBtotalString)
        {
            if (this.linuxComputer != null && this.linuxComputer.mountPoints != null && this.linuxComputer.mountPoints.Count > 0)
            {
                foreach (linux.LinuxMountPoint linuxDrive in this.linuxComputer.mountPoints)
                {
                    disks.AppendLine(linuxDrive.mountedOn + " " + linuxDrive.availGb + " GB " + freeString + " / " + linuxDrive.totalGb + " " + GBtotalString);
                }
            }
        }
    }

    public class ComputerComparerByAge : IComparer<Computer>
	{
		/// <summary>
		/// A null argument, or both Os values null, compares equal. A computer with no Os sorts
		/// before one that has it. Otherwise install dates are parsed and compared, and any parse
		/// failure treats the pair as equal.
		/// </summary>
		public int Compare(Computer x, Computer y)
		{
			int result;
			if (x == null || y == null)
			{
				result = 0;
			}
			else if (x.Os == null && y.Os == null)
			{
				result = 0;
			}
			else if (x.Os == null)
			{
				result = -1;
			}
			else if (y.Os == null)
			{
				result = 1;
			}
			else
			{
				try
				{
					result = DateTime.Parse(x.Os.InstallDate).CompareTo(DateTime.Parse(y.Os.InstallDate));
				}
				catch (Exception)
				{
					result = 0;
				}
			}
			return result;
		}
	}

    public class ComputerComparerByName : IComparer<Computer>
    {
        /// <summary>
        /// Uses culture-sensitive, case-sensitive string.Compare; identical names, or an exception,
        /// give 0.
        /// </summary>
        public int Compare(Computer x, Computer y)
        {
            try
            {
                if (x.Name != y.Name)
                    return string.Compare(x.Name, y.Name);
            }
            catch
            {
            }
            return 0;
        }
    }

    /// <summary>
    /// Per-computer scan record: identity and environment, chosen scan options, port and URL test
    /// results, and collected policy and screen-saver settings.
    /// </summary>
    public class ComputerSecurityAssessment : Diffable
    {
        /// <summary>
        /// Contstructs a new ComputerSecurityAssessment.
        /// </summary>
        public ComputerSecurityAssessment()
        {
        }
        public string dllVersion = "";
        /// <summary>
        /// The default DateTime, unlike runDateUtc, which is set explicitly to MinValue; both hold
        /// the same value.
        /// </summary>
        public DateTime runDate = new DateTime();
        public DateTime runDateUtc = DateTime.MinValue;

        public string timezone = "";
        public string culture = "";
        public string computerName = "";
        public string userDomain = "";
        public string ipAddresses = "";
        public string os = "";
        public string guid = "";

        // Scan Options
        public bool testports = false;
        public bool testurls = false;
        public bool policies = false;
        public bool screensaver = false;
        public bool usb = false;
        public bool wifi = false;
        public bool skipentertainment = false;
        public bool skipporn = false;
        public bool skipshareware = false;
        public bool skipsocialmedia = false;
        public bool skipwarez = false;
        public bool skipwebmail = false;
        public string externalServer = "";

        /// <summary>
        /// Results for each tested port go into the connected or not-connected list for its
        /// protocol.
        /// </summary>
        public List<int> tcpPortConnected = new List<int>();
        public List<int> tcpPortNotConnected = new List<int>();
        public List<int> udpPortConnected = new List<int>();
        public List<int> udpPortNotConnected = new List<int>();
        public List<Url> urlList = new List<Url>();

        public bool haveUrlResponseDomain = false;

        public string policyDomain = "";
        public List<SecurityReportTableSection> defaultDomainPolicySections = new List<SecurityReportTableSection>();
        public List<SecurityReportTableSection> defaultDcPolicySections = new List<SecurityReportTableSection>();
        public List<SecurityReportTableSection> defaultDomainPolicySectionsFromXml = new List<SecurityReportTableSection>();
        public List<SecurityReportTableSection> defaultDcPolicySectionsFromXml = new List<SecurityReportTableSection>();
        public string secedit = "";
        public string passwordPolicy = "";
        public string accountLockoutPolicy = "";
        public string auditPolicy = "";
        public string userRightsAssignment = "";
        public string securityOptions = "";
        public string auditpolOutput = "";
        public Dictionary<string, string> seceditRows = new Dictionary<string, string>();

        public bool isScreenSaverSecure = false;
        public int screenSaverTimeout = 0;
        public string screenSaverExe = "";
        public int inactivityTimeoutSecs = 0;
    }

    class ComputerSecurityAssessmentComparerByIp : IComparer<ComputerSecurityAssessment>
    {
        public int Compare(ComputerSecurityAssessment x, ComputerSecurityAssessment y)
        {
            try
            {
                var xFirstIp = x.ipAddresses.Replace(" ", string.Empty).Split(',')[0];
                var yFirstIp = y.ipAddresses.Replace(" ", string.Empty).Split(',')[0];

                string[] xIpParts = xFirstIp.Split('.');
                string[] yIpParts = yFirstIp.Split('.');
                for (int i = 0; i < 4; i++)
                {
                    int xValue = 0;
                    int yValue = 0;
                    int.TryParse(xIpParts[i], out xValue);
                    int.TryParse(yIpParts[i], out yValue);
                    if (xValue != yValue)
                        return xValue - yValue; // ints can be compared directly
                }
            }
            catch
            {
            }
            return string.Compare(x.computerName, y.computerName);
        }

    }

    /// <summary>
    /// Name/value pair with an in-use value and description; all four properties are data members
    /// under the same contract namespace as Computer.
    /// </summary>
    [Serializable]
    [DataContract(Name="ConfigurationValue", Namespace="http://schemas.vendor.example")]
    public class ConfigurationValue
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Value { get; set; }
        [DataMember]
        public int ValueInUse { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
