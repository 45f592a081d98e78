/*
 * Holds one tab of a channel, linked to it only by ChannelId, and the constructor copies five
 * strings.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTeamsTab
    {
		public string ChannelId = "";
		public string TabDisplayName = "";
		public string TeamsTabId = "";
		public string TeamsTabWebURL = "";
		public string TeamsApp = "";

        /// <summary>
        /// Unlike MicrosoftCloudTeamChannelTab, this type stores no team id and no channel or team
        /// names.
        /// </summary>
        public MicrosoftCloudTeamsTab(string channelId, string tabDisplayName, string teamsTabId, string teamsTabWebURL, string teamsApp)
        {
			this.ChannelId = channelId;
			this.TabDisplayName = tabDisplayName;
			this.TeamsTabId = teamsTabId;
			this.TeamsTabWebURL = teamsTabWebURL;
			this.TeamsApp = teamsApp;
        }

    }
}
