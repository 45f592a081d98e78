using System;
using System.Collections.Generic;
using System.IO;
using NetworkAssessment.Reports.ServicePlanReports;
using NetworkAssessment.Site.Data.Detector;
using NetworkAssessment.style;
using NetworkDetectiveHelper.Util.Appliance.DetectorPolicies;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.30: the service plan catalog is written for the visible plans, with each policy under its category and
    // the plans that include it.
    public class MspServicePlanTests
    {
        [Fact]
        public void ServicePlanCatalogIsWritten()
        {
            var plans = new List<ServicePlan>
            {
                new ServicePlan { Name = "gold", DisplayName = "Gold Plan", Policies = { DetectorPolicyType.ABDSScan } },
                new ServicePlan { Name = "hidden", DisplayName = "Hidden Plan", Policies = { DetectorPolicyType.ABDSScan } },
            };
            var policies = new List<DetectorPolicy>
            {
                new DetectorPolicy { PolicyType = DetectorPolicyTypeEx.ABDSScan, Name = "Baseline Scan", Category = "Computers", Description = "Scans each computer weekly." },
            };

            byte[] bytes = ServicePlanCatalogReport.GenerateDocumentBytes("Acme Catalog", plans, new List<string> { "gold" }, policies,
                new DefaultIndependentSoftStyle(), new Dictionary<string, Tuple<string, string>>(), false);

            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("Plan Matrix", text);
            Assert.Contains("Computer Policies", text);
            Assert.Contains("Baseline Scan (Gold Plan)|Scans each computer weekly.", text);
            Assert.DoesNotContain("Hidden Plan", text);
        }
    }
}
