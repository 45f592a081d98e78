/*
 * Holds a team's messaging permissions as text, with the team id stored privately.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTeamMessagingSettings
    {
		private string TeamId = "";
		public string AllowUserEditMessages = "";
		public string AllowUserDeleteMessages = "";
		public string AllowOwnerDeleteMessages = "";
		public string AllowTeamMentions = "";
		public string AllowChannelMentions = "";


        /// <summary>
        /// All six arguments are copied as given, and the mention and delete flags are neither
        /// parsed nor checked.
        /// </summary>
        public MicrosoftCloudTeamMessagingSettings(string teamId, string allowUserEditMessages, string allowUserDeleteMessages, string allowOwnerDeleteMessages, string allowTeamMentions, string allowChannelMentions)
        {
			this.TeamId = teamId;
			this.AllowUserEditMessages = allowUserEditMessages;
			this.AllowUserDeleteMessages = allowUserDeleteMessages;
			this.AllowOwnerDeleteMessages = allowOwnerDeleteMessages;
			this.AllowTeamMentions = allowTeamMentions;
			this.AllowChannelMentions = allowChannelMentions;
        }

    }
}
