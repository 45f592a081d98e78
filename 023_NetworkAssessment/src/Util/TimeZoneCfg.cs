using System;

namespace NetworkAssessment.Util
{
    /// <summary>Hours from UTC of the time zone that log lines are stamped in; the machine's own zone unless set.</summary>
    public static class TimeZoneCfg
    {
        public static int DifferenceInHours { get; set; } = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).Hours;
    }
}
