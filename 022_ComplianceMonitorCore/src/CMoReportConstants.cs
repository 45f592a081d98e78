namespace ComplianceMonitor.Core
{
    /// <summary>
    /// Provides centralized access to reporting file system path constants and common report-related values.
    /// </summary>
    public static class CMoReportConstants
    {
        #region File Paths

        public const string CmoReportBasePath = "CMo_reports";
        public const string DeviceAlignmentStatusReportPath = "DeviceAlignmentStatus";

        #endregion

        #region Assessment Ids

        public const long CMoAssessmentId = -6;

        #endregion
    }
}
