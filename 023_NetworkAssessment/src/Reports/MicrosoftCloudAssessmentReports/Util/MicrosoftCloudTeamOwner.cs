/*
 * Holds one team owner's user id, names, job title and mail as strings.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTeamOwner
    {
		public string TeamOwnerUserId = "";

		public string DisplayName = "";
		public string GivenName = "";
		public string Surname = "";
		public string JobTitle = "";
		public string Mail = "";

        /// <summary>
        /// Fields default to empty strings, but the constructor sets all six, so any null passed in
        /// is kept.
        /// </summary>
        public MicrosoftCloudTeamOwner(string teamOwnerUserId, string displayname, string givenname, string surname, string jobtitle, string mail) 
		{
			this.TeamOwnerUserId = teamOwnerUserId; 
			this.DisplayName = displayname; 
			this.GivenName = givenname; 
			this.Surname = surname;
			this.JobTitle = jobtitle;
			this.Mail = mail;
		}

    }
}
