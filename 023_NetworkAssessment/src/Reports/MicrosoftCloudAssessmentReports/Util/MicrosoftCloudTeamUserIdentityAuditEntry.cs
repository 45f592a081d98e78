/*
 * Records one user identity seen in an audit entry for a team: parent id, principal name, display
 * name and IP address. The constructor copies each of them as text.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTeamUserIdentityAuditEntry
    {
		public string TeamParentId = "";
		public string UserPrincipalName = "";
		public string DisplayName = "";
		public string IpAddress = "";


        public MicrosoftCloudTeamUserIdentityAuditEntry(string teamParentId, string userPrincipalName, string displayName, string ipAddress)
        {
			this.TeamParentId = teamParentId;
			this.UserPrincipalName = userPrincipalName;
			this.DisplayName = displayName;
			this.IpAddress = ipAddress;
        }

    }
}
