/*
 * Holds one channel's ids, names, contact and link text, with its tabs held in a single string.
 * The constructor sets all seven fields.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTeamChannel
    {
		public string ChannelId = "";
		public string TeamId = "";
		public string DisplayName = "";
        public string Description = "";
        public string Email = "";
        public string WebURL = "";
        /// <summary>
        /// Tabs is one string, not a list of MicrosoftCloudTeamsTab objects.
        /// </summary>
        public string Tabs = "";


        public MicrosoftCloudTeamChannel(string channelId, string teamId, string displayname, string description, string email, string webURL, string tabs)
        {
			this.ChannelId = channelId;
			this.TeamId = teamId;
			this.DisplayName = displayname;
			this.Description = description;
			this.Email = email;
			this.WebURL = webURL;
			this.Tabs = tabs;
        }

    }
}
