/*
 * Holds one score snapshot. Scores default to 0.0 and the id and date default to empty strings
 * until the constructor overwrites all five.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public class MicrosoftCloudSecureScoreData
    {
		public string SecureScoreId = "";
		public double CurrentScore = 0.0;
		public double MaxScore = 0.0;
		public string CreatedDateTime = "";
		public double AverageScore = 0.0;


        /// <summary>
        /// Values are stored as given, and CreatedDateTime is kept as unparsed text.
        /// </summary>
        public MicrosoftCloudSecureScoreData(string secureScoreId, double currentScore, double maxScore, string createdDateTime, double averageScore)
        {
			this.SecureScoreId = secureScoreId;
			this.CurrentScore = currentScore;
			this.MaxScore = maxScore;
            this.CreatedDateTime = createdDateTime;
            this.AverageScore = averageScore;
        }

    }
}
