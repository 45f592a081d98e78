/*
 * Holds one account's successful and failed login counts, overall and for the last 24 hours and 7
 * days, together with the computer they were counted on.
 */
namespace NetworkAssessment.Security.Reports
{
    public class HistoryReportRow : Diffable
    {
        public string Username { get; set; }
        public int OverallSuccessfulLogins { get; set; }
        public int SuccessfulLogins24Hours { get; set; }
        public int SuccessfulLogins7Days { get; set; }
        public int OverallFailedLogins { get; set; }
        public int FailedLogins24Hours { get; set; }
        public int FailedLogins7Days { get; set; }
        public Computer Computer { get; set; }

        /// <summary>
        /// Names Username as the only property used for matching rows through the Diffable base.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "Username" };
        }
    }
}
