/*
 * Holds the state that one CMMC risk report is built from. It records which data sets exist,
 * current and previous issue lists for each assessment area, consolidated issues, risk scores and
 * discovery tasks, environment counts and localized section text. The constructor sets every
 * string field by calling IL8NHelper._getstring with the given category, a key and English default
 * text. Every other field starts empty, null, zero or false until other code fills it.
 */
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.CMMC
{
    public class CMMCRiskReportVariables
    {
        public IReportStyle _reportStyle;

        public bool hasNetworkData;
        public bool hasSecurityData;
        public bool hasCMMCData;

        /// <summary>
        /// Each assessment area has a current list and a previous list. All of them start empty
        /// rather than null, so they can be enumerated before anything is added.
        /// </summary>
        public List<IssueDetail> currentNetworkIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousNetworkIssueDetail = new List<IssueDetail>();

        public List<IssueDetail> currentSecurityIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousSecurityIssueDetail = new List<IssueDetail>();

        public List<IssueDetail> currentCMMCIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousCMMCIssueDetail = new List<IssueDetail>();

        public List<IssueDetail> currentCMMCPlannedIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousCMMCPlannedIssueDetail = new List<IssueDetail>();

        /// <summary>
        /// SortedDictionary enumerates its int keys in ascending order, so anything walking it sees
        /// the groups sorted by key. Each key maps to a list of IssueObj.
        /// </summary>
        public SortedDictionary<int, List<NetworkAssessment.Reports.Util.IssueObj>> consolidatedIssue = new SortedDictionary<int, List<Reports.Util.IssueObj>>();
        /// <summary>
        /// Same shape as consolidatedIssue, holding the planned counterpart.
        /// </summary>
        public SortedDictionary<int, List<NetworkAssessment.Reports.Util.IssueObj>> consolidatedIssuePlanned = new SortedDictionary<int, List<Reports.Util.IssueObj>>();

        public List<CMMCRiskAnalysis.DiscoveryTasksStruct> discoveryTask = new List<CMMCRiskAnalysis.DiscoveryTasksStruct>();
        /// <summary>
        /// riskScore and riskScorePlanned follow the same current-versus-planned split as the issue
        /// lists above.
        /// </summary>
        public List<CMMCRiskAnalysis.RiskScoreStruct> riskScore = new List<CMMCRiskAnalysis.RiskScoreStruct>();
        public List<CMMCRiskAnalysis.RiskScoreStruct> riskScorePlanned = new List<CMMCRiskAnalysis.RiskScoreStruct>();
        public List<CMMCRiskAnalysis.IssuesStruct> issueDictionary = new List<CMMCRiskAnalysis.IssuesStruct>();

        //name
        public string reportName = "";
        public string reportAssessment = "";
        public string moduleName = "";

        /// <summary>
        /// Unlike the lists above, these collections start as null, so readers must check for null
        /// before using them.
        /// </summary>
        public SortedDictionary<string, int> _osCounts = null;
        public int _webServerCount;
        public int _printerCount;
        public int _sqlServerCount;
        public int _mxRecordCount;
        public List<Computer> _allComputers = null;
        public List<NetworkAssessment.Reports.Util.DiskUtil.myDisk> _diskList = null;
        public SortedDictionary<string, double> _restrictionPcts = null;
        public Dictionary<string, int> _policyConsistency = null;

        /// <summary>
        /// Both flags default to false, and nothing in this class sets them.
        /// </summary>
        public bool hasPrevious = false;
        public bool isForSnapshotBrivolorReport = false;

        /// <summary>
        /// The t-prefixed fields hold localized headings and paragraphs. Their numeric suffixes do
        /// not follow the S-key order, for example t22 is loaded from S3 and t5 from S11.
        /// </summary>
        public string t22 = "";
        public string t23 = "";
        public string t21 = "";
        public string t30 = "";
        public string t39 = "";
        public string t31 = "";
        public string t29 = "";
        public string t6 = "";
        public string t5 = "";

        public CMMCRiskReportVariables(string category)
        {
            // Every lookup below shares the constructor's category, so one category value selects
            // the text for the whole report.
            reportName = IL8N.IL8NHelper._getstring(category, "S1", "CMMC Risk Report");
            reportAssessment = IL8N.IL8NHelper._getstring(category, "S2", "CMMC Assessment");
            // This uses the same key S2 and the same default as reportAssessment, so both fields
            // receive identical text.
            moduleName = IL8N.IL8NHelper._getstring(category, "S2", "CMMC Assessment");
            t22 = IL8N.IL8NHelper._getstring(category, "S3", "CMMC Risk Report Overview");
            t23 = IL8N.IL8NHelper._getstring(category, "S4", "CMMC Discovery Tasks");
            t21 = IL8N.IL8NHelper._getstring(category, "S5", "Risk Score");
            t30 = IL8N.IL8NHelper._getstring(category, "S6", "Issue Graph");
            t39 = IL8N.IL8NHelper._getstring(category, "S7", "Issue Summary for Controls not Implemented");
            t31 = IL8N.IL8NHelper._getstring(category, "S8", "This section contains a summary of issues detected during the CMMC Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score* grades the level of issues in the environment. An Overall Issue score of zero (0) means no issues were detected in the environment. It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            t29 = IL8N.IL8NHelper._getstring(category, "S9", "Several critical issues* were identified. Identified issues should be investigated and addressed according to the CMMC Risk Report.");
            t6 = IL8N.IL8NHelper._getstring(category, "S10", "The report details the scan tasks undertaken to discover security issues. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis.");
            t5 = IL8N.IL8NHelper._getstring(category, "S11", "The CMMC Risk Report aggregates risk analysis from multiple assessments performed on the network, providing you with both a CMMC Risk Score and a high-level overview of the health and security of the network.");
        }
    }
}
