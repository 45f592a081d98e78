/*
 * Holds a team's two guest channel permissions as text, and keeps the team id passed to the
 * constructor private.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTeamGuestSettings
    {
		private string TeamId = "";
		public string AllowCreateUpdateChannels = "";
		public string AllowDeleteChannels = "";


        public MicrosoftCloudTeamGuestSettings(string teamId, string allowCreateUpdateChannels, string allowDeleteChannels)
        {
			this.TeamId = teamId;
			this.AllowCreateUpdateChannels = allowCreateUpdateChannels;
			this.AllowDeleteChannels = allowDeleteChannels;
        }

    }
}
