/*
 * Turns a JSON array of employee policy records into a single-sheet Excel file, returned as bytes,
 * with no styling or localization. Generate deserializes the array into EmployeePolicyDetail
 * objects, writes a header row and one row per employee, and saves the workbook into a memory
 * stream whose contents it returns.
 */
using Independentsoft.Office.Spreadsheet;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class EmployeePolicyDetailsExcel
    {
        public static byte[] Generate(JArray serializedEmployees)
        {
            var outStream = new MemoryStream();
            GenerateDetailsDocument(serializedEmployees, outStream);
            return outStream.ToArray();
        }

        private static void GenerateDetailsDocument(JArray serializedEmployees, MemoryStream outStream)
        {
            var book = new Workbook();
            // Newtonsoft binds JSON keys to EmployeePolicyDetail properties by name, and absent
            // keys leave the property defaults.
            var details = serializedEmployees.ToObject<List<EmployeePolicyDetail>>();
            Worksheet sheet = new Worksheet("Employee Policy Acceptance");
            // c is incremented before each write, so starting at 0 puts the first cell in column
            // 1. It is reset to 0 for each employee row, and those rows start at row 2.
            int r = 1, c = 0;

            sheet[++c, r] = new Cell("Name");
            sheet[++c, r] = new Cell("Email");
            sheet[++c, r] = new Cell("Status");
            sheet[++c, r] = new Cell("Effective Date");
            sheet[++c, r] = new Cell("Accepted/Rejected Date");

            foreach (var detail in details)
            {
                r++;
                c = 0;
                sheet[++c, r] = new Cell(detail.FirstName + " " + detail.LastName);
                sheet[++c, r] = new Cell(detail.Email);
                sheet[++c, r] = new Cell(GetStatus(detail));
                // EffectiveDate is passed as a DateTime, while AcceptedDate becomes text from
                // ToString in the current culture.
                sheet[++c, r] = new Cell(detail.EffectiveDate);
                sheet[++c, r] = new Cell(detail.AcceptedDate?.ToString());
            }

            XlsxFormatHelper.SetColumnWidths(ref sheet,
                new int[] { 1, 2, 3, 4, 5 },
                new int[] { 30, 30, 30, 30, 30});

            book.Sheets.Add(sheet);
            book.Save(outStream);
        }

        /// <summary>
        /// Maps known statuses to display text; any other value is written unchanged.
        /// </summary>
        private static string GetStatus(EmployeePolicyDetail detail)
        {
            switch (detail.Status)
            {
                case "accepted":
                    return "Accepted";
                case "rejected":
                    return "Rejected";
                case "expired":
                    return "Expired";
                case "assigned":
                    return "Needs Attention";
                default:
                    return detail.Status;
            }
        }
    }

    /// <summary>
    /// Deserialization target for each element of the JSON array.
    /// </summary>
    class EmployeePolicyDetail
    {
        public long EmployeeId { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long PolicyId { get; set; }
        public string PolicyName { get; set; }
        public string Status { get; set; }
        public DateTime? AcceptedDate { get; set; }
        public DateTime EffectiveDate { get; set; }
        public int ExpirationDays { get; set; }
        public int RecertificationQuantity { get; set; }
        public string RecertificationUnit { get; set; }
    }
}
