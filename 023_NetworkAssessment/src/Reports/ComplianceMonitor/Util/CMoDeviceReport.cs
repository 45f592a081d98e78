/*
 * Describes one monitored device for reports: identity, OS, addresses, chosen benchmark and level,
 * exception count and per-standard results.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceMonitor.Util
{
    public class CMoDeviceReport
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string OSName { get; set; }

        public string OSDetailedName { get; set; }

        public string IpAddresses { get; set; }

        public int SelectedLevel { get; set; }

        public string BenchmarkType { get; set; }

        public string DeviceType { get; set; }

        public int ExceptionsCount { get; set; }

        public List<string> Standards { get; set; }
        /// <summary>
        /// Keyed by standard ID. DevicesExcelExport reads it with each CMoStandardReport.StandardId
        /// and expects every such ID to be present.
        /// </summary>
        public Dictionary<int, bool> StandardCompliances { get; set; }

        public DateTime? ScanDate { get; set; }
    }
}
