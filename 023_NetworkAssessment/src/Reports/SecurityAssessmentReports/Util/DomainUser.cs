/*
 * Pairs a domain id with a user name; the constructor replaces the -1 and null initial values.
 */
namespace NetworkAssessment.Reports.SecurityAssessmentReports.Util
{
    public class DomainUser
    {
        public int DomainId = -1;
        public string UserName = null;
        public DomainUser(int domainId, string userName)
        {
            DomainId = domainId;
            UserName = userName;
        }
    }
}
