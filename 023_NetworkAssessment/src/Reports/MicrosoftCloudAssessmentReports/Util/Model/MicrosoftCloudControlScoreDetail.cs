namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.Model
{
    /// <summary>
    /// The three nullable counts mean "not provided"; null is distinct from zero.
    /// </summary>
    public class MicrosoftCloudControlScoreDetail
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Remediation { get; set; }

        public int? Affected { get; set; }

        public int? Total { get; set; }

        public int? Score { get; set; }

        /// <summary>
        /// Indicates whether a valid Control Score profile is available for use in reports
        /// </summary>
        public bool HasControlScoreProfile
        {
            get { return (!string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(Description) && !string.IsNullOrEmpty(Remediation)); }
        }
    }
}
