/*
 * Holds the state of an asset detail report as public fields with starting values, so the code
 * that builds the report can read and update its counters, timestamps, lookup dictionaries and
 * labels through one shared object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using MindFusion.Diagramming;
using NLog;




using NetworkAssessment.IL8N;


using NetworkAssessment.Util;

using NetworkAssessment.style;
using NetworkAssessment.Util.CustomReports;




namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Has no methods. Each field gets its value from its initializer, so every new instance starts
    /// with empty dictionaries and counters at the values shown.
    /// </summary>
    public class NetworkLargeAssetDetailReportVariables
    {
        #region Module level declarations
        public IReportStyle _reportStyle;
        /// <summary>
        /// Stays null until something assigns it, so readers must check for null before use.
        /// </summary>
        public CustomReportTemplate customReportTemplate = null;
        public string lastIncludedSectionId = "";
        public Dictionary<string, string> theIssuesWithExceptions = new Dictionary<string, string>();
        public int lastComputerCount = 1;
        public int computerCountAddedAddComputersTable = 0;
        /// <summary>
        /// Both timestamps read the clock when the instance is created, so elapsed times measured
        /// from them count from construction.
        /// </summary>
        public DateTime startTimeStamp = DateTime.Now;
        public DateTime prevTimeStamp = DateTime.Now;
        public bool MEASURE_TIME = false;
        public Dictionary<string, int> nonDomainComputerDictionary = new Dictionary<string, int>();
        public Dictionary<string, Dictionary<string, int>> domainNameComputersDictionary = new Dictionary<string, Dictionary<string, int>>();
        public Dictionary<string, List<string>> domainNameComputerNamesDictionary = new Dictionary<string, List<string>>();
        public Dictionary<int, List<IssueDetail>> computerIdsIssuesDictionary = new Dictionary<int, List<IssueDetail>>();
        public Dictionary<int, List<IssueDetail>> computerIdsIssueExceptionsDictionary = new Dictionary<int, List<IssueDetail>>();
        /// <summary>
        /// Both chunk counters start at 1, while the total count below starts at 0.
        /// </summary>
        public int lastChunkNumber = 1;
        public int computerNumForChunk = 1;
        public int totalComputerCount = 0;
        /// <summary>
        /// This is a fixed literal. The two names below are instead looked up through IL8NHelper
        /// when the instance is constructed.
        /// </summary>
        public string nameOfReport = "Asset Detail Report";
        
        public string reportName = IL8NHelper._getstring("Asset Detail", "S1", "Asset Detail Report");
        public string moduleName = IL8NHelper._getstring("Asset Detail", "S2", "NETWORK ASSESSMENT");
        #endregion
    }
}
