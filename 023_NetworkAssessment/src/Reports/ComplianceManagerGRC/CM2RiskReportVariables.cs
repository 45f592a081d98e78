/*
 * Holds the working state and display text for a technical risk report. It includes issue lists
 * for the current and previous scans in the network, security, data security and cloud areas,
 * along with counts, lookup tables and consolidated issues. The constructor fills every text field
 * from one category. HasNoIssues reads only consolidatedIssue, so that dictionary must be filled
 * before the method is called.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System.Collections.Generic;
using static NetworkAssessment.Reports.ComplianceManagerGRC.CM2RiskAnalysis;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Variables class for CM2RiskReport
    /// </summary>
    public class CM2RiskReportVariables
    {
        public IReportStyle _reportStyle;
        public bool hasNetworkData;
        public bool hasSecurityData;
        public bool hasDataSecurityData;
        public bool hasCloudData;
        /// <summary>
        /// Starts false, like the other bool flags, which take the bool default.
        /// </summary>
        public bool hasPrevious = false;
        public int _webServerCount;
        public int _printerCount;
        public int _sqlServerCount;
        public int _mxRecordCount;
        public POAM poam;
        public CMoDeviceComplianceData cMoDeviceCompliance;

        /// <summary>
        /// The current and previous lists come in pairs for each area, and each starts empty rather
        /// than null, so callers can add to or count them without a null check.
        /// </summary>
        public List<IssueDetail> currentNetworkIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousNetworkIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> currentSecurityIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousSecurityIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> currentDataSecurityIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousDataSecurityIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> currentCloudIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousCloudIssueDetail = new List<IssueDetail>();

        /// <summary>
        /// A SortedDictionary enumerates its int keys in ascending order, so any loop over it,
        /// including the one in HasNoIssues, visits keys from lowest to highest.
        /// </summary>
        public SortedDictionary<int, List<IssueObj>> consolidatedIssue = new SortedDictionary<int, List<IssueObj>>();

        public List<DiscoveryTasksStruct> discoveryTask = new List<DiscoveryTasksStruct>();
        public List<RiskScoreStruct> riskScore = new List<RiskScoreStruct>();
        public List<IssuesStruct> issueDictionary = new List<IssuesStruct>();

        /// <summary>
        /// Unlike the lists above, these lookups start null, so code reading them before assignment
        /// gets null, not an empty collection.
        /// </summary>
        public SortedDictionary<string, int> _osCounts = null;
        public List<Computer> _allComputers = null;
        public List<DiskUtil.myDisk> _diskList = null;


        public SortedDictionary<string, double> _restrictionPcts = null;

        public Dictionary<string, int> _policyConsistency = null;
        public bool isForSnapshotBrivolorReport = false;

        //initialize the language variables
        public string reportName = "";
        public string reportAssessment = "";
        public string moduleName = "";
        public string t22 = "";
        public string t23 = "";
        public string t21 = "";
        public string t30 = "";
        public string t39 = "";
        public string t31 = "";
        public string t29 = "";
        public string t6 = "";
        public string t5 = "";

        /// <summary>
        /// constructor for the CM2Risk report variable class
        /// </summary>
        /// <param name="category"></param>
        public CM2RiskReportVariables(string category)
        {
            // Each text field comes from IL8NHelper._getstring, which receives the constructor's
            // category, a key from S1 to S11 and an English text.
            reportName = IL8NHelper._getstring(category, "S1", "Technical Risk Analysis");
            reportAssessment = IL8NHelper._getstring(category, "S2", "Technical Review");
            // Uses the same key S2 and English text as reportAssessment, so both fields receive
            // the same string.
            moduleName = IL8NHelper._getstring(category, "S2", "Technical Review");
            t22 = IL8NHelper._getstring(category, "S3", "Technical Risk Analysis Overview");
            t23 = IL8NHelper._getstring(category, "S4", "Technical Risk Analysis Discovery Tasks");
            t21 = IL8NHelper._getstring(category, "S5", "Risk Score");
            t30 = IL8NHelper._getstring(category, "S6", "Issue Graph");
            t39 = IL8NHelper._getstring(category, "S7", "Issue Summary");
            t31 = IL8NHelper._getstring(category, "S8", "This section contains a summary of issues detected during the Technical Review process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment. An Overall Issue score of zero (0) means no issues were detected in the environment. It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            t29 = IL8NHelper._getstring(category, "S9", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Technical Risk Analysis.");
            t6 = IL8NHelper._getstring(category, "S10", "The report details the scan tasks undertaken to discover security issues. In addition to the overall Risk Score, the report also presents separate risk scores for all IT assessments (Network, Security) performed on the network environment. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis.");
            t5 = IL8NHelper._getstring(category, "S11", "The Technical Risk Analysis aggregates risk analysis from multiple assessments performed on the network, providing you with a high-level overview of the health and security of the network.");
        }

        /// <summary>
        /// Check if the report has no issues
        /// </summary>
        /// <returns></returns>
        public bool HasNoIssues()
        {
            // The flag only ever moves from false to true, so looping without a break gives the
            // same answer as stopping at the first empty list.
            bool result = false;
            foreach (var kvp in consolidatedIssue)
            {
                // An empty list under any key is enough to return true; for example, with key 1
                // holding two issues and key 2 holding none, the method returns true.
                if (kvp.Value.Count == 0)
                {
                    result = true;
                }
            }
            // With no keys at all the loop never runs, so this check is what makes an empty
            // dictionary return true rather than false.
            if (consolidatedIssue.Count == 0)
            {
                result = true;
            }
            return result;
        }

    }
}
