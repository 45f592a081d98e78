/*
 * Defines the protobuf-net data contracts that carry a network assessment's dashboard data, with
 * `Dashboard` as the root object. `Dashboard` holds domain summaries, per-category lists,
 * management plans and scan metadata; the other contract types are its nested parts or per-device
 * detail records. Almost every value, including counts, percentages, dates and yes/no flags, is
 * held as a string, so nothing here parses or range-checks it. `ManagementPlanCategoryMappings` is
 * the only code with behaviour. It adds fixed groups of category names into the
 * `ScannedCategories` set of a given `Dashboard`, and that set is the state its methods share.
 * Those methods can be called in any order and any number of times, because the set ignores
 * repeats.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using NetworkAssessment.Reports.Portal.DataExplore.DataDetails;
using NetworkAssessment.Reports.Portal.DataExplore.SmartTag;

namespace NetworkAssessment.Reports.Portal.DataExplore
{
    /// <summary>
    /// Defines a computer drive on a device
    /// </summary>
    [ProtoContract]
    public class ComputerDriver
    {
        /// <summary>
        /// The number in each ProtoMember attribute, not the property's position, identifies the
        /// field in serialized data. Renumbering or reusing a number therefore stops data written
        /// earlier from being read back into the same property.
        /// </summary>
        [ProtoMember(1)] public string DriveName { get; set; }
        [ProtoMember(2)] public string Model { get; set; }
        [ProtoMember(3)] public string SerialNumber { get; set; }
        [ProtoMember(4)] public string Capacity { get; set; }
        [ProtoMember(5)] public string Used { get; set; }
        [ProtoMember(6)] public string PercentUsed { get; set; }
        [ProtoMember(7)] public string Available { get; set; }
        [ProtoMember(8)] public string PercentAvailable { get; set; }
    }

    /// <summary>
    /// Defines the end point security
    /// </summary>
    [ProtoContract]
    public class EndpointSecurity
    {
        /// <summary>
        /// No list is created in this class, so each is null until something assigns it; readers
        /// should check for null before enumerating.
        /// </summary>
        [ProtoMember(1)] public List<SecurityDetail> AntiVirus { get; set; }
        [ProtoMember(2)] public List<SecurityDetail> AntiSpyware { get; set; }
        [ProtoMember(3)] public List<SecurityDetail> Firewall { get; set; }
        [ProtoMember(4)] public List<SecurityDetail> BackUp { get; set; }
    }

    [ProtoContract]
    public class SecurityDetail
    {
        [ProtoMember(1)] public string Name { get; set; }
        /// <summary>
        /// These are strings rather than booleans, so whatever text the producer writes is carried
        /// through unchanged.
        /// </summary>
        [ProtoMember(2)] public string On { get; set; }
        [ProtoMember(3)] public string Current { get; set; }
    }

    /// <summary>
    /// Defines the overall patch status of the device
    /// </summary>
    [ProtoContract]
    public class PatchStatus
    {
        /// <summary>
        /// Patch issues are kept in two separate lists by the heading each appears under; both are
        /// null until assigned.
        /// </summary>
        [ProtoMember(1)] public List<PatchIssue> MicrosoftBaselineSecurityAnalyzer { get; set; }
        [ProtoMember(2)] public List<PatchIssue> WindowsUpdates { get; set; }
    }

    [ProtoContract]
    public class PatchIssue
    {
        [ProtoMember(1)] public string Issue { get; set; }
        /// <summary>
        /// `Score` is text, so ordering or comparing issues by score needs parsing by the caller.
        /// </summary>
        [ProtoMember(2)] public string Score { get; set; }
        [ProtoMember(3)] public string Assessment { get; set; }
    }

    /// <summary>
    /// Defines License Keys for Device
    /// </summary>
    [ProtoContract]
    public class LicenseKeys
    {
        /// <summary>
        /// The only member is a list of application and key pairs, which stays null until assigned.
        /// </summary>
        [ProtoMember(1)] public List<DetectedApps> Applications { get; set; }
    }

    [ProtoContract]
    public class DetectedApps
    {
        [ProtoMember(1)] public string ApplicationName { get; set; }
        [ProtoMember(2)] public string LicenseKey { get; set; }
    }

    /// <summary>
    /// Contains shared details on a device
    /// </summary>
    [ProtoContract]
    public class Shares
    {
        [ProtoMember(1)] public List<SharePermissions> PermissionsForShare { get; set; }
    }

    [ProtoContract]
    public class SharePermissions
    {
        [ProtoMember(1)] public string ShareName { get; set; }
        [ProtoMember(2)] public string ShareType { get; set; }
        [ProtoMember(3)] public string SharePath { get; set; }
        /// <summary>
        /// Each `TrusteeList` object is a single entry holding a name and an access mask, so this
        /// property is a list of those entries despite the type's plural-sounding name.
        /// </summary>
        [ProtoMember(4)] public List<TrusteeList> TrusteeList { get; set; }
        [ProtoMember(5)] public List<FolderSecurity> FolderSecurityList { get; set; }
    }

    [ProtoContract]
    public class TrusteeList
    {
        [ProtoMember(1)] public string Name { get; set; }
        /// <summary>
        /// The access mask is stored as text, so any bit testing needs parsing elsewhere.
        /// </summary>
        [ProtoMember(2)] public string AccessMask { get; set; }
    }

    [ProtoContract]
    public class FolderSecurity
    {
        [ProtoMember(1)] public string Identity { get; set; }
        [ProtoMember(2)] public string Type { get; set; }
        [ProtoMember(3)] public string Rights { get; set; }
    }

    /// <summary>
    /// Contains a list of printer a device is connected to
    /// </summary>
    [ProtoContract]
    public class ConnectedPrinters
    {
        [ProtoMember(1)] public List<PrinterDetails> Printers { get; set; }
        /// <summary>
        /// Shared printers reuse `SharePermissions`, so each one carries the same name, type, path,
        /// trustee and folder-security shape as a file share.
        /// </summary>
        [ProtoMember(2)] public List<SharePermissions> SharedPrinters { get; set; }
    }

    [ProtoContract]
    public class PrinterDetails
    {
        [ProtoMember(1)] public string IPAddress { get; set; }
        [ProtoMember(2)] public string PrinterName { get; set; }
        [ProtoMember(3)] public string AccessedFrom { get; set; }
        [ProtoMember(4)] public string Location { get; set; }
        [ProtoMember(5)] public string Comment { get; set; }
    }

    [ProtoContract]
    public class ComputerApplication
    {
        /// <summary>
        /// `ComputerApplications` is the element type here: one name and version per entry.
        /// </summary>
        [ProtoMember(1)] public List<ComputerApplications> App { get; set; }
    }

    [ProtoContract]
    public class ComputerApplications
    {
        [ProtoMember(1)] public string ApplicationName { get; set; }
        [ProtoMember(2)] public string Version { get; set; }
    }

    [ProtoContract]
    public class ComputerListeningPorts
    {
        /// <summary>
        /// Ports are plain strings, so no numeric range is enforced.
        /// </summary>
        [ProtoMember(1)] public List<string> Ports { get; set; }
    }

    [ProtoContract]
    public class ComputerUsers
    {
        [ProtoMember(1)] public List<LogonUser> InteractiveLogon { get; set; }
        [ProtoMember(2)] public List<LogonUser> NetworkLogon { get; set; }
        [ProtoMember(3)] public List<LogonUser> RemoteLogon { get; set; }
    }

    [ProtoContract]
    public class LogonUser
    {
        [ProtoMember(1)] public string UserName { get; set; }
        /// <summary>
        /// Success and failure counts come in matching pairs for each suffix, all as strings;
        /// nothing here checks that they are numbers.
        /// </summary>
        [ProtoMember(2)] public string Success30 { get; set; }
        [ProtoMember(3)] public string Failed30 { get; set; }
        [ProtoMember(4)] public string Success7 { get; set; }
        [ProtoMember(5)] public string Failed7 { get; set; }
        [ProtoMember(6)] public string Success24 { get; set; }
        [ProtoMember(7)] public string Failed24 { get; set; }
    }

    [ProtoContract]
    public class Dashboard
    {
        /// <summary>
        /// This set is the state that `ManagementPlanCategoryMappings` writes to. Because it is a
        /// `HashSet`, overlapping groups collapse: calling `SetNetworkCovered` (4 names) and then
        /// `SetSecurityCovered` (2 names) leaves 5 entries, since both add
        /// "NDPro-Dashboard-Security".
        /// </summary>
        [ProtoMember(1)] public HashSet<string> ScannedCategories = new HashSet<string>();
        /// <summary>
        /// Unlike the nested types' properties, every collection and child object of `Dashboard` is
        /// created at declaration. A new `Dashboard` can therefore be filled with `Add` calls
        /// without null checks.
        /// </summary>
        [ProtoMember(2)] public ManagementPlans ManagementPlans = new ManagementPlans();
        [ProtoMember(3)] public Domain Domain = new Domain();
        [ProtoMember(4)] public List<DomainComputer> Computers = new List<DomainComputer>();
        [ProtoMember(5)] public List<UserDomain> Users = new List<UserDomain>();
        [ProtoMember(6)] public List<UserDomain> LocalAccounts = new List<UserDomain>();
        [ProtoMember(7)] public List<Database> Databases = new List<Database>();
        [ProtoMember(8)] public List<Exchange> Exchanges = new List<Exchange>();
        [ProtoMember(9)] public List<Applications> Applications = new List<Applications>();
        /// <summary>
        /// These sit beside `Applications` in the source but carry tags 33 and 34; source order has
        /// no effect on the serialized form, only the tag numbers do.
        /// </summary>
        [ProtoMember(33)] public List<Applications> MacOSApplications = new List<Applications>();
        [ProtoMember(34)] public List<Applications> LinuxApplications = new List<Applications>();
        [ProtoMember(10)] public List<GroupDetails> SecurityGroupDetails = new List<GroupDetails>();
        [ProtoMember(11)] public List<ADDevices> NonADDetails = new List<ADDevices>();
        [ProtoMember(12)] public Printers Printers = new Printers();
        [ProtoMember(13)] public List<DNSDetails> DNSDetails = new List<DNSDetails>();
        [ProtoMember(14)] public List<SSID> SSIDs = new List<SSID>();

        /// <summary>
        /// Each date is kept as display text plus a separate ISO 8601 string, with the time zone
        /// apart. Nothing here derives one from the other, so whoever sets one must set the
        /// matching field too.
        /// </summary>
        [ProtoMember(15)] public string ScanDate { get; set; }
        [ProtoMember(16)] public string ScanDateIso8601 { get; set; }
        [ProtoMember(17)] public string ScanDateTimeZone { get; set; }
        [ProtoMember(18)] public string PublishedDate { get; set; }
        [ProtoMember(19)] public string PublishDateIso8601 { get; set; }

        [ProtoMember(20)] public string ScanCulture { get; set; }
        [ProtoMember(21)] public string SourceOfScanDate { get; set; }
        /// <summary>
        /// The `Has*` flags are strings rather than booleans, so a reader compares whatever text
        /// the producer wrote.
        /// </summary>
        [ProtoMember(22)] public string HasNetworkData { get; set; }
        [ProtoMember(23)] public string HasSecurityData { get; set; }
        [ProtoMember(24)] public string HasWifiScans { get; set; }

        [ProtoMember(25)] public string HasInternalVulScans { get; set; }

        [ProtoMember(26)] public string HasPreviousInternalVulScans { get; set; }
        [ProtoMember(27)] public string HasExternalVulScans { get; set; }
        [ProtoMember(28)] public string HasExchangeData { get; set; }
        [ProtoMember(29)] public string HasNdPro { get; set; }
        [ProtoMember(30)] public string HasSqlServerDataAndNDPro { get; set; }
        [ProtoMember(31)] public string HasCloudDataAndNDPro { get; set; }

        [ProtoMember(32)] public string HasAwsDataAndNDPro { get; set; }
    }

    [ProtoContract]
    public class Database
    {
        /// <summary>
        /// Counts for each server instance are strings, like the rest of the report values.
        /// </summary>
        [ProtoMember(1)] public string Domain { get; set; }
        [ProtoMember(2)] public string Server { get; set; }
        [ProtoMember(3)] public string Instance { get; set; }
        [ProtoMember(4)] public string Version { get; set; }
        [ProtoMember(5)] public string DatabaseCount { get; set; }
        [ProtoMember(6)] public string EnabledJobsCount { get; set; }
    }

    #region Domain

    [ProtoContract]
    public class Domain
    {
        /// <summary>
        /// `Names` is a list, so one report can cover several domains; it is null until assigned.
        /// </summary>
        [ProtoMember(1)] public List<string> Names { get; set; }      
        [ProtoMember(2)] public Details Details { get; set; }
        [ProtoMember(3)] public Summary Summary { get; set; }
    }

    [ProtoContract]
    public class Details
    {
        /// <summary>
        /// The totals are strings and are not computed from the `Dashboard` lists here. Tags 11 and
        /// 12 were placed after 4 in the source, which is valid because tag numbers need only be
        /// unique.
        /// </summary>
        [ProtoMember(1)] public string Computers { get; set; }
        [ProtoMember(2)] public string Users { get; set; }
        [ProtoMember(3)] public string Databases { get; set; }
        [ProtoMember(4)] public string ApplicationsTotal { get; set; }
        [ProtoMember(11)] public string MacOSApplicationsTotal { get; set; }
        [ProtoMember(12)] public string LinuxApplicationsTotal { get; set; }
        [ProtoMember(5)] public string PrintersTotal { get; set; }
        [ProtoMember(6)] public string NonADTotal { get; set; }
        [ProtoMember(7)] public string SecurityGroupsTotal { get; set; }
        [ProtoMember(8)] public string DNSTotal { get; set; }
        [ProtoMember(9)] public string SSIDCount { get; set; }
        [ProtoMember(10)] public string LocalAccounts { get; set; }
    }

    [ProtoContract]
    public class Summary
    {
        /// <summary>
        /// `UsersSummary` serves both domain users (tag 2) and local accounts (tag 9), so the same
        /// enabled or disabled breakdown applies to each.
        /// </summary>
        [ProtoMember(1)] public DomainDetails DomainDetails { get; set; }
        [ProtoMember(2)] public UsersSummary Users { get; set; }
        [ProtoMember(3)] public SecurityGroup SecurityGroup { get; set; }
        [ProtoMember(4)] public ComputerInDomain ComputerInDomain { get; set; }
        [ProtoMember(5)] public Miscellaneous Miscellaneous { get; set; }
        [ProtoMember(6)] public WorkstationAgeSummary WorkstationAging { get; set; }
        [ProtoMember(7)] public PotentialLiabilitySummary PotentialLiability { get; set; }
        [ProtoMember(8)] public SensitiveDataSummary SensitiveData { get; set; }
        [ProtoMember(9)] public UsersSummary LocalAccounts { get; set; }
    }

    [ProtoContract]
    public class DomainDetails
    {
        [ProtoMember(1)] public string DomainControllers { get; set; }
        [ProtoMember(2)] public string NumberOfOrgUnits { get; set; }
    }

    [ProtoContract]
    public class UsersSummary
    {
        /// <summary>
        /// Enabled and disabled accounts are each split into login within or older than the 30-day
        /// mark; no check ensures the two parts add up to the total.
        /// </summary>
        [ProtoMember(1)] public string TotalEnabled { get; set; }
        [ProtoMember(2)] public string LastLoginWithin30Enabled { get; set; }
        [ProtoMember(3)] public string LastLoginOlderThan30Enabled { get; set; }
        [ProtoMember(4)] public string TotalDisabled { get; set; }
        [ProtoMember(5)] public string LastLoginWithin30Disabled { get; set; }
        [ProtoMember(6)] public string LastLoginOlderThan30Disabled { get; set; }
    }

    [ProtoContract]
    public class SecurityGroup
    {
        [ProtoMember(1)] public string GroupsWithUsers { get; set; }
        [ProtoMember(2)] public string TotalGroups { get; set; }
    }

    [ProtoContract]
    public class ComputerInDomain
    {
        [ProtoMember(1)] public string TotalComputers { get; set; }
        [ProtoMember(2)] public string LastLoginWithin30 { get; set; }
        [ProtoMember(3)] public string LastLoginOlderThan30 { get; set; }
        /// <summary>
        /// Maps one string key to one string value; keys are unique as in any Dictionary, and the
        /// map is null until assigned.
        /// </summary>
        [ProtoMember(4)] public Dictionary<string, string> Os { get; set; }
    }

    [ProtoContract]
    public class Miscellaneous
    {
        [ProtoMember(1)] public string NonAD { get; set; }
        [ProtoMember(2)] public string MXRecords { get; set; }
        [ProtoMember(3)] public string MSSQL { get; set; }
        [ProtoMember(4)] public string WebServers { get; set; }
        [ProtoMember(5)] public string Printers { get; set; }
        [ProtoMember(6)] public string ExchangeServers { get; set; }
        [ProtoMember(7)] public string NetworkShares { get; set; }
        [ProtoMember(8)] public string InstalledApp { get; set; }
    }

    [ProtoContract]
    public class WorkstationAgeSummary
    {
        /// <summary>
        /// Each age bucket is a separate string count; nothing here checks that the buckets
        /// together match the computer total.
        /// </summary>
        [ProtoMember(1)] public string LessThan13Months { get; set; }
        [ProtoMember(2)] public string LessThan24Months { get; set; }
        [ProtoMember(3)] public string LessThan36Months { get; set; }
        [ProtoMember(4)] public string LessThan48Months { get; set; }
        [ProtoMember(5)] public string LessThan60Months { get; set; }
        [ProtoMember(6)] public string MoreThan60Months { get; set; }
    }

    [ProtoContract]
    public class PotentialLiabilitySummary
    {
        /// <summary>
        /// This type and `SensitiveDataSummary` have identical members and tag numbers but are
        /// separate types, so a value of one cannot be assigned to a property of the other.
        /// </summary>
        [ProtoMember(1)] public string SSN { get; set; }
        [ProtoMember(2)] public string DL { get; set; }
        [ProtoMember(3)] public string ACH { get; set; }
        [ProtoMember(4)] public string Visa { get; set; }
        [ProtoMember(5)] public string DiscoverCard { get; set; }
        [ProtoMember(6)] public string MasterCard { get; set; }
        [ProtoMember(7)] public string Amex { get; set; }
        [ProtoMember(8)] public string Diners { get; set; }
        [ProtoMember(9)] public string Other { get; set; }
    }

    [ProtoContract]
    public class SensitiveDataSummary
    {
        [ProtoMember(1)] public string SSN { get; set; }
        [ProtoMember(2)] public string DL { get; set; }
        [ProtoMember(3)] public string ACH { get; set; }
        [ProtoMember(4)] public string Visa { get; set; }
        [ProtoMember(5)] public string DiscoverCard { get; set; }
        [ProtoMember(6)] public string MasterCard { get; set; }
        [ProtoMember(7)] public string Amex { get; set; }
        [ProtoMember(8)] public string Diners { get; set; }
        [ProtoMember(9)] public string Other { get; set; }
    }

    [ProtoContract]
    public class Exchange
    {
        /// <summary>
        /// One entry per mail server, with name, domain and version as text.
        /// </summary>
        [ProtoMember(1)] public string Name { get; set; }
        [ProtoMember(2)] public string Domain { get; set; }
        [ProtoMember(3)] public string Version { get; set; }
    }

    #endregion

    #region Management Plans

    /// <summary>
    /// Each public method adds a fixed group of category names to a dashboard's
    /// `ScannedCategories`. Nothing is ever removed, so coverage only grows, and calls can come in
    /// any order or repeat.
    /// </summary>
    public static class ManagementPlanCategoryMappings
    {
        public static void SetNetworkCovered(Dashboard dashboard)
        {
            SetManagementPlanCovered(dashboard, MAPPINGS_NETWORK);
        }

        public static void SetSecurityCovered(Dashboard dashboard)
        {
            SetManagementPlanCovered(dashboard, MAPPINGS_SECURITY);
        }

        public static void SetExchangeCovered(Dashboard dashboard)
        {
            SetManagementPlanCovered(dashboard, MAPPINGS_EXCHANGE);
        }

        public static void SetSqlCovered(Dashboard dashboard)
        {
            SetManagementPlanCovered(dashboard, MAPPINGS_SQL);
        }

        public static void SetMcamCovered(Dashboard dashboard)
        {
            SetManagementPlanCovered(dashboard, MAPPINGS_MCAM);
        }

        /// <summary>
        /// Adds each name in turn. A repeated name is ignored by the set, and a null dashboard
        /// throws a `NullReferenceException` on the first `Add`.
        /// </summary>
        private static void SetManagementPlanCovered(Dashboard dashboard, List<string> coveredCategories)
        {
            foreach (var category in coveredCategories)
            {
                dashboard.ScannedCategories.Add(category);
            }
        }

        /// <summary>
        /// These lists are declared after the methods that use them but are still filled before any
        /// of those methods runs, because static field initializers run before the class is first
        /// used. `readonly` fixes only the reference, and the lists are only read here.
        /// </summary>
        readonly static List<string> MAPPINGS_NETWORK = new List<string>
        {
            "NDPro-Dashboard-Network",
            "NDPro-Dashboard-Security",
            "NDPro-Dashboard-Hardware",
            "NDPro-Dashboard-Software"
        };

        /// <summary>
        /// Shares "NDPro-Dashboard-Security" with the network group; the set keeps a single copy
        /// when both are applied.
        /// </summary>
        readonly static List<string> MAPPINGS_SECURITY = new List<string>
        {
            "NDPro-Dashboard-Security",
            "NDPro-Dashboard-Passwords"
        };

        readonly static List<string> MAPPINGS_EXCHANGE = new List<string>
        {
            "NDPro-Dashboard-MS Exchange"
        };

        readonly static List<string> MAPPINGS_SQL = new List<string>
        {
            "NDPro-Dashboard-SQL"
        };

        /// <summary>
        /// Two names are added together, so any consumer checking either name sees both once this
        /// group is applied.
        /// </summary>
        readonly static List<string> MAPPINGS_MCAM = new List<string>
        {
            "NDPro-Dashboard-MS Cloud",
            "NDPro-Dashboard-MS Teams"
        };
    }

    [ProtoContract]
    public class ManagementPlans
    {
        /// <summary>
        /// One list per plan kind, each null until assigned; unlike `Dashboard`'s members, nothing
        /// here is created up front.
        /// </summary>
        [ProtoMember(1)] public List<ManagementPlanDetails> NetworkManagementPlan { get; set; }
        [ProtoMember(2)] public List<ManagementPlanDetails> SecurityManagementPlan { get; set; }
        [ProtoMember(3)] public List<ManagementPlanDetails> ExchangeManagementPlan { get; set; }
        [ProtoMember(4)] public List<ManagementPlanDetails> HIPAAManagementPlan { get; set; }
        [ProtoMember(5)] public List<ManagementPlanDetails> GDPRRiskTreatment { get; set; }
        [ProtoMember(6)] public List<ManagementPlanDetails> UKGDPRRiskTreatment { get; set; }
        [ProtoMember(7)] public List<ManagementPlanDetails> CLManagementPlan { get; set; }
        [ProtoMember(8)] public List<ManagementPlanDetails> NistManagementPlan { get; set; }
        [ProtoMember(9)] public List<ManagementPlanDetails> CmmcManagementPlan { get; set; }
        [ProtoMember(10)] public List<ManagementPlanDetails> SQLManagementPlan { get; set; }
        [ProtoMember(11)] public List<ManagementPlanDetails> BDRManagementPlan { get; set; }
        [ProtoMember(12)] public List<ManagementPlanDetails> MCAMManagementPlan { get; set; }
        [ProtoMember(13)] public List<ManagementPlanDetails> TELBEVANManagementPlan { get; set; }
    }

    [ProtoContract]
    public class ManagementPlanDetails
    {
        /// <summary>
        /// Risk score, severity and probability are all strings, so sorting or thresholds need
        /// parsing by the caller.
        /// </summary>
        [ProtoMember(1)] public string IssueCodeId { get; set; }
        [ProtoMember(2)] public string RiskScore { get; set; }
        [ProtoMember(3)] public string Recommendation { get; set; }
        [ProtoMember(4)] public string Severity { get; set; }
        [ProtoMember(5)] public string Probability { get; set; }
        [ProtoMember(6)] public string Title { get; set; }
        [ProtoMember(7)] public string Issue { get; set; }
        [ProtoMember(8)] public string AdditionalInformation { get; set; }
        [ProtoMember(9)] public string Cfr { get; set; }
        [ProtoMember(10)] public string MitigationReason { get; set; }
        [ProtoMember(11)] public List<IssueData> IssueData { get; set; }

        /// <summary>
        /// An attribute on its own line applies exactly as the inline ones do. `Categories` is null
        /// until assigned, and no link to `ScannedCategories` is enforced here.
        /// </summary>
        [ProtoMember(12)] 
        public List<string> Categories { get; set; }
    }

    #endregion
}
