/*
 * Carries one Windows update history entry, with every value, including ComputerId, kept as a
 * string property that starts null.
 */
namespace NetworkAssessment.SQLite.Data
{
    public class WindowsUpdateHistory
    {
        public string ComputerId { get; set; }
        public string Op { get; set; }
        public string InstallDate { get; set; }
        public string InstaledResult { get; set; }
        public string UpdateId { get; set; }
    }
}
