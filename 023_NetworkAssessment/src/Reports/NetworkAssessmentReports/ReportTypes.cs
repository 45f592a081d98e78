using NetworkAssessment.Reports.NetworkAssessmentReports;

namespace NetworkAssessment.Reports
{
    public static class ReportTypes
    {
        public enum Types
        {
            NetworkAssessmentChangeReport = NetworkFullDetailChangeReport.NetworkFullDetailChangeReportInt,
            GDPRAssessmentChangeReport = NetworkFullDetailChangeReport.GDPRNetworkChangeSummaryReportInt,
            HipaaAssessmentChangeReport = NetworkFullDetailChangeReport.HIPAAChangeSummaryReportInt,
            CyberRiskAssessmentChangeReport = NetworkFullDetailChangeReport.CyberRiskChangeSummaryReportInt,
            NistCSFChangeReport = NetworkFullDetailChangeReport.NISTcsfChangeSummaryReportInt,
            CMMCChangeReport = NetworkFullDetailChangeReport.CmmcChangeSummaryReportInt,
            UKGDPRAssessmentChangeReport = NetworkFullDetailChangeReport.UKGDPRChangeSummaryReportInt
        }
    }
}
