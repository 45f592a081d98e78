namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public class NetworkLayer23DetailedReport : NetworkLayer23DetailedReport2
    {
    }
}
