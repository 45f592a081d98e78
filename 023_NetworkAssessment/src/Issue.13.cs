/*
 * Adds a shorter HasIssue overload that passes all its inputs to a fuller overload, with null for
 * one argument.
 */
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.Collections.Generic;
using static NetworkAssessment.Issue;

namespace NetworkAssessment
{
    public partial class Issue
    {
        public static bool HasIssue(ref PciIssueDetail issueDetail, AssessmentData data, SecurityAssessment sa, List<WifiScan> wifiScans, List<OpenVas7Scan> externalScan, List<Survey.Model.Survey> surveys, string[] savedServices, List<OpenVas7Scan> internalScans)
        {
            // Null goes between surveys and savedServices, and issueDetail is passed by ref so the
            // callee's changes reach the caller.
            return HasIssue(ref issueDetail, data, sa, wifiScans, externalScan, surveys, null, savedServices, internalScans);
        }
    }
}
