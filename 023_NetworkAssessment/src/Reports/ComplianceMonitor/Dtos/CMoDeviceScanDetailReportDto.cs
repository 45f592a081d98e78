/*
 * Holds one configuration row of a device scan report: level, source, title, benchmark value,
 * current value, exception text and alignment result.
 */
using System;

namespace NetworkAssessment.Reports.ComplianceMonitor.Dtos
{
    public class CMoDeviceScanDetailReportDto
    {
        public string Level { get; set; }
        public string ConfigurationSource { get; set; }
        public string ConfigurationTitle { get; set; }
        public string BenchmarkValue { get; set; }
        public string CurrentValue { get; set; }
        public string Exception { get; set; }
        public CMoScanAlignment Alignment { get; set; }
    }
}
