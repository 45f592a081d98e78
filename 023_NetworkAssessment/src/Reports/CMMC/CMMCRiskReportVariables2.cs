/*
 * Holds the shared state for building a CMMC risk report: presence flags, device counts, current
 * and previous issue lists per assessment area, consolidated issues, risk scores, and the report's
 * localized headings and paragraphs. Its fields are public and mutable, so other code fills and
 * reads them directly. Only the text fields are set by the constructor. The collections start
 * empty, while several lookup fields stay null until assigned.
 */
using MindFusion.Diagramming;
using NetworkAssessment.Reports.CMMC;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.CMMC
{
    public class CMMCRiskReportVariables2
    {
        /// <summary>
        /// Not set by the constructor, so it stays null until a caller assigns a style.
        /// </summary>
        public IReportStyle _reportStyle;
        // Flags
        public bool hasNetworkData = false;
        public bool hasSecurityData = false;
        public bool hasCMMCData = false;
        // Counts for report output
        public int _webServerCount;
        public int _printerCount;
        public int _sqlServerCount;
        public int _mxRecordCount;
        /// <summary>
        /// Issue details come in current/previous pairs for four areas: network, security, CMMC,
        /// and CMMC planned. Each list starts empty rather than null, so callers can add to it or
        /// enumerate it without a null check.
        /// </summary>
        public List<global::NetworkAssessment.Util.IssueDetail> currentNetworkIssueDetail = new List<global::NetworkAssessment.Util.IssueDetail>();
        public List<global::NetworkAssessment.Util.IssueDetail> previousNetworkIssueDetail = new List<global::NetworkAssessment.Util.IssueDetail>();
        public List<global::NetworkAssessment.Util.IssueDetail> currentSecurityIssueDetail = new List<global::NetworkAssessment.Util.IssueDetail>();
        public List<global::NetworkAssessment.Util.IssueDetail> previousSecurityIssueDetail = new List<global::NetworkAssessment.Util.IssueDetail>();
        public List<global::NetworkAssessment.Util.IssueDetail> currentCMMCIssueDetail = new List<global::NetworkAssessment.Util.IssueDetail>();
        public List<global::NetworkAssessment.Util.IssueDetail> previousCMMCIssueDetail = new List<global::NetworkAssessment.Util.IssueDetail>();
        public List<global::NetworkAssessment.Util.IssueDetail> currentCMMCPlannedIssueDetail = new List<global::NetworkAssessment.Util.IssueDetail>();
        public List<global::NetworkAssessment.Util.IssueDetail> previousCMMCPlannedIssueDetail = new List<global::NetworkAssessment.Util.IssueDetail>();
        /// <summary>
        /// A SortedDictionary with int keys enumerates its entries in ascending key order, so any
        /// output built from it follows that order. The planned variant on the next line behaves
        /// the same way.
        /// </summary>
        public SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>> consolidatedIssue = new SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>>();
        public SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>> consolidatedIssuePlanned = new SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>>();
        /// <summary>
        /// Uses the struct types nested in CMMCRiskAnalysis2. riskScore and riskScorePlanned share
        /// one struct type, so actual and planned scores have the same shape.
        /// </summary>
        public List<CMMCRiskAnalysis2.DiscoveryTasksStruct> discoveryTask = new List<CMMCRiskAnalysis2.DiscoveryTasksStruct>();
        public List<CMMCRiskAnalysis2.RiskScoreStruct> riskScore = new List<CMMCRiskAnalysis2.RiskScoreStruct>();
        public List<CMMCRiskAnalysis2.RiskScoreStruct> riskScorePlanned = new List<CMMCRiskAnalysis2.RiskScoreStruct>();
        public List<CMMCRiskAnalysis2.IssuesStruct> issueDictionary = new List<CMMCRiskAnalysis2.IssuesStruct>();
        /// <summary>
        /// Unlike the lists above, this field and the four after it start as null. Code that reads
        /// them must assign them first or check for null.
        /// </summary>
        public SortedDictionary<String, int> _osCounts = null;
        public List<Computer> _allComputers = null;
        public List<global::NetworkAssessment.Reports.Util.DiskUtil.myDisk> _diskList = null;
        public SortedDictionary<String, double> _restrictionPcts = null;
        public Dictionary<String, int> _policyConsistency = null; // Maps policy item to count of policy
        public bool hasPrevious = false;
        public bool isForSnapshotBrivolorReport = false;

        /// <summary>
        /// All of these text fields start empty and are overwritten by the constructor.
        /// </summary>
        public String reportName = ""; 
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
        /// The category argument selects where each string is looked up. Every call passes a key
        /// from S1 to S11 together with an English default text. reportAssessment and moduleName
        /// are both read with key S2 and the same default.
        /// </summary>
        public CMMCRiskReportVariables2(string category)
        {
            // Each field is assigned exactly once here, in a fixed order. Adding a new text means
            // pairing a new field with a new key and default in this block.
            reportName = IL8N.IL8NHelper._getstring(category, "S1", "CMMC Risk Report");
            reportAssessment = IL8N.IL8NHelper._getstring(category, "S2", "CMMC Assessment");
            moduleName = IL8N.IL8NHelper._getstring(category, "S2", "CMMC Assessment");
            t22 = IL8N.IL8NHelper._getstring(category, "S3", "CMMC Risk Report Overview");
            t23 = IL8N.IL8NHelper._getstring(category, "S4", "CMMC Discovery Tasks");
            t21 = IL8N.IL8NHelper._getstring(category, "S5", "Risk Score");
            t30 = IL8N.IL8NHelper._getstring(category, "S6", "Issue Graph");
            t39 = IL8N.IL8NHelper._getstring(category, "S7", "Issue Summary for Controls not Implemented");
            // This default text and the next three are full paragraphs rather than short titles.
            t31 = IL8N.IL8NHelper._getstring(category, "S8", "This section contains a summary of issues detected during the CMMC Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score* grades the level of issues in the environment. An Overall Issue score of zero (0) means no issues were detected in the environment. It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            t29 = IL8N.IL8NHelper._getstring(category, "S9", "Several critical issues* were identified. Identified issues should be investigated and addressed according to the CMMC Risk Report.");
            t6 = IL8N.IL8NHelper._getstring(category, "S10", "The report details the scan tasks undertaken to discover security issues. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis.");
            t5 = IL8N.IL8NHelper._getstring(category, "S11", "The CMMC Risk Report aggregates risk analysis from multiple assessments performed on the network, providing you with both a CMMC Risk Score and a high-level overview of the health and security of the network.");
        }
    }
}
