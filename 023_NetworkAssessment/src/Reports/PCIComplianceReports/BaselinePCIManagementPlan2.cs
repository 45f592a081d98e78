/*
 * Forwards a baseline management-plan request to PCIManagementPlan2.GenerateAssessmentDocument,
 * with the same signature and argument mapping as BaselinePCIManagementPlan. The appended text is
 * the same literal, so any difference in output between the two wrappers comes only from the
 * callee.
 */
using System.IO;
using System.Collections.Generic;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public class BaselinePCIManagementPlan2
    {
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data,
            SecurityAssessment sa, List<WifiScan> wifiScans, AssessmentData oldData, SecurityAssessment oldSa, List<WifiScan> oldWifiScans,
            List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet,
            Survey.Model.Survey oldIssueExceptionWorksheet, List<Survey.Model.Survey> newSurveys, List<Survey.Model.Survey> oldSurveys,
            List<OpenVas7Scan> externalScans,List<OpenVas7Scan> externalScansOld, string[] savedServices, List<OpenVas7Scan> internalScans, 
            List<OpenVas7Scan> oldInternalScans)
        {
            // Scan lists are reordered here: externalScans follows wifiScans and externalScansOld
            // follows oldWifiScans, while the internal lists stay last. All four scan arguments
            // share the List<OpenVas7Scan> type, so the compiler won't catch a swap.
            PCIManagementPlan2.GenerateAssessmentDocument(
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
