/*
 * Holds the mutable state for a consolidated management plan report as public fields: a report
 * style, flags for which data is present, a category label, localized titles and a section
 * counter.
 */
using System;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Consolidated
{
    public class ConsolidatedManagementPlan2Variables
    {
        #region Consolidated Management Plan (Start)
        public IReportStyle _reportStyle;
        /// <summary>
        /// Every flag starts false, so a data set counts as absent until something sets it.
        /// </summary>
        public Boolean hasNetworkData = false;
        public Boolean hasSecurityData = false;
        public Boolean hasExchangeData = false;
        public Boolean hasHIPAAData = false;
        public Boolean hasPCIData = false;
        public Boolean hasCLData = false;
        public Boolean hasMsCloudData = false;
        public String affectedTextCategory = "Consolidated Management Plan";
        public bool isForSnapshotBrivolorReport = false;

        /// <summary>
        /// These titles are looked up through IL8NHelper each time an instance is built.
        /// </summary>
        public String reportName = IL8NHelper._getstring("ConsolidatedManagementPlan", "S1", "Consolidated Management Plan");
        public String reportAssessment = IL8NHelper._getstring("ConsolidatedManagementPlan", "S2", "Consolidated Assessment");
        public String moduleName = IL8NHelper._getstring("ConsolidatedManagementPlan", "S15", "CONSOLIDATED ASSESSMENT");
        #endregion

        /// <summary>
        /// Numbering starts at 1, not 0.
        /// </summary>
        public int sectionCount = 1;
    }
}
