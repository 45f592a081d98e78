/*
 * Holds a team's fun settings as text, tied to a team id that the constructor stores in a private
 * field.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTeamFunSettings
    {
		/// <summary>
		/// This field is private, so only this class can read the team id, while the four settings
		/// are public.
		/// </summary>
		private string TeamId = "";
		public string AllowGiphy = "";
		public string GiphyContentRating = "";
		public string AllowStickersAndMemes = "";
		public string AllowCustomMemes = "";


        public MicrosoftCloudTeamFunSettings(string teamId, string allowGiphy, string giphyContentRating, string allowStickersandMemes, string allowCustomMemes)
        {
			this.TeamId = teamId;
			this.AllowGiphy = allowGiphy;
			this.GiphyContentRating = giphyContentRating;
            this.AllowStickersAndMemes = allowStickersandMemes;
            this.AllowCustomMemes = allowCustomMemes;
        }

    }
}
