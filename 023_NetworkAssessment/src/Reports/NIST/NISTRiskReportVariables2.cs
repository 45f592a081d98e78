/*
 * Holds the state for the NIST CSF risk report in one object of public fields: flags for which
 * data sets are present, counts, current and previous issue lists per area, risk analysis lists,
 * machine and policy data, and localized heading and body strings. Only the constructor runs any
 * logic, and it fills the strings for the given category. Every other field keeps its initializer
 * until outside code writes to it, so readers must allow for both empty lists and null references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.NIST
{
        /// <summary>
        /// Only the constructor assigns values here; the rest are plain public fields that callers
        /// read and write directly.
        /// </summary>
        public class NISTRiskReportVariables2
        {

            //purpose: simple way of telling the code if the script needs to bother trying to build certain things (to avoid encountering a bunch of errors) because the data is not available.
            public bool hasNetworkData = false;
            /// <summary>
            /// Like hasNetworkData, these start false, so each data set counts as absent until
            /// something sets its flag to true.
            /// </summary>
            public bool hasSecurityData = false;
            public bool hasNISTData = false;

            public IReportStyle _reportStyle;
            public Boolean hasPrevious = false;

            public Boolean isForSnapshotBrivolorReport = false; //determines whether to display Issue Summary stuff for the BrivoLor report 
                                                                 //(Risk Report and comparison doesn't need to change for it since this report is also embedded in a Comparison Report)

            // below used for colletion SNAPSHOT content from AG and AG-Lite
            public int _webServerCount = 0;
            public int _printerCount = 0;
            public int _sqlServerCount = 0;
            public int _mxRecordCount = 0;

            /// <summary>
            /// Each area has a current and a previous list, and all of them start empty, so they
            /// can be enumerated without a null check even when no data was loaded.
            /// </summary>
            public List<IssueDetail> currentNetworkIssueDetail = new List<IssueDetail>();
            public List<IssueDetail> previousNetworkIssueDetail = new List<IssueDetail>();

            public List<IssueDetail> currentSecurityIssueDetail = new List<IssueDetail>();
            public List<IssueDetail> previousSecurityIssueDetail = new List<IssueDetail>();

            public List<IssueDetail> currentNISTIssueDetail = new List<IssueDetail>();
            public List<IssueDetail> previousNISTIssueDetail = new List<IssueDetail>();

            /// <summary>
            /// SortedDictionary enumerates its int keys in ascending order, so any walk over
            /// consolidatedIssue visits the groups from the lowest key to the highest.
            /// </summary>
            public System.Collections.Generic.SortedDictionary<int, List<IssueObj>> consolidatedIssue = new System.Collections.Generic.SortedDictionary<int, List<IssueObj>>();

            /// <summary>
            /// The element types are structs nested in NISTRiskAnalysis2, and these three lists
            /// also start empty rather than null.
            /// </summary>
            public System.Collections.Generic.List<NISTRiskAnalysis2.DiscoveryTasksStruct> discoveryTask = new System.Collections.Generic.List<NISTRiskAnalysis2.DiscoveryTasksStruct>();
            public System.Collections.Generic.List<NISTRiskAnalysis2.RiskScoreStruct> riskScore = new System.Collections.Generic.List<NISTRiskAnalysis2.RiskScoreStruct>();
            public System.Collections.Generic.List<NISTRiskAnalysis2.IssuesStruct> issueDictionary = new System.Collections.Generic.List<NISTRiskAnalysis2.IssuesStruct>();

            /// <summary>
            /// Unlike the lists above, this field and the ones down to _policyConsistency start as
            /// null, so enumerating one before it is assigned throws a NullReferenceException.
            /// </summary>
            public System.Collections.Generic.SortedDictionary<string, int> _osCounts = null;

            public List<Computer> _allComputers = null;

            public System.Collections.Generic.List<DiskUtil.myDisk> _diskList = null;
            public System.Collections.Generic.SortedDictionary<string, double> _restrictionPcts = null;
            public System.Collections.Generic.Dictionary<string, int> _policyConsistency = null;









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
            /// Each string comes from IL8NHelper._getstring with the given category, a key from S1
            /// to S11, and English text as the last argument.
            /// </summary>
            public NISTRiskReportVariables2(string category)
            {
                reportName = IL8NHelper._getstring(category, "S1", "NIST CSF Risk Report");
                reportAssessment = IL8NHelper._getstring(category, "S2", "NIST CSF Assessment");
                // moduleName uses the same key, S2, and the same English text as reportAssessment,
                // so both fields get the same string.
                moduleName = IL8NHelper._getstring(category, "S2", "NIST CSF Assessment");
                // The t-prefixed fields take keys S3 through S11 in order: t22 gets S3, t23 gets
                // S4, and so on, ending with t5 on S11.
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
