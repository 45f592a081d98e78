/*
 * Forwards a baseline risk-profile request to PCIRiskProfile.GenerateAssessmentDocument, passing
 * every parameter in the order received and appending the literal text and the flag true. It holds
 * no state and does no work of its own, so any change to the callee's parameter list must be
 * mirrored here.
 */
using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public class BaselinePCIRiskProfile
    {
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, 
            SecurityAssessment sa, List<Survey.Model.Survey> newSurveys, List<WifiScan> wifiScans, AssessmentData oldData, SecurityAssessment oldSa, 
            List<Survey.Model.Survey> oldSurveys, List<WifiScan> oldWifiScans, Survey.Model.Survey newIssueExceptionWorksheet, 
            Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans)
        {
            // newSurveys and oldSurveys travel with their own assessment's data rather than
            // together, matching this signature's current-then-previous grouping.
            PCIRiskProfile.GenerateAssessmentDocument(
                theme,
                reportStyle,
                outStream,
                data,
                sa,
                newSurveys,
                wifiScans,

                oldData,
                oldSa,
                oldSurveys,
                oldWifiScans,

                newIssueExceptionWorksheet,
                oldIssueExceptionWorksheet,

                savedServices,
                internalScans,
                oldInternalScans,
                "Baseline PCI Risk Profile",
                true
            );
        }
    }
}
