/*
 * Holds the report style and template references used while a client progress report is generated;
 * both templates start as null.
 */
namespace NetworkAssessment.Reports.ClientProgressReports
{
    public class ClientProgressReportVariables
    {
        public global::NetworkAssessment.style.IReportStyle _reportStyle;

        public NetworkAssessment.Util.CustomReports.CustomReportTemplate customReportTemplate = null;

        public NetworkAssessment.Util.ClientProgressReports.ClientProgressReportTemplate clientProgressReportTemplate = null;
    }
}
