namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    /// <summary>Reporting periods of the Microsoft cloud usage data; the value is the number of days.</summary>
    public enum DayCount
    {
        LAST_7_DAYS = 7,
        LAST_30_DAYS = 30,
        LAST_90_DAYS = 90,
        LAST_180_DAYS = 180
    }
}
