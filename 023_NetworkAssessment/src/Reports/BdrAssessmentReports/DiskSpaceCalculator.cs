using System;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.BDR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    /// <summary>
    /// Counts the servers and workstations a BDR analysis covers and sums their disk space (GB),
    /// for all of them and for the critical ones. Drives excluded in the Backup Volume Exclusion
    /// Worksheet are left out of the space totals. In quick mode every active computer is covered
    /// and the servers are the critical systems, as in the server and workstation summaries.
    /// </summary>
    public class DiskSpaceCalculator
    {
        public int TotalServers { get; private set; }
        public int TotalWorkstations { get; private set; }
        public decimal TotalDiskSpace { get; private set; }
        public decimal TotalUsedDiskSpace { get; private set; }
        public int CriticalTotalServers { get; private set; }
        public int CriticalTotalWorkstations { get; private set; }
        public decimal CriticalTotalDiskSpace { get; private set; }
        public decimal CriticalTotalUsedDiskSpace { get; private set; }

        public void Calculate(AssessmentData data, List<Survey.Model.Survey> surveys, bool isQuick)
        {
            List<string> excludedDrives = GetExcludedDrives(surveys, isQuick);
            List<int> listedIds = new List<int>();
            List<int> criticalIds = new List<int>();
            if (!isQuick)
            {
                var survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_CRITICALSYSTEMS);
                foreach (string topicId in new[] { "SERVER_COMPUTER", "WORKSTATION_COMPUTER" })
                {
                    foreach (Topic t in SurveyHelper.GetTopicWithId(survey, topicId))
                    {
                        if (t.Tags == null || t.Tags.Count == 0 || !int.TryParse(t.Tags[0], out int id)) continue;
                        if (!listedIds.Contains(id)) listedIds.Add(id);
                        if (t.Response != null && t.Response.ToUpper() == "YES" && !criticalIds.Contains(id)) criticalIds.Add(id);
                    }
                }
            }

            foreach (Computer c in data.GetActiveComputers(AssessmentData.ComputerParts.Disks | AssessmentData.ComputerParts.Base))
            {
                bool isServer = c.osBestValue != null && c.osBestValue.ToUpper().Contains("SERVER");
                if (isQuick ? c.osBestValue == null : !listedIds.Contains(c.Id)) continue;
                bool isCritical = isQuick ? isServer : criticalIds.Contains(c.Id);

                decimal total = 0, used = 0;
                foreach (Disk d in c.Disks ?? new List<Disk>())
                {
                    if (excludedDrives.Contains(c.Id + "|" + d.Drive)) continue;
                    try
                    {
                        decimal diskTotal = Convert.ToDecimal(d.Total);
                        decimal diskUsed = diskTotal - Convert.ToDecimal(d.Avail);
                        total += diskTotal;
                        used += diskUsed;
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                }

                if (isServer) TotalServers++; else TotalWorkstations++;
                TotalDiskSpace += total;
                TotalUsedDiskSpace += used;
                if (isCritical)
                {
                    if (isServer) CriticalTotalServers++; else CriticalTotalWorkstations++;
                    CriticalTotalDiskSpace += total;
                    CriticalTotalUsedDiskSpace += used;
                }
            }
        }

        /// <summary>
        /// Returns "computerId|drive" for every volume answered YES in the Backup Volume Exclusion
        /// Worksheet. The quick analysis has no such worksheet, so nothing is excluded there.
        /// </summary>
        public static List<string> GetExcludedDrives(List<Survey.Model.Survey> surveys, bool isQuick)
        {
            var excluded = new List<string>();
            if (isQuick || surveys == null) return excluded;
            var survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BACKUPVOLUME);
            foreach (Topic t in SurveyHelper.GetTopicWithId(survey, "DRIVE"))
            {
                if (t.Response != null && t.Response.ToUpper() == "YES" && t.Tags != null && t.Tags.Count > 1)
                    excluded.Add(t.Tags[0] + "|" + t.Tags[1]);
            }
            return excluded;
        }
    }
}
