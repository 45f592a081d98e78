using LumenWorks.Framework.IO.Csv;
using NLog;
using NetworkAssessment.Openvas;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using ComplianceMonitor.Core;
using ComplianceMonitor.Core.Models;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <param name="forBrivolorSnapshotReport">If using the BrivoLor Snapshot Report, we are just looking at the resul section (so don't need to compare to Hipaa Worksheet which is really on Hipaa report) and only want specific BrivoLor Report Flags</param>
        public static bool HasIssue(ref HipaaIssueDetail issueDetail, AssessmentData data, SecurityAssessment sa, Survey.Model.Survey onsiteSurvey, Survey.Model.Survey securityExceptionWorksheet, Survey.Model.Survey computerIdentificationWorksheet, Survey.Model.Survey inactiveComputerIdentificationWorksheet, Survey.Model.Survey networkShareSurvey, Survey.Model.Survey userIdentificationWorksheet, List<WifiScan> wifiScans, OpenVasBuilder externalScansList, string[] savedServices, bool forBrivolorSnapshotReport = false)
        {
            // Forwards to the full overload with null in the slot just before savedServices, so no
            // extra detail is supplied. The ref issueDetail is handed on unchanged, so whatever
            // the full check writes into it reaches the caller. When forBrivolorSnapshotReport is
            // true, the result is limited to the flags of the snapshot report rather than compared
            // against the Hipaa worksheet.
            return HasIssue(ref issueDetail, data, sa, onsiteSurvey, securityExceptionWorksheet, computerIdentificationWorksheet, inactiveComputerIdentificationWorksheet, networkShareSurvey, userIdentificationWorksheet, wifiScans, externalScansList, null, savedServices, forBrivolorSnapshotReport);
        }
    }
}
