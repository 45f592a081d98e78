/*
 * Defines the site snapshot, which groups the selected standards and one entry per device under a
 * site id and date. Both lists start empty. It also defines the parameters naming the site,
 * account and scheduled report a snapshot is requested for.
 */
using System;
using System.Collections.Generic;

namespace ComplianceMonitor.Core.Dtos
{
    public class CMoSiteDevicesAlignmentStatusSnapshot
    {
        public long SiteId { get; set; }

        public DateTime SnapshotDate { get; set; }

        public List<CMoStandardSnapshot> SelectedStandards { get; set; } = new List<CMoStandardSnapshot>();

        public List<CMoDeviceStatusSnapshot> Devices { get; set; } = new List<CMoDeviceStatusSnapshot>();
    }

    public class CMoSiteDevicesAlignmentStatusSnapshotRequestParams
    {
        public long SiteId { get; set; }

        public string SiteName { get; set; }

        public string AccountId { get; set; }

        public string ScheduledReportId { get; set; }
    }
}
