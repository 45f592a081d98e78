using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces
{
    public interface IEmployeeTrainingDetailsExcel
    {
        void Generate(JArray serializedEmployees, System.IO.Stream outputStream);
    }
}
