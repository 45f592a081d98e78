/*
 * Forwards a baseline management-plan request to PCIManagementPlan.GenerateAssessmentDocument and
 * adds no logic of its own. It receives current and previous assessment data, surveys, issue
 * worksheets, wifi scans and OpenVAS scans. It passes them on in a different order and appends a
 * fixed text and the flag true.
 */
using System.IO;
using System.Collections.Generic;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public class BaselinePCIManagementPlan
    {
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data,
            SecurityAssessment sa, List<WifiScan> wifiScans, AssessmentData oldData, SecurityAssessment oldSa, List<WifiScan> oldWifiScans,
            List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet,
            Survey.Model.Survey oldIssueExceptionWorksheet, List<Survey.Model.Survey> newSurveys, List<Survey.Model.Survey> oldSurveys,
            List<OpenVas7Scan> externalScans, List<OpenVas7Scan> externalScansOld, string[] savedServices, List<OpenVas7Scan> internalScans,
            List<OpenVas7Scan> oldInternalScans)
        {
            // The callee takes each external scan list right after its wifi list, not after the
            // surveys as in this signature. Those lists and both internal lists are all
            // List<OpenVas7Scan>, so swapping any two of them still compiles.
            PCIManagementPlan.GenerateAssessmentDocument(
                theme,
                reportStyle,
                outStream,
                data,
                sa,
                wifiScans,
                externalScans,

                oldData,
                oldSa,
                oldWifiScans,
                externalScansOld,

                newSurveyIssues,
                oldSurveyIssues,
                newIssueExceptionWorksheet,
                oldIssueExceptionWorksheet,
                newSurveys,
                oldSurveys,

                savedServices,
                internalScans,
                oldInternalScans,
                "Baseline PCI Management Plan",
                true
            );
        }
    }
}
