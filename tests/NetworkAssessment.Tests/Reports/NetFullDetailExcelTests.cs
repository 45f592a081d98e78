using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.31: the full-detail Excel report is written from a SQLite scan database as a workbook whose per-domain
    // computer sheet lists the scanned computer.
    public class NetFullDetailExcelTests
    {
        private const string Sql =
            "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
            "INSERT INTO collectionDetails VALUES ('culture','en-US'),('guid','g-1'),('protocol','12')," +
            "('runDateFormatted','2024-03-02 10:30:00');" +
            "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
            "INSERT INTO domains VALUES (1,'corp.local','42.00:00:00','CORP','False');" +
            "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER, os TEXT, lastLogon TEXT);" +
            "INSERT INTO computers VALUES (1,'PC1',1,'Windows 10 Pro','2024-03-01 08:00:00');" +
            "CREATE TABLE disks (computerId INTEGER, drive TEXT, totalGB REAL, availGB REAL);" +
            "INSERT INTO disks VALUES (1,'C:',100,20);" +
            "CREATE TABLE users (id INTEGER, name TEXT, domainId INTEGER, access TEXT);" +
            "INSERT INTO users VALUES (1,'ann',1,'enabled');";

        [Fact]
        public void FullDetailWorkbookIsWritten()
        {
            string db = TestDb.Create("full.s3db", Sql);
            var output = new MemoryStream();
            using (var data = new AssessmentData(db))
                FullDetailExcelReport.GenerateAssessmentDocument(data, OpenVasDirector.Construct(new List<OpenVas7Scan>()),
                    output, data.reportStyle, new string[0], FullDetailExcelReport.NAMReportInt);

            Assert.True(output.Length > 0, ReportLogger.GetLogs());
            output.Position = 0;
            using (var doc = SpreadsheetDocument.Open(output, false))
            {
                WorkbookPart book = doc.WorkbookPart;
                Sheet sheet = book.Workbook.Sheets.Elements<Sheet>().Single(s => s.Name == "Computers-corp");
                List<string> strings = book.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>()
                    .Select(i => i.InnerText).ToList();
                var texts = ((WorksheetPart)book.GetPartById(sheet.Id)).Worksheet.Descendants<Cell>()
                    .Select(c => c.DataType?.Value == CellValues.SharedString ? strings[int.Parse(c.InnerText)] : c.InnerText);
                Assert.Contains("PC1", texts);
                Assert.NotEmpty(book.WorksheetParts.SelectMany(w => w.DrawingsPart?.ChartParts ?? Enumerable.Empty<ChartPart>()));
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
