/*
 * Holds one user's successful and failed logon counts, overall and for the past 7 days and 24
 * hours, with the related Computer, as a Diffable item.
 */
namespace NetworkAssessment.Security.SQLite.Data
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
        /// Username is the only match property listed.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "Username" };
        }
    }
}
