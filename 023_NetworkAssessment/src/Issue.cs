using ComplianceMonitor.Core;
using NetworkAssessment.Analytics;
using NetworkAssessment.Interfaces;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Utility;

namespace NetworkAssessment
{
    public partial class Issue
    {
        public static bool DEMO_MODE = false;
        public const string category = "Issue";

        #region cnv strings
        /// <summary>
        /// The database string data type key for Issues/ Action Plans / Opportunities
        /// </summary>
        private const string GDPRIssueTitles = "GDPR Issus Titile Strings";

        /// <summary>
        /// The database string data type key for Issues/ Action Plans / Opportunities, EN
        /// </summary>
        private const string GDPRIssueTitlesEN = "GDPR Issus Titile Strings - EN";
        #endregion cnv strings

        public static string _defaultFontName = "tahoma";
        /// <summary>
        /// This is a static field rather than a const, so it can be changed at run time and affects
        /// every later report in the process.
        /// </summary>
        public static int COMPROMISED_PASSWORDS_DISPLAY_LIMIT = 200;
        /// <summary>
        /// This is a separate, smaller cap for summary sections, independent of the general limit
        /// above.
        /// </summary>
        public static int COMPROMISED_PASSWORDS_DISPLAY_LIMIT_DARKWEBID_SUMMARYSECTIONS = 25;
        /// <summary>
        /// The first pattern also matches "Domain Admins" because LIKE is case-insensitive. The
        /// second needs the text right after an equals sign, so "Domain Administrators" alone does
        /// not match it.
        /// </summary>
        public const string TooManyDomainAdminsQuery = "select * from users where memberof like '%domain admin%' or memberof like '%=Administrators%'";
        /// <summary>
        /// This is a WHERE fragment, not a full query. It keeps rows with a positive id unless os,
        /// osVersionFromRegistry or caption contains both "win" and "server". For example, a
        /// caption of "Windows Server 2019" is excluded and "Windows 10 Pro" is kept. SQLite LIKE
        /// ignores ASCII case, so "WIN" matches too.
        /// </summary>
        public const string UpToDateEndpointGetComputerIdsQuery = "id > 0 and not ((os like '%win%' and os like '%server%' and os not null) or (osVersionFromRegistry like '%win%' and osVersionFromRegistry like '%server%' and osVersionFromRegistry not null) or (caption like '%win%' and caption like '%server%' and caption not null))";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_HARDWARE = "NDPro-Dashboard-Hardware";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_NETWORK = "NDPro-Dashboard-Network";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_MSEXCHANGE = "NDPro-Dashboard-MS Exchange";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_MSCLOUD = "NDPro-Dashboard-MS Cloud";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_MSTEAMS = "NDPro-Dashboard-MS Teams";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_PASSWORDS = "NDPro-Dashboard-Passwords";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_SECURITY = "NDPro-Dashboard-Security";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_SOFTWARE = "NDPro-Dashboard-Software";
        public const string ISSUECATEGORY_NDPRO_DASHBOARD_SQL = "NDPro-Dashboard-SQL";
        public const string NAM_STRING = "Network Assessment";
        public const string SAM_STRING = "Security Assessment";
        public const string EAM_STRING = "Exchange Assessment";
        public const string SQLAM_STRING = "SQL Server Assessment";
        public const string MCAM_STRING = "Microsoft Cloud Assessment";
        public const string BDRAM_STRING = "BDR Assessment";
        public const string TELBEVAN_STRING = "Cyberattack Risk Assessment";
        public const string KEEP = "KEEP";
        public const string IGNORE = "IGNORE";
        public static bool OUTPUT_LOG = false;
        /// <summary>
        /// The verbatim string keeps the backslash literal.
        /// </summary>
        public static string OUTPUT_LOG_DIRECTORY = @"C:\NDProtect";
        #region accountingDictionaries
        /// <summary>
        /// These shared tables start empty, so lookups find nothing until entries are added.
        /// Dictionary is not safe for concurrent writes.
        /// </summary>
        public static Dictionary<string, NetworkIssueType> NetworkIssueTypeByIssueCodeIdDictionary = new Dictionary<string, NetworkIssueType>();

        public static Dictionary<string, SecurityIssueType> SecurityIssueTypeByIssueCodeIdDictionary = new Dictionary<string, SecurityIssueType>();

        public static Dictionary<string, ExchangeIssueType> ExchangeIssueTypeByIssueCodeIdDictionary = new Dictionary<string, ExchangeIssueType>();

        public static Dictionary<string, SQLIssueType> SQLIssueTypeByIssueCodeIdDictionary = new Dictionary<string, SQLIssueType>();
        
        public static Dictionary<string, MicrosoftCloudIssueType> MicrosoftCloudIssueTypeByIssueCodeIdDictionary = new Dictionary<string, MicrosoftCloudIssueType>();

        public static Dictionary<string, BdrIssueType> BdrIssueTypeByIssueCodeIdDictionary = new Dictionary<string, BdrIssueType>();

        /// <summary>
        /// Each value is an int array keyed by the same kind of issue code id as the type tables
        /// above.
        /// </summary>
        public static Dictionary<string, int[]> NetworkIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>();

        public static Dictionary<string, int[]> SecurityIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>();

        public static Dictionary<string, int[]> ExchangeIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>();

        public static Dictionary<string, int[]> SQLIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>();

        public static Dictionary<string, int[]> MicrosoftCloudIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>();

        public static Dictionary<string, int[]> BdrIssueCodeIdsAndProbabilityScoreSeverityDictionary = new Dictionary<string, int[]>();

        /// <summary>
        /// Issue Category Ids
        /// </summary>
        public static Dictionary<string, string> IssueCategoryIdsAndNameDictionary = new Dictionary<string, string>();
        #endregion accountingDictionaries
        public static bool DEBUG = false;

        private static List<HipaaIssueType> hipaaBrivolorSnapshotReportIssueBlacklist = new List<HipaaIssueType>();
        private static List<CMMCLevel1IssueType> cmmcLevel1SnapshotReportWhitelist = new List<CMMCLevel1IssueType>();
        private static List<CMMCLevel2IssueType> cmmcLevel2SnapshotReportWhitelist = new List<CMMCLevel2IssueType>();
        private static List<CMMCLevel3IssueType> cmmcLevel3SnapshotReportWhitelist = new List<CMMCLevel3IssueType>();
    }
}
