/*
 * Collects security findings for a report and groups them by category. IssueImplementations lazily
 * maps each issue type to one instance from GetTelbevanIssueImplementations.
 * GetAllTelbevanIssuesByCategory walks the issue-type enum and asks each mapped implementation
 * whether the DataCollection suits it. A suitable implementation fills a fresh
 * TELBEVANIssueDetail, and each kept detail is filed under that implementation's Category. When
 * DEBUG_CURATED_ISSUE_LIST is set, canned sample details replace the scan.
 */
using MindFusion.Charting;
using NetworkAssessment.Openvas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN
{
    public static class TELBEVANIssueUtil
    {
        /// <summary>
        /// When true, GetAllTelbevanIssuesByCategory returns fixed sample data and reads nothing
        /// from the DataCollection.
        /// </summary>
        public static bool DEBUG_CURATED_ISSUE_LIST = false;

        // Issue factory to create instances of each issue
        private static Dictionary<Issue.TELBEVANIssueType, Issues.TELBEVANIssue> _issueDict;
        /// <summary>
        /// Built on first read and reused afterwards, so all callers share the same issue
        /// instances.
        /// </summary>
        public static Dictionary<Issue.TELBEVANIssueType, Issues.TELBEVANIssue> IssueImplementations
        {
            get
            {
                if (_issueDict == null)
                {
                    PopulateIssueDict();
                }
                return _issueDict;
            }
        }

        /// <summary>
        /// Inputs handed to every IsApplicable and PopulateIssueDetail call. Any property may be
        /// null, and each issue's IsApplicable tests the ones it reads, e.g. AD or SA.
        /// </summary>
        public class DataCollection
        {
            public SQLite.Data.AssessmentData AD { get; set; }
            public SecurityAssessment SA { get; set; }
            public string[] savedServices { get; set; }
            public OpenVasBuilder openVasBuilder { get; set; }
            public List<WifiScan> WifiScans { get; set; }
            public Issue.ReportParameterCollection ReportParameterCollection { get; set; }

            public DataCollection(SQLite.Data.AssessmentData ad, SecurityAssessment sa, string[] passedSavedServices, OpenVasBuilder passedOpenvasBuilder, List<WifiScan> wifiScans, Issue.ReportParameterCollection reportParameterCollection)
            {
                AD = ad;
                SA = sa;
                savedServices = passedSavedServices;
                openVasBuilder = passedOpenvasBuilder;
                WifiScans = wifiScans;
                ReportParameterCollection = reportParameterCollection;
            }
        }

        /// <summary>
        /// GetAllTelbevanIssuesByCategory and the sample builder create one list for every value
        /// here, so a new category gets a list without further changes.
        /// </summary>
        public enum Category
        {
            SystemConfiguration,
            Application,
            EndpointProtection,
            Patching,
            Encryption,
            SensitiveData,
            NetworkVulnerability,
            UserBehavior,
            ExternalThreat
        }

        /// <summary>
        /// Returns a list for every Category, empty where nothing was found, holding the details
        /// that were applicable, populated and not ignored.
        /// </summary>
        public static Dictionary<Category, List<TELBEVANIssueDetail>> GetAllTelbevanIssuesByCategory(DataCollection data)
        {
            if (DEBUG_CURATED_ISSUE_LIST)
            {
                // Debugging, return fake list of affected items for each issue type
                return GetSampleIssuesByCategory();
            }

            Dictionary<Category, List<TELBEVANIssueDetail>> issueDict = new Dictionary<Category, List<TELBEVANIssueDetail>>();

            // Initialize dictionary
            foreach (Category category in Enum.GetValues(typeof(Category)))
            {
                // Pre-seeding every key lets the Add below index by category without a missing-key
                // check, and lets callers read any category safely.
                issueDict[category] = new List<TELBEVANIssueDetail>();
            }

            // Get all instances of each issue
            foreach (Issue.TELBEVANIssueType issueType in Enum.GetValues(typeof(Issue.TELBEVANIssueType)))
            {
                // An enum value without an entry in GetTelbevanIssueImplementations is skipped, so
                // it never reaches the report.
                if (!TELBEVANIssueUtil.IssueImplementations.ContainsKey(issueType))
                {
                    continue;
                }

                TELBEVANIssueDetail issueDetails = new TELBEVANIssueDetail()
                {
                    IssueType = issueType
                };

                Issues.TELBEVANIssue issueImplementation = TELBEVANIssueUtil.IssueImplementations[issueType];

                if (issueImplementation.IsApplicable(data))
                {
                    // The ignore check sees a detail carrying only IssueType, because it runs
                    // before PopulateIssueDetail; population still happens even for an ignored
                    // issue.
                    bool thisTelbevanIssueShouldBeIgnored = Issues.TELBEVANIssue.ThisTelbevanIssueShouldBeIgnored(issueDetails, data);
                    bool populateIssueDetailSuccessful = issueImplementation.PopulateIssueDetail(issueDetails, data);

                    // A detail is kept only when the issue found affected items and is not
                    // ignored.
                    if (populateIssueDetailSuccessful && !thisTelbevanIssueShouldBeIgnored)
                    {
                        // Overrides are applied only to positive scores; a detail scored 0 keeps
                        // its values.
                        if (issueDetails.Score > 0)
                        {
                            OverridesNA.OverrideIssueDetailScoring(data.ReportParameterCollection, issueDetails);
                        }
                        // The list is chosen by the implementation's category, not by the issue
                        // type.
                        issueDict[issueImplementation.GetIssueCategory()].Add(issueDetails);
                    }
                }
            }


            return issueDict;
        }

        /// <summary>
        /// Builds one detail per example issue with made-up affected items, for trying out the
        /// report layout.
        /// </summary>
        private static Dictionary<Category, List<TELBEVANIssueDetail>> GetSampleIssuesByCategory()
        {
            Dictionary<Category, List<TELBEVANIssueDetail>> issueDict = new Dictionary<Category, List<TELBEVANIssueDetail>>();

            // Initialize dictionary
            foreach (Category category in Enum.GetValues(typeof(Category)))
            {
                issueDict[category] = new List<TELBEVANIssueDetail>();
            }

            Dictionary<Issues.TELBEVANIssue, List<string>> exampleIssues = new Dictionary<Issues.TELBEVANIssue, List<string>>()
            {
                { new Issues.ScreenLockoutTooLong(), new List<string>() { "EXAMPLE-1", "EXAMPLE-2", "EXAMPLE-3" } },
                { new Issues.WindowsHomeOrStudent(), new List<string>() { "EXAMPLE-1" } },
                { new Issues.OSExtendedSupport(), new List<string>() { "EXAMPLE-1", "EXAMPLE-2", "EXAMPLE-3", "EXAMPLE-4", "EXAMPLE-5", "EXAMPLE-6" } },
                { new Issues.UnsupportedOffice(), new List<string>() { "EXAMPLE-4" } },
                { new Issues.AntiVirusNotUpToDate(), new List<string>() { "EXAMPLE-10" } },
                { new Issues.MaliciousFileDownload(), new List<string>() { "EXAMPLE-10" } },
                { new Issues.PatchesNotApplied90Days(), new List<string>() { "EXAMPLE-4", "EXAMPLE-6" } },
                { new Issues.UpdatesNotPerformed(), new List<string>() { "EXAMPLE-3" } },
                { new Issues.BitlockerNotEnabled(), new List<string>() { "EXAMPLE-7" } },
                { new Issues.SensitiveData(), new List<string>() { "EXAMPLE-1", "EXAMPLE-2" } },
                { new Issues.WebFiltering(), new List<string>() { "EXAMPLE-1", "EXAMPLE-5", "EXAMPLE-6", "EXAMPLE-7", "EXAMPLE-8", "EXAMPLE-9", "EXAMPLE-10", "EXAMPLE-11" } },
                { new Issues.SecurityExternalVulnCritical(), new List<string>() { "EXAMPLE-9" } }
            };

            foreach (Issues.TELBEVANIssue issueType in exampleIssues.Keys)
            {
                TELBEVANIssueDetail issueDetail = new TELBEVANIssueDetail();
                issueType.SetBaseIssueDetails(issueDetail);
                // The fixed example list replaces any affected items, e.g. WebFiltering gets eight
                // example entries.
                issueDetail.AffectedItems = exampleIssues[issueType];

                issueDict[issueType.GetIssueCategory()].Add(issueDetail);
            }

            return issueDict;
        }


        /// <summary>
        /// Starts at 0, so an empty sequence or one with no positive score returns 0; scores 77, 92
        /// and 90 give 92.
        /// </summary>
        public static int GetHighestRiskScore(IEnumerable<TELBEVANIssueDetail> issues)
        {
            int highest = 0;
            foreach (TELBEVANIssueDetail issue in issues)
            {
                if (highest < issue.Score)
                    highest = issue.Score;
            }
            return highest;
        }

        /// <summary>
        /// True when at least one implementation in the category applies to the data; a category
        /// with no implementations gives false.
        /// </summary>
        public static bool CategoryApplicable(Category category, DataCollection data)
        {
            return IssueImplementations.Values
                .Where(issue => issue.GetIssueCategory() == category)
                .Any(issue => issue.IsApplicable(data));
        }

        /// <summary>
        /// True if any scan has at least one connected-event entry; an empty scan list gives false.
        /// </summary>
        public static bool WifiScansHasConnectedEvents(List<WifiScan> wifiScans)
        {
            return wifiScans.Any(wifi => wifi.ssidConnectedEventEntries.Any());
        }

        private static void PopulateIssueDict()
        {
            var issueList = GetTelbevanIssueImplementations();
            // ToDictionary throws an ArgumentException if two implementations report the same
            // issue type, so each type must appear only once in the list.
            _issueDict = issueList.ToDictionary(issue => issue.GetIssueType());
        }

        /// <summary>
        /// Returns a new list of new instances on each call. A new issue class must be added here,
        /// or GetAllTelbevanIssuesByCategory skips its type.
        /// </summary>
        public static List<Issues.TELBEVANIssue> GetTelbevanIssueImplementations()
        {
            var issueList = new List<Issues.TELBEVANIssue>
            {
                new Issues.UnsupportedOS(),
                new Issues.WindowsHomeOrStudent(),
                new Issues.PasswordAge(),
                new Issues.InconsistentPasswordPolicy(),
                new Issues.PasswordStrength(),
                new Issues.LocalAccountReuse(),
                new Issues.GenericLocalAccounts(),
                new Issues.OSExtendedSupport(),
                new Issues.AccountLockoutDisabled(),
                new Issues.PasswordHistoryNotEnforced(),
                new Issues.ScreenLockoutTooLong(),
                new Issues.UnsupportedOffice(),
                new Issues.AntiVirusNotEnabled(),
                new Issues.AntiVirusNotInstalled(),
                new Issues.AntiVirusNotUpToDate(),
                new Issues.MaliciousFileDownload(),
                new Issues.MissingSecurityPatches(),
                new Issues.UpdatesNotPerformed(),
                new Issues.RecentPatchesFailed(),
                new Issues.PatchesNotApplied90Days(),
                new Issues.AutoUpdateDisabled(),
                new Issues.BitlockerNotEnabled(),
                new Issues.SensitiveData(),
                new Issues.BrowserPasswords(),
                new Issues.UnrestrictedOutboundTraffic(),
                new Issues.UnrestrictedSystemControlPorts(),
                new Issues.WebFiltering(),
                new Issues.InsecureWirelessConnected(),
                new Issues.MobileWorkerWirelessConnections(),
                new Issues.DownloadedITGRunbooks(),
                new Issues.PotentialCompromisedAccounts(),
                new Issues.SecurityExternalVulnCritical(),
                new Issues.SecurityExternalVulnMedium()
            };

            return issueList;
        }
    }
}
