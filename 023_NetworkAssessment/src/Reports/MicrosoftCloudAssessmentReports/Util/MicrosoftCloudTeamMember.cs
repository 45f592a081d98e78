/*
 * Describes one team member with auto-properties, where IsAdmin defaults to false and the strings
 * to null until set.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
	public class MicrosoftCloudTeamMember {

		public string TeamId {get; set;}
		public string DisplayName {get; set;}
		public string UserId {get; set;}
		public string GivenName {get; set;}
		public string Surname {get; set;}
		public string JobTitle {get; set;}
		public bool IsAdmin {get; set;}
    }
}
