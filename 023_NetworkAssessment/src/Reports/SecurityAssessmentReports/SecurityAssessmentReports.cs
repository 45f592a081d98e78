/*
 * Holds the data shapes used when building security assessment reports. LoginData runs one logon
 * query per logon type (interactive, network, remote) for a domain and keeps each result as a
 * two-level sorted dictionary of LogonReportRow counters. Two comparers order those rows by
 * descending success or failure totals. The vulnerability classes carry per-issue rows, either
 * single or current-versus-previous with Word paragraphs, and summary counters.
 */
using Independentsoft.Office.Word;
using Microsoft.SqlServer.Server;
using MindFusion.Charting;
using MindFusion.Charting.Drawing;
using Newtonsoft.Json;
using NLog;
using NLog.Layouts;
using NetworkAssessment;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Each dictionary maps an outer string key to an inner sorted dictionary of rows, so both
    /// levels come out in key order when enumerated.
    /// </summary>
    public class LoginData
    {
        public SortedDictionary<string, SortedDictionary<string, LogonReportRow>> interactiveUserKeyComputersReportRowsDict = new SortedDictionary<string, SortedDictionary<string, LogonReportRow>>();
        public SortedDictionary<string, SortedDictionary<string, LogonReportRow>> remoteUserKeyComputersReportRowsDict = new SortedDictionary<string, SortedDictionary<string, LogonReportRow>>();
        public SortedDictionary<string, SortedDictionary<string, LogonReportRow>> networkUserKeyComputersReportRowsDict = new SortedDictionary<string, SortedDictionary<string, LogonReportRow>>();

        /// <summary>
        /// Passes null for both per-computer data maps, unlike the overload below.
        /// </summary>
        public LoginData(AssessmentData data, int domainId)
        {

            SortedDictionary<string, SortedDictionary<string, LogonReportRow>> interactiveUserKeyComputersReportRowsDict = UserBehaviorAnalysisReport.GetLogonsForUsersInDomainByType(data, domainId, UserBehaviorAnalysisReport2.LogonTypes.Interactive, null, null);
            SortedDictionary<string, SortedDictionary<string, LogonReportRow>> networkUserKeyComputersReportRowsDict = UserBehaviorAnalysisReport.GetLogonsForUsersInDomainByType(data, domainId, UserBehaviorAnalysisReport2.LogonTypes.Network, null, null);
            SortedDictionary<string, SortedDictionary<string, LogonReportRow>> remoteUserKeyComputersReportRowsDict = UserBehaviorAnalysisReport.GetLogonsForUsersInDomainByType(data, domainId, UserBehaviorAnalysisReport2.LogonTypes.Remote, null, null);

            // The locals share the fields' names, so "this." is what writes the query results into
            // the fields; without it the fields would keep their empty initial dictionaries.
            this.interactiveUserKeyComputersReportRowsDict = interactiveUserKeyComputersReportRowsDict;
            this.networkUserKeyComputersReportRowsDict = networkUserKeyComputersReportRowsDict;
            this.remoteUserKeyComputersReportRowsDict = remoteUserKeyComputersReportRowsDict;
        }

        /// <summary>
        /// Forwards the two maps keyed by integer computer id to every one of the three queries, so
        /// all logon types are built against the same 7-day and 30-day availability information.
        /// </summary>
        public LoginData(AssessmentData data, int domainId, Dictionary<int, bool> has7DayDataByComputerid, Dictionary<int, bool> has30DayDataByComputerId)
        {

            SortedDictionary<string, SortedDictionary<string, LogonReportRow>> interactiveUserKeyComputersReportRowsDict = UserBehaviorAnalysisReport.GetLogonsForUsersInDomainByType(data, domainId, UserBehaviorAnalysisReport2.LogonTypes.Interactive, has7DayDataByComputerid, has30DayDataByComputerId);
            SortedDictionary<string, SortedDictionary<string, LogonReportRow>> networkUserKeyComputersReportRowsDict = UserBehaviorAnalysisReport.GetLogonsForUsersInDomainByType(data, domainId, UserBehaviorAnalysisReport2.LogonTypes.Network, has7DayDataByComputerid, has30DayDataByComputerId);
            SortedDictionary<string, SortedDictionary<string, LogonReportRow>> remoteUserKeyComputersReportRowsDict = UserBehaviorAnalysisReport.GetLogonsForUsersInDomainByType(data, domainId, UserBehaviorAnalysisReport2.LogonTypes.Remote, has7DayDataByComputerid, has30DayDataByComputerId);

            this.interactiveUserKeyComputersReportRowsDict = interactiveUserKeyComputersReportRowsDict;
            this.networkUserKeyComputersReportRowsDict = networkUserKeyComputersReportRowsDict;
            this.remoteUserKeyComputersReportRowsDict = remoteUserKeyComputersReportRowsDict;
        }

    }

    public class LogonReportRow : Diffable
    {

        /// <summary>
        /// Names ComputerName as the only match property, so rows are paired by computer name
        /// rather than by ComputerId.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "ComputerName" };
        }

        public int? ComputerId { get; set; }
        public string ComputerName { get; set; }
        /// <summary>
        /// Counters start at zero so a row created with no matching logons reports zeros rather
        /// than missing values.
        /// </summary>
        public int OverallSuccessfulLogins { get; set; } = 0;
        public int SuccessfulLogins24Hours { get; set; } = 0;

        public int SuccessfulLogins7Days { get; set; } = 0;
        public int OverallFailedLogins { get; set; } = 0;
        public int FailedLogins24Hours { get; set; } = 0;
        public int FailedLogins7Days { get; set; } = 0;
        /// <summary>
        /// Both availability flags default to true and stay true unless something sets them
        /// otherwise.
        /// </summary>
        public bool Has7DaysData { get; set; } = true;
        public bool Has30DaysData { get; set; } = true;
    }

    /// <summary>
    /// Sorts rows in descending order of OverallSuccessfulLogins: with x at 10 and y at 3 it
    /// returns -1, so x comes first.
    /// </summary>
    class LogonReportRowComparerBySuccessCount : IComparer<LogonReportRow>
    {
        public int Compare(LogonReportRow x, LogonReportRow y)
        {

            try
            {
                if (x.OverallSuccessfulLogins > y.OverallSuccessfulLogins)
                    return -1;
                else if (x.OverallSuccessfulLogins < y.OverallSuccessfulLogins)
                    return 1;
                else
                    return 0;

            }
            catch
            {
                // Any exception, such as a null row raising NullReferenceException, is treated as
                // equal instead of being thrown out of the sort.
                return 0;
            }

        }

    }

    /// <summary>
    /// Same pattern as the success comparer, applied to OverallFailedLogins: x at 2 and y at 7
    /// returns 1, so y sorts first.
    /// </summary>
    class LogonReportRowComparerByFailureCount : IComparer<LogonReportRow>
    {
        public int Compare(LogonReportRow x, LogonReportRow y)
        {

            try
            {
                if (x.OverallFailedLogins > y.OverallFailedLogins)
                    return -1;
                else if (x.OverallFailedLogins < y.OverallFailedLogins)
                    return 1;
                else
                    return 0;

            }
            catch
            {
                return 0;
            }

        }

    }

    /// <summary>
    /// Keeps the current and previous values of one issue side by side, each with its CVSS score
    /// and affected nodes both as a Word paragraph and as plain text.
    /// </summary>
    public class MergedVulRiskRow
    {
        public double currentCvss = 0;
        public double previousCvss = 0;
        public string issueTitle = "";
        public string issueSummary = "";
        public string solution = "";
        public Paragraph currentAffectedNodesParagraph = new Paragraph();
        public Paragraph previousAffectedNodesParagraph = new Paragraph();
        public string currentAffectedNodesText = "";
        public string previousAffectedNodesText = "";
    }

    /// <summary>
    /// Single-snapshot form of MergedVulRiskRow, with one CVSS score and one set of affected nodes.
    /// </summary>
    public class VulRiskRow
    {
        public double cvss = 0;
        public string issueTitle = "";
        public string issueSummary = "";
        public string solution = "";
        public Paragraph affectedNodesParagraph = new Paragraph();
        public string affectedNodesText = "";
    }

    /// <summary>
    /// Totals and haveIssues begin at zero and false, and riskRows begins empty, so an instance
    /// that is never filled reads as a summary with nothing found.
    /// </summary>
    public class VulnerabilitiesChangeSummaryVariables
    {
        public bool haveIssues = false;
        public int totalOpenPorts = 0;
        public int totalHigh = 0;
        public int totalMedium = 0;
        public int totalLow = 0;
        public int totalFalsePositive = 0;
        public int totalHosts = 0;
        public List<VulRiskRow> riskRows = new List<VulRiskRow>();
    }


}
