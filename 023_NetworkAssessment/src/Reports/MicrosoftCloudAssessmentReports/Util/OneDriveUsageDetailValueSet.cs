/*
 * Holds one per-site row of usage data, with counts and byte sizes as 64-bit integers and dates as
 * strings. Fields default to empty, zero or false, and there is no constructor, so callers set
 * fields directly.
 */
namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util {
    public class OneDriveUsageDetailValueSet {
        public string reportRefreshDate = "";
        public string siteUrl = "";
        public string ownerDisplayName = "";
        public string ownerPrincipalName = "";
        public bool isDeleted = false;
        public string lastActivityDate = "";
        public long fileCount = 0;
        public long activeFileCount = 0;
        public long storageUsedInBytes = 0;
        public long storageAllocatedInBytes = 0;
        public string reportPeriod = "";
    }
}
