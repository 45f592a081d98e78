using System;
using System.Collections.Generic;
using Autofac;
using NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces;
using NetworkAssessment.Reports.ComplianceManagerGRC.Models;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.20: the web host resolves the vendor assessment status export and writes the vendors' status and results.
    public class MspComplianceManagerGrcTests
    {
        [Fact]
        public void VendorAssessmentStatusExportIsWritten()
        {
            var builder = new ContainerBuilder();
            NetworkAssessmentDependencyInjectionConfig.RegisterTypes(builder);
            using (IContainer container = builder.Build())
            {
                var vendors = new List<VendorAssessmentData>
                {
                    new VendorAssessmentData { VendorName = "Zeta Payroll", Status = VendorAssessmentData.NotStartedStatus, TotalControls = 10, NotAssessed = 10 },
                    new VendorAssessmentData { VendorName = "Acme Hosting", Status = VendorAssessmentData.CompletedStatus, TotalControls = 12, Covered = 9, NotCovered = 3,
                        CompletionDate = new DateTime(2026, 3, 4, 12, 0, 0, DateTimeKind.Utc), ExpirationDate = new DateTime(2027, 3, 4, 12, 0, 0, DateTimeKind.Utc) },
                };

                string text = MspDocText.Xlsx(container.Resolve<IVendorAssessmentStatusSummaryExcel>().Generate(vendors, "yyyy-MM-dd", "UTC"));

                Assert.Contains("Vendor Assessments Status", text);
                Assert.Contains("Acme Hosting|Completed|2026-03-04|2026-03-04|2027-03-04", text);
                Assert.Contains("Zeta Payroll|Needs Attention|Not Started|Never|N/A", text);
            }
        }
    }
}
