/*
 * Holds a team's member permissions as five strings plus a private team id, all set once by the
 * constructor.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudTeamMemberSettings
    {
		private string TeamId = "";
		public string AllowCreateUpdateChannels = "";
		public string AllowDeleteChannels = "";
		public string AllowAddRemoveApps = "";
		public string AllowCreateUpdateRemoveTabs = "";
		public string AllowCreateUpdateRemoveConnectors = "";


        /// <summary>
        /// Parameters follow the field order, and the settings stay as text, so no conversion to
        /// bool happens here.
        /// </summary>
        public MicrosoftCloudTeamMemberSettings(string teamId, string allowCreateUpdateChannels, string allowDeleteChannels, string allowAddRemoveApps, string allowCreateUpdateRemoveTabs, string allowCreateUpdateRemoveConnectors)
        {
			this.TeamId = teamId;
			this.AllowCreateUpdateChannels = allowCreateUpdateChannels;
			this.AllowDeleteChannels = allowDeleteChannels;
            this.AllowAddRemoveApps = allowAddRemoveApps;
            this.AllowCreateUpdateRemoveTabs = allowCreateUpdateRemoveTabs;
            this.AllowCreateUpdateRemoveConnectors = allowCreateUpdateRemoveConnectors;
        }

    }
}
