/*
 * Holds the shared state for assembling a consolidated risk report. It tracks which assessment
 * sources are present, asset counters, and current/previous issue and survey lists for each
 * assessment. It also keeps aggregated issue, score and task collections, Exchange mailbox
 * lookups, computer and disk data, and localized headings and paragraphs. All fields are public,
 * so report code reads and assigns them directly. The constructor only fills the text fields, each
 * through IL8NHelper._getstring with category as the key group and built-in English text as the
 * fallback. Every other field keeps its initializer value until a caller sets it.
 */
using NetworkAssessment.IL8N;
using System.Collections.Generic;
using System.Windows.Forms;

using static NetworkAssessment.Reports.Consolidated.ConsolidatedRiskReport;
namespace NetworkAssessment.Reports.Consolidated
{
    public class ConsolidatedRiskReportVariables
    {
        public NetworkAssessment.style.IReportStyle _reportStyle;

        /// <summary>
        /// Presence flags for the assessment sources all start false, and nothing in this class
        /// sets them, so they stay false until a caller assigns them.
        /// </summary>
        public bool hasNetworkData = false;
        public bool hasSecurityData = false;
        public bool hasExchangeData = false;
        public bool hasHIPAAData = false;
        public bool hasPCIData = false;
        public bool hasCLData = false;
        public bool hasMsCloudData = false;
        public bool hasInterScan = false;
        public bool hasExterScan = false;

        /// <summary>
        /// Asset counters start at zero and are never incremented here.
        /// </summary>
        public int _webServerCount = 0;
        public int _printerCount = 0;
        public int _sqlServerCount = 0;
        public int _mxRecordCount = 0;

        /// <summary>
        /// Field initializers run before the constructor body in C#, so category already holds this
        /// value when the constructor passes it to _getstring.
        /// </summary>
        public string category = "ConsolidatedRiskReport";

        /// <summary>
        /// Issue details come in current/previous pairs per assessment, each starting as an empty
        /// list so callers can iterate or add without a null check.
        /// </summary>
        public List<NetworkAssessment.Util.IssueDetail> currentNetworkIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> previousNetworkIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> currentSecurityIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> previousSecurityIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> currentExchangeIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> previousExchangeIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> currentHIPAAIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> previousHIPAAIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        /// <summary>
        /// HIPAA, PCI and CL keep survey lists beside their issue lists. The names
        /// currentsPCISurveys and currentsCLSurveys differ in spelling from their HIPAA
        /// counterpart, and code referring to them must match exactly.
        /// </summary>
        public List<NetworkAssessment.Survey.Model.Survey> currentHIPAASurveys = new List<NetworkAssessment.Survey.Model.Survey>();
        public List<NetworkAssessment.Survey.Model.Survey> previousHIPAASurveys = new List<NetworkAssessment.Survey.Model.Survey>();
        public List<NetworkAssessment.Util.IssueDetail> currentPCIIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> previousPCIIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Survey.Model.Survey> currentsPCISurveys = new List<NetworkAssessment.Survey.Model.Survey>();
        public List<NetworkAssessment.Survey.Model.Survey> previousPCISurveys = new List<NetworkAssessment.Survey.Model.Survey>();
        public List<NetworkAssessment.Util.IssueDetail> currentCLIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> previousCLIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Survey.Model.Survey> currentsCLSurveys = new List<NetworkAssessment.Survey.Model.Survey>();
        public List<NetworkAssessment.Survey.Model.Survey> previousCLSurveys = new List<NetworkAssessment.Survey.Model.Survey>();

        public List<NetworkAssessment.Util.IssueDetail> currentMsCloudIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();
        public List<NetworkAssessment.Util.IssueDetail> previousMsCloudIssueDetail = new List<NetworkAssessment.Util.IssueDetail>();

        /// <summary>
        /// SortedDictionary enumerates its int keys in ascending order, so issues grouped here come
        /// out ordered by key whatever order they were added in.
        /// </summary>
        public SortedDictionary<int, List<Reports.Util.IssueObj>> consolidatedIssue = new SortedDictionary<int, List<Reports.Util.IssueObj>>();
        public List<DiscoveryTasksStruct> discoveryTask = new List<DiscoveryTasksStruct>();
        public List<RiskScoreStruct> riskScore = new List<RiskScoreStruct>();
        public List<IssuesStruct> issueDictionary = new List<IssuesStruct>();

        /// <summary>
        /// These string-keyed lookups use the default case-sensitive string comparison; calling Add
        /// with a key already present throws, while indexer assignment replaces the value.
        /// </summary>
        public Dictionary<string, long> mailboxSizeDictionary = new Dictionary<string, long>();
        public Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();
        /// <summary>
        /// Each user key maps to its own sorted string-to-string map, whose inner keys enumerate
        /// alphabetically.
        /// </summary>
        public Dictionary<string, System.Collections.Generic.SortedDictionary<string, string>> usersDictionary = new Dictionary<string, System.Collections.Generic.SortedDictionary<string, string>>();
        public Dictionary<string, string> mailboxDatabaseDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Unlike the lists above, this and the following collections start as null rather than
        /// empty, so readers must check for null before use.
        /// </summary>
        public SortedDictionary<string, int> _osCounts = null;

        public List<Computer> _allComputers = null;
        public List<NetworkAssessment.Reports.Util.DiskUtil.myDisk> _diskList = null;
        public SortedDictionary<string, double> _restrictionPcts = null;

        public Dictionary<string, int> _policyConsistency = null;
        /// <summary>
        /// Starts false; only a caller can set it.
        /// </summary>
        public bool hasPrevious = false;

        /// <summary>
        /// Carries the same text as category but is a separate field, so changing one leaves the
        /// other untouched.
        /// </summary>
        public string affectedTextCategory = "ConsolidatedRiskReport";
        public bool isForSnapshotBrivolorReport = false;


        /// <summary>
        /// Text fields start empty and are overwritten by the constructor; their values are
        /// whatever _getstring returns, either a localized string or the given fallback.
        /// </summary>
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
        /// Section and subsection counters start at zero and are not advanced by this class.
        /// </summary>
        public int sectionNumber = 0;
        public int subsectionNumber = 0;
        public ConsolidatedRiskReportVariables()
        {
            // Each call passes the key group, a string key and the English fallback text.
            reportName = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "Consolidated Risk Report");
            reportAssessment = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "Consolidated Assessment");
            // moduleName uses the same key, S2, as reportAssessment, so both always receive
            // identical text.
            moduleName = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "Consolidated Assessment");
            // Each tN field is loaded from key SN, for example t22 from S22, so the field number
            // matches the resource key.
            t22 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "Consolidated Risk Report Overview");
            t23 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S23", "Consolidated Discovery Tasks");
            t21 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "Consolidated Risk Score");
            t30 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S30", "Consolidated Issue Graph");
            t39 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S39", "Consolidated Issue Summary");
            // t31 is the issue summary explanation that tells readers a zero Overall Issue score
            // means no issues were found.
            t31 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "This section contains a summary of issues detected during the Consolidated Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            t29 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Consolidated Risk Report.");
            t6 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S6", "The report details the scan tasks undertaken to discover security issues. In addition to the overall Consolidated Risk Score, the report also presents separate risk scores for all IT assessments (Network, Security, Exchange, SQL Server) and compliance assessments (HIPAA and PCI) performed on the network environment. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis. ");
            t5 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S5", "The Consolidated Risk Report aggregates risk analysis from multiple assessments performed on the network, providing you with both a Consolidated Risk Score and a high-level overview of the health and security of the network.");
        }
    }
}
