/*
 * Gives the partial report class one public constant string.
 */
namespace NetworkAssessment.Reports.ClientProgressReports
{
    public partial class ClientProgressReport
    {
        /// <summary>
        /// Callers compile in const values, so a change needs them rebuilt.
        /// </summary>
        public const string category = "ClientProgressReport";
    }
}
