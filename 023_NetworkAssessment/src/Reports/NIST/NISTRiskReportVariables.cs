/*
 * Holds the shared state of a NIST CSF risk report: localized titles and paragraphs resolved once
 * in the constructor from a category, plus flags, counts, current and previous issue lists, and
 * risk-analysis result collections. Every field is public and mutable, and only the constructor
 * assigns any of them here. Fields the constructor does not set keep their initial values until
 * assigned: false, zero, empty lists, or null.
 */
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System.Collections.Generic;
using NetworkAssessment.IL8N;
using Utility;
using NetworkDetectiveHelper;
using System.Collections.Generic;
using NetworkAssessment.IL8N;
using System.Linq;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.NIST
{
    public class NISTRiskReportVariables
    {
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        public IReportStyle _reportStyle;

        /// <summary>
        /// Flags start false and counts start at zero until set.
        /// </summary>
        public bool hasNetworkData = false;
        public bool hasSecurityData = false;
        public bool hasNISTData = false;
        public int _webServerCount = 0;
        public int _printerCount = 0;
        public int _sqlServerCount = 0;
        public int _mxRecordCount = 0;

        /// <summary>
        /// The current and previous lists for each data set start empty rather than null, so they
        /// can be enumerated or counted without null checks.
        /// </summary>
        public List<IssueDetail> currentNetworkIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousNetworkIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> currentSecurityIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousSecurityIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> currentNISTIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousNISTIssueDetail = new List<IssueDetail>();

        public bool hasPrevious = false;
        public bool isForSnapshotBrivolorReport = false;

        public string reportName = "";
        public string reportAssessment = "";
        public string moduleName = "";
        /// <summary>
        /// Assigned in the constructor, in declaration order, from keys S3 through S11.
        /// </summary>
        public string t22, t23, t21, t30, t39, t31, t29, t6, t5;

        /// <summary>
        /// Unlike the lists above, these start null, so readers must check for null before use.
        /// </summary>
        public SortedDictionary<string, int> _osCounts = null;
        public List<Computer> _allComputers = null;

        //Space Used Section
        public List<DiskUtil.myDisk> _diskList = null;

        //Restriction Stuff
        public SortedDictionary<string, double> _restrictionPcts = null;
        /// <summary>
        /// The restriction and policy maps also start null.
        /// </summary>
        public Dictionary<string, int> _policyConsistency = null;

        /// <summary>
        /// Sorted by integer key, so enumeration yields the groups in ascending key order.
        /// </summary>
        public SortedDictionary<int, List<Reports.Util.IssueObj>> consolidatedIssue = new SortedDictionary<int, List<Reports.Util.IssueObj>>();
        public List<NISTRiskAnalysis.DiscoveryTasksStruct> discoveryTask = new List<NISTRiskAnalysis.DiscoveryTasksStruct>();
        public List<NISTRiskAnalysis.RiskScoreStruct> riskScore = new List<NISTRiskAnalysis.RiskScoreStruct>();
        public List<NISTRiskAnalysis.IssuesStruct> issueDictionary = new List<NISTRiskAnalysis.IssuesStruct>();

        /// <summary>
        /// Each string comes from IL8NHelper._getstring with the given category, a key and English
        /// text, so these fields are filled before any other code can read the object.
        /// </summary>
        public NISTRiskReportVariables(string category)
        {
            reportName = IL8NHelper._getstring(category, "S1", "NIST CSF Risk Report");
            reportAssessment = IL8NHelper._getstring(category, "S2", "NIST CSF Assessment");
            // Repeats the lookup used for reportAssessment, with the same key and text.
            moduleName = IL8NHelper._getstring(category, "S2", "NIST CSF Assessment");

            t22 = IL8NHelper._getstring(category, "S3", "NIST CSF Risk Report Overview");
            t23 = IL8NHelper._getstring(category, "S4", "NIST CSF Discovery Tasks");
            t21 = IL8NHelper._getstring(category, "S5", "Risk Score");
            t30 = IL8NHelper._getstring(category, "S6", "Issue Graph");
            t39 = IL8NHelper._getstring(category, "S7", "Issue Summary");
            t31 = IL8NHelper._getstring(category, "S8", "This section contains a summary of issues detected during the NIST CSF Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment. An Overall Issue score of zero (0) means no issues were detected in the environment. It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            t29 = IL8NHelper._getstring(category, "S9", "Several critical issues were identified. Identified issues should be investigated and addressed according to the NIST CSF Risk Report.");
            t6 = IL8NHelper._getstring(category, "S10", "The report details the scan tasks undertaken to discover security issues. In addition to the overall NIST CSF Risk Score, the report also presents separate risk scores for all IT assessments (Network, Security) performed on the network environment. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis.");
            t5 = IL8NHelper._getstring(category, "S11", "The NIST CSF Risk Report aggregates risk analysis from multiple assessments performed on the network, providing you with both a NIST CSF Risk Score and a high-level overview of the health and security of the network.");
        }
    }
}
