using System.Collections.Generic;
using Autofac;
using NetworkAssessment.Reports.ComplianceMonitor.Dtos;
using NetworkAssessment.Reports.ComplianceMonitor.Interfaces;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.26: the web host resolves the device details export and writes one device's scan alignment as .xlsx.
    public class MspComplianceMonitorTests
    {
        [Fact]
        public void DeviceDetailsExportIsWritten()
        {
            var builder = new ContainerBuilder();
            NetworkAssessmentDependencyInjectionConfig.RegisterTypes(builder);
            using (IContainer container = builder.Build())
            {
                var export = container.Resolve<IDeviceDetailsExcelExport>();
                var device = new CMoDeviceDetailReportDto { DeviceName = "WS-017", DeviceType = "Workstation", DeviceOs = "Windows 11", DeviceBenchmark = "CIS Win11", DeviceBenchmarkLevel = "Level 1" };
                var scans = new List<CMoDeviceScanDetailReportDto>
                {
                    new CMoDeviceScanDetailReportDto { Level = "L1", ConfigurationSource = "Registry", ConfigurationTitle = "Password history", BenchmarkValue = "24", CurrentValue = "5", Alignment = CMoScanAlignment.None },
                    new CMoDeviceScanDetailReportDto { Level = "L1", ConfigurationSource = "Registry", ConfigurationTitle = "Lockout", BenchmarkValue = "5", CurrentValue = "5", Alignment = CMoScanAlignment.Aligned | CMoScanAlignment.Excepted, Exception = "Kiosk" },
                };

                string text = MspDocText.Xlsx(export.GenerateDeviceDetailsReport(device, scans, "UTC", "yyyy-MM-dd"));

                Assert.Contains("WS-017", text);
                Assert.Contains("Password history", text);
                Assert.Contains("Kiosk", text);
            }
        }
    }
}
