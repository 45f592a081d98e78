using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports.ComplianceManagerGRC.Models;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces
{
    public interface IEmployeePolicyAcceptanceSummaryExcel
    {
        void GenerateAssessmentDocument(List<EmployeePolicyAcceptanceReportData> data, Stream outStream, string dateFormat, string timeZoneFormat);
        Workbook GenerateAssessmentDocument(List<EmployeePolicyAcceptanceReportData> data, string dateFormat, string timeZoneFormat);
    }
}
