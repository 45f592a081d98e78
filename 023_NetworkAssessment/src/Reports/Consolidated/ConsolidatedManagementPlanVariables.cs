/*
 * Holds public, mutable settings for a consolidated management plan report: a report style, flags
 * for which kinds of data are present (all false at first), display strings and a section counter.
 */
using NetworkAssessment.style;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Consolidated
{
    public class ConsolidatedManagementPlanVariables
    {

        public IReportStyle _reportStyle;
        public bool hasNetworkData = false;
        public bool hasSecurityData = false;
        public bool hasExchangeData = false;
        public bool hasHIPAAData = false;
        public bool hasPCIData = false;
        public bool hasCLData = false;
        public bool hasMsCloudData = false;
        public string affectedTextCategory = "Consolidated Management Plan";
        public bool isForSnapshotBrivolorReport = false;
        /// <summary>
        /// These three strings are looked up each time an instance is constructed, before the empty
        /// constructor body runs; affectedTextCategory above stays a fixed literal.
        /// </summary>
        public string reportName = IL8NHelper._getstring("ConsolidatedManagementPlan", "S1", "Consolidated Management Plan");
        public string reportAssessment = IL8NHelper._getstring("ConsolidatedManagementPlan", "S2", "Consolidated Assessment");
        public string moduleName = IL8NHelper._getstring("ConsolidatedManagementPlan", "S15", "CONSOLIDATED ASSESSMENT");
        /// <summary>
        /// Counting starts at 1, not 0.
        /// </summary>
        public int sectionCount = 1;

        public ConsolidatedManagementPlanVariables()
        {

        }


    }
}
