/*
 * Groups a public boolean flag, default false, with a report style reference.
 */
namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public class HIPAAManagementPlanVariables
    {
        public bool isForSnapshotBrivolorReport = false;
        public style.IReportStyle _reportStyle;
    }
}
