/*
 * Pairs the standards list with the device report entries that are checked against those
 * standards.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceMonitor.Util
{
    public class CMoDeviceComplianceData
    {
        public List<CMoStandardReport> Standards { get; set; }
        public List<CMoDeviceReport> DeviceReports { get; set; }
    }
}
