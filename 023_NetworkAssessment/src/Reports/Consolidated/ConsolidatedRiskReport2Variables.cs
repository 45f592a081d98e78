/*
 * Holds the shared, mutable state for building a consolidated risk report: flags for which
 * assessment data sets are present, a few device counts, paired current and previous issue and
 * survey lists, aggregation collections and localized section text. Every field is public, so the
 * code that fills an instance and the code that renders from it share that one object. The
 * constructor only loads the text fields. Everything else starts at language defaults or as an
 * empty collection, except a group of computed collections that start as null.
 */
using NetworkAssessment.Util;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.Consolidated
{
    public class ConsolidatedRiskReport2Variables
    {
        /// <summary>
        /// Style object for report output; it is not set here, so it stays null until assigned.
        /// </summary>
        public style.IReportStyle _reportStyle;
        /// <summary>
        /// Presence flags all default to false, so a data set counts as present only after code
        /// sets its flag.
        /// </summary>
        public bool hasNetworkData;
        public bool hasSecurityData;
        public bool hasExchangeData;
        public bool hasHIPAAData;
        public bool hasPCIData;
        public bool hasCLData;
        public bool hasMsCloudData;
        public bool hasInterScan;
        public bool hasExterScan;
        /// <summary>
        /// Counts start at zero; nothing in this class updates them.
        /// </summary>
        public int _webServerCount;
        public int _printerCount;
        public int _sqlServerCount;
        public int _mxRecordCount;

        /// <summary>
        /// Category passed to every localized string lookup in the constructor.
        /// </summary>
        public string category = "ConsolidatedRiskReport";
        /// <summary>
        /// Issues are kept in current and previous pairs per assessment area, so a report can
        /// compare the latest scan with an earlier one; all start empty rather than null.
        /// </summary>
        public List<IssueDetail> currentNetworkIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousNetworkIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> currentSecurityIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousSecurityIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> currentExchangeIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousExchangeIssueDetail = new List<IssueDetail>();

        public List<IssueDetail> currentHIPAAIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousHIPAAIssueDetail = new List<IssueDetail>();
        /// <summary>
        /// HIPAA, PCI and CL also keep their surveys in current and previous pairs, next to their
        /// issue lists.
        /// </summary>
        public List<Survey.Model.Survey> currentHIPAASurveys = new List<Survey.Model.Survey>();
        public List<Survey.Model.Survey> previousHIPAASurveys = new List<Survey.Model.Survey>();

        public List<IssueDetail> currentPCIIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousPCIIssueDetail = new List<IssueDetail>();
        public List<Survey.Model.Survey> currentsPCISurveys = new List<Survey.Model.Survey>();
        public List<Survey.Model.Survey> previousPCISurveys = new List<Survey.Model.Survey>();

        public List<IssueDetail> currentCLIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousCLIssueDetail = new List<IssueDetail>();
        public List<Survey.Model.Survey> currentsCLSurveys = new List<Survey.Model.Survey>();
        public List<Survey.Model.Survey> previousCLSurveys = new List<Survey.Model.Survey>();

        public List<IssueDetail> currentMsCloudIssueDetail = new List<IssueDetail>();
        public List<IssueDetail> previousMsCloudIssueDetail = new List<IssueDetail>();

        /// <summary>
        /// SortedDictionary enumerates its integer keys in ascending order, so issue groups come
        /// out in key order regardless of insertion order.
        /// </summary>
        public SortedDictionary<int, List<IssueObj>> consolidatedIssue = new SortedDictionary<int, List<IssueObj>>();

        /// <summary>
        /// These lists hold nested struct types declared on ConsolidatedRiskReport2.
        /// </summary>
        public List<ConsolidatedRiskReport2.DiscoveryTasksStruct> discoveryTask = new List<ConsolidatedRiskReport2.DiscoveryTasksStruct>();
        public List<ConsolidatedRiskReport2.RiskScoreStruct> riskScore = new List<ConsolidatedRiskReport2.RiskScoreStruct>();
        public List<ConsolidatedRiskReport2.IssuesStruct> issueDictionary = new List<ConsolidatedRiskReport2.IssuesStruct>();

        /// <summary>
        /// String-keyed dictionaries use the default comparer, so keys that differ only in case are
        /// separate entries.
        /// </summary>
        public Dictionary<string, long> mailboxSizeDictionary = new Dictionary<string, long>();
        public Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();
        /// <summary>
        /// Each user entry maps to an inner SortedDictionary, whose values enumerate in key order.
        /// </summary>
        public Dictionary<string, SortedDictionary<string, string>> usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();
        public Dictionary<string, string> mailboxDatabaseDictionary = new Dictionary<string, string>();

        /// <summary>
        /// These five collections start as null, not empty, so any code that reads them before they
        /// are assigned must check for null.
        /// </summary>
        public SortedDictionary<string, int> _osCounts = null;
        public List<Computer> _allComputers = null;
        public List<DiskUtil.myDisk> _diskList = null;
        public SortedDictionary<string, double> _restrictionPcts = null;
        public Dictionary<string, int> _policyConsistency = null;
        /// <summary>
        /// Defaults to false, meaning no earlier data set has been recorded.
        /// </summary>
        public bool hasPrevious = false;
        /// <summary>
        /// Holds the same text as category but is a separate field, so changing one does not change
        /// the other.
        /// </summary>
        public string affectedTextCategory = "ConsolidatedRiskReport";
        public bool isForSnapshotBrivolorReport = false;
        /// <summary>
        /// Text fields start as empty strings and are filled by the constructor.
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
        /// Section and subsection counters start at zero.
        /// </summary>
        public int sectionNumber = 0;
        public int subsectionNumber = 0;

        public ConsolidatedRiskReport2Variables()
        {
            // Each lookup passes the category, a key and an English default. Any of these fields
            // can change only by changing its key or its default here.
            reportName = IL8N.IL8NHelper._getstring(category, "S1", "Consolidated Risk Report");
            reportAssessment = IL8N.IL8NHelper._getstring(category, "S2", "Consolidated Assessment");
            // Uses the same key, S2, as reportAssessment, so moduleName always gets the same
            // string.
            moduleName = IL8N.IL8NHelper._getstring(category, "S2", "Consolidated Assessment");
            t22 = IL8N.IL8NHelper._getstring(category, "S22", "Consolidated Risk Report Overview");
            t23 = IL8N.IL8NHelper._getstring(category, "S23", "Consolidated Discovery Tasks");
            t21 = IL8N.IL8NHelper._getstring(category, "S21", "Consolidated Risk Score");
            t30 = IL8N.IL8NHelper._getstring(category, "S30", "Consolidated Issue Graph");
            t39 = IL8N.IL8NHelper._getstring(category, "S39", "Consolidated Issue Summary");
            t31 = IL8N.IL8NHelper._getstring(category, "S31", "This section contains a summary of issues detected during the Consolidated Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            t29 = IL8N.IL8NHelper._getstring(category, "S29", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Consolidated Risk Report.");
            t6 = IL8N.IL8NHelper._getstring(category, "S6", "The report details the scan tasks undertaken to discover security issues. In addition to the overall Consolidated Risk Score, the report also presents separate risk scores for all IT assessments (Network, Security, Exchange, SQL Server) and compliance assessments (HIPAA and PCI) performed on the network environment. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis. ");
            t5 = IL8N.IL8NHelper._getstring(category, "S5", "The Consolidated Risk Report aggregates risk analysis from multiple assessments performed on the network, providing you with both a Consolidated Risk Score and a high-level overview of the health and security of the network.");
        }
    }
}
