using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Models;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces
{
    public interface IVendorAssessmentStatusSummaryExcel
    {
        byte[] Generate(List<VendorAssessmentData> data, string dateFormat, string timeZoneFormat);
        void GenerateAssessmentDocument(List<VendorAssessmentData> data, Stream outStream, string dateFormat, string timeZoneFormat);
        void Init();
        CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName);
        CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic, int fontSize = 11, bool useBorder = true, bool wrapText = true);
        Worksheet CreateWorksheet(string title);
        void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width);
        void SetColumnWidth(ref Worksheet sheet, int column, int width);
    }
}
