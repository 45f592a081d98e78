using System.Collections.Generic;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Reports.VulScan.Util;

namespace NetworkAssessment.Reports.VulScan.Interfaces
{
    /// <summary>A VulScan Word report built from scan results.</summary>
    public interface IVulScanDocxReport
    {
        byte[] GenerateDocumentBytes(
            ICollection<AlridexScanResult> scanResults,
            FilterSettings resultsFilter,
            ICollection<Statistics> statistics,
            ReportTheme theme,
            IReportStyle reportStyle,
            string connectionTypeName);
    }
}
