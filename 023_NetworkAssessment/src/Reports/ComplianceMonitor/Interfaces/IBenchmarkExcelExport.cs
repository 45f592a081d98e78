using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceMonitor.Dtos;

namespace NetworkAssessment.Reports.ComplianceMonitor.Interfaces
{
    public interface IBenchmarkExcelExport
    {
        byte[] GenerateBenchmarkReport(CMoBenchmarkDetailInfoReportDto benchmarkDetails, Dictionary<int, string> standards);
        void AddBenchmarkDetails(Worksheet sheet, CMoBenchmarkDetailInfoReportDto benchmarkDetails, Dictionary<int, int> standardColumns);
        Dictionary<int, int> AddHeadersAndTitle(Worksheet sheet, CMoBenchmarkDetailInfoReportDto benchmarkDetails, Dictionary<int, string> standards);
    }
}
