/*
 * Holds a device's name, type, OS, benchmark and benchmark level as strings for a detail report.
 */
namespace NetworkAssessment.Reports.ComplianceMonitor.Dtos
{
    public class CMoDeviceDetailReportDto
    {
        public string DeviceName { get; set; }
        public string DeviceType { get; set; }
        public string DeviceOs { get; set; }
        public string DeviceBenchmark { get; set; }
        public string DeviceBenchmarkLevel { get; set; }
    }
}
