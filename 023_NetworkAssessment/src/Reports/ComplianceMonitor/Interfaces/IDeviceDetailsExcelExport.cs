using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceMonitor.Dtos;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.ComplianceMonitor.Interfaces
{
    public interface IDeviceDetailsExcelExport
    {
        byte[] GenerateDeviceDetailsReport(CMoDeviceDetailReportDto deviceDetails, List<CMoDeviceScanDetailReportDto> scanData, string timeZoneFormat, string dateFormat);
        int AddTemplateData(Worksheet sheet, CMoDeviceDetailReportDto deviceDetails, string timeZoneFormat, string dateFormat);
        int AddTableHeader(Worksheet sheet, int previousBlockRow);
        void AddScanDataDetails(Worksheet sheet, int previousBlockRow, List<CMoDeviceScanDetailReportDto> scanData);
        CellFormat GetCurrentValueFormat(CMoScanAlignment alignment);
        CellFormat GetTitleFormat(CMoScanAlignment alignment);
        CellFormat GetGeneralFormat(CMoScanAlignment alignment);
        string GetAlignmentName(CMoScanAlignment alignment);
    }
}
