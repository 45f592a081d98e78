using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Models;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces
{
    public interface IEmployeeTrainingStatusReportExcel
    {
        void GenerateAssessmentDocument(List<EmployeeTrainingStatusReportData> data, Stream outStream, string dateFormat, string timeZoneFormat);
        OfficeDocument GenerateAssessmentDocument(List<EmployeeTrainingStatusReportData> data, string dateFormat, string timeZoneFormat);
    }
}
