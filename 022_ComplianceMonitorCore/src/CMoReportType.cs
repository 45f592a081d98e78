/*
 * Lists report kinds, where All only selects every kind, and snapshot kinds.
 */
namespace ComplianceMonitor.Core
{
    public enum CMoReportType
    {
        All = 0,
        DeviceAlignment = 1,
    }

    public enum CMoSnapshotType
    {
        None = 0,
        SiteDevicesAlignmentStatus = 1,
    }
}
