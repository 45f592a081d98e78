/*
 * Turns a JSON array of employee training records into a workbook with one sheet and returns
 * nothing but the saved bytes in the caller's stream. Generate builds the workbook through
 * GenerateDetailsDocument and then saves it. The records are converted to EmployeeTrainingDetail
 * objects, and each one becomes a row below a single header row. Blank statuses are written as
 * "needs attention" and missing view dates as "N/A".
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class EmployeeTrainingDetailsExcel : IEmployeeTrainingDetailsExcel
    {
        public void Generate(JArray serializedEmployees, System.IO.Stream outputStream)
        {
            Workbook workbook = GenerateDetailsDocument(serializedEmployees);
            workbook.Save(outputStream);
        }

        internal Workbook GenerateDetailsDocument(JArray serializedEmployees)
        {
            Workbook workbook = new Workbook();
            // ToObject fills each EmployeeTrainingDetail from the JSON properties whose names
            // match; only the name parts, Email, Status and AnswerDate are read below.
            var employees = serializedEmployees.ToObject<List<EmployeeTrainingDetail>>();

            Worksheet worksheet = new Worksheet("Employee Training");

            // Row 1 holds the headers, and column starts at 0 because every write pre-increments
            // it, so the first cell lands in column 1 and the fourth in column 4.
            int row = 1;
            int column = 0;

            worksheet[++column, row] = new Cell("Name");
            worksheet[++column, row] = new Cell("Email");
            worksheet[++column, row] = new Cell("Status");
            worksheet[++column, row] = new Cell("View Date");

            foreach (var employee in employees)
            {
                row++;
                // Resetting column puts each employee's four values back in columns 1 to 4 of the
                // new row, so the first employee lands in row 2, the second in row 3, and so on.
                column = 0;
                worksheet[++column, row] = new Cell($"{employee.FirstName} {employee.LastName}");
                worksheet[++column, row] = new Cell(employee.Email);
                // Null, empty and whitespace-only statuses all become "needs attention";
                // AnswerDate is a string here, so only null becomes "N/A" and an empty string is
                // written as it is.
                worksheet[++column, row] = new Cell(string.IsNullOrWhiteSpace(employee.Status) ? "needs attention" : employee.Status);
                worksheet[++column, row] = new Cell(employee.AnswerDate ?? "N/A");
            }

            // The two arrays pair up by index, which gives each of columns 1 to 4 a width of 30.
            XlsxFormatHelper.SetColumnWidths(ref worksheet, new int[] { 1, 2, 3, 4 }, new int[] { 30, 30, 30, 30 });

            workbook.Sheets.Add(worksheet);

            return workbook;
        }
    }

    /// <summary>
    /// Target type for the JSON conversion: a property is filled only when a JSON key matches its
    /// name, and left at its default otherwise.
    /// </summary>
    class EmployeeTrainingDetail
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long EmployeeId { get; set; }
        public string Training { get; set; }
        public string TrainingName { get; set; }
        public long TrainingId { get; set; }
        public string Status { get; set; }
        public string AnswerDate { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int RecertificationQuantity { get; set; }
        public string RecertificationUnit { get; set; }
        public List<string> GroupNames { get; set; }
    }
}
