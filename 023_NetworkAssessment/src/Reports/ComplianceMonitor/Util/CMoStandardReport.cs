/*
 * Identifies one standard by numeric ID, with its name, its variant and the full name used as a
 * column header.
 */
namespace NetworkAssessment.Reports.ComplianceMonitor.Util
{
    public class CMoStandardReport
    {
        /// <summary>
        /// Key into CMoDeviceReport.StandardCompliances.
        /// </summary>
        public int StandardId { get; set; }

        public string StandardName { get; set; }
        public string StandardVariant { get; set; }
        public string StandardFullName { get; set; }
    }
}
