/*
 * Holds one tab together with the channel and team it sits in, flattening the ids and display
 * names of both into one record of nine strings set by the constructor.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTeamChannelTab
    {
        public string ChannelId = "";
        public string TeamId = "";
        public string ChannelDisplayName = "";
        public string TeamDisplayName = "";
        public string TabDisplayName = "";
        public string TeamsTabId = "";
        public string TeamsTabWebURL = "";
        public string TeamsApp = "";
        public string Configuration = "";

        /// <summary>
        /// All nine parameters are strings, so swapping two of them still compiles. Callers must
        /// pass them in the declared order.
        /// </summary>
        public MicrosoftCloudTeamChannelTab(string channelId, string teamId, string channelDisplayName, string teamDisplayName, string tabDisplayName, string teamsTabId, string teamsTabWebURL, string teamsApp, string configuration)
        {
            this.ChannelId = channelId;
            this.TeamId = teamId;
            this.ChannelDisplayName = channelDisplayName;
            this.TeamDisplayName = teamDisplayName;
            this.TabDisplayName = tabDisplayName;
            this.TeamsTabId = teamsTabId;
            this.TeamsTabWebURL = teamsTabWebURL;
            this.TeamsApp = teamsApp;
            this.Configuration = configuration;
        }
    }
}
