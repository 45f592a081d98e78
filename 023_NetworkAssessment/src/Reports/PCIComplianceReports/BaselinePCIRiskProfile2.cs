/*
 * Forwards a baseline risk-profile request to PCIRiskProfile2.GenerateAssessmentDocument, passing
 * parameters in the order received. It appends the same literal text and flag true that
 * BaselinePCIRiskProfile sends, so the two wrappers differ only in which generator they call.
 */
using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Openvas.OpenVas7;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public class BaselinePCIRiskProfile2
    {
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data,
            SecurityAssessment sa, List<Survey.Model.Survey> newSurveys, List<WifiScan> wifiScans, AssessmentData oldData, SecurityAssessment oldSa,
            List<Survey.Model.Survey> oldSurveys, List<WifiScan> oldWifiScans, Survey.Model.Survey newIssueExceptionWorksheet,
            Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans)
        {
            // Current inputs come first, then previous ones, then the worksheets, services and
            // internal scans. The internal scan lists share one type, so swapping internalScans
            // and oldInternalScans would still compile.
            PCIRiskProfile2.GenerateAssessmentDocument(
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
