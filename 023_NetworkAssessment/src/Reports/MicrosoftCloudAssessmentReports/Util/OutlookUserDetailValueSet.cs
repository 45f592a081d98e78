/*
 * Holds one user's activity row, with send, receive and read counts as 64-bit integers and dates
 * and products as strings. It has no constructor, so it is filled field by field.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class OutlookUserDetailValueSet
    {
        public string reportRefreshDate = "";
        public string userPrincipalName = "";
        public string displayName = "";
        public bool isDeleted = false;
        public string deletedDate = "";
        public string lastActivityDate = "";
        public long sendCount = 0;
        public long receiveCount = 0;
        public long readCount = 0;
        public string assignedProducts = "";
        public string reportPeriod = "";
    }
}
