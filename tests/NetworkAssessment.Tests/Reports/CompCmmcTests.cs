using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.CMMC;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.CMMC;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.19: the CMMC assessor checklist is written at the level the access control worksheet sets, and a level 2
    // practice answered "No" there shows as out of compliance while one answered "Yes" shows in compliance. A level 2
    // issue that mirrors a network issue (an unsupported operating system) becomes a category of the compensating
    // control worksheet, though the network issue carries no CMMC reference.
    public class CompCmmcTests
    {
        [Fact]
        public void AssessorChecklistFollowsTheWorksheet()
        {
            Survey.Model.Survey worksheet = AccessControlWorksheetBuilder.Generate("2");
            foreach (var topic in worksheet.Categories.SelectMany(c => c.Topics))
                topic.Response = topic.Id == "AC005" ? "No" : "Yes";
            string db = TestDb.Create("cmmc.s3db", CompScanDb.Sql);
            byte[] bytes;
            SecurityAssessment sa = CompScanDb.Security(db);
            using (var data = sa.ad)
            {
                ReportLogger.ClearLogs();
                bytes = new CMMCAssessorChecklist().GenerateAssessmentDocumentBytes(DefaultTheme.Create(), data.reportStyle, data, sa,
                    new List<WifiScan>(), new List<Survey.Model.Survey> { worksheet }, null,
                    OpenVasDirector.Construct(new List<OpenVas7Scan>()), new string[0]);
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            List<List<string>> rows = CompXlsx.Rows(bytes);
            Assert.Equal("CMMC Assessor Checklist (Level 2)", rows[0][0]);
            Assert.Contains("No", rows.Single(r => r.Any(c => c.StartsWith("AC.2.007:"))));
            Assert.Contains("Yes", rows.Single(r => r.Any(c => c.StartsWith("AC.2.005:"))));
            Directory.Delete(Path.GetDirectoryName(db), true);
        }

        [Fact]
        public void CompensatingWorksheetTakesTheMirroredNetworkIssue()
        {
            string db = TestDb.Create("cmmc.s3db", CompScanDb.Sql.Replace("INSERT INTO computers VALUES (1,'PC1',1);",
                "ALTER TABLE computers ADD COLUMN os TEXT; ALTER TABLE computers ADD COLUMN lastLogonTimestamp TEXT;" +
                "INSERT INTO computers VALUES (1,'PC1',1,'Windows XP Professional','2024-03-01 08:00:00');"));
            SecurityAssessment sa = CompScanDb.Security(db);
            Survey.Model.Survey worksheet;
            using (var data = sa.ad)
                worksheet = new CompensatingControlWorksheetBuilder().Generate(data, sa, new List<WifiScan>(),
                    new List<Survey.Model.Survey> { AccessControlWorksheetBuilder.Generate("2") }, OpenVasDirector.Construct(new List<OpenVas7Scan>()), new string[0]);
            Assert.Equal("Unsupported Operating Systems", worksheet.Categories.Single(c => c.Id == "CMMCLevel2IssueTypeUnsupportedOs").Name);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }

    // The cell texts of the first sheet of a workbook, row by row.
    internal static class CompXlsx
    {
        public static List<List<string>> Rows(byte[] bytes)
        {
            using (var doc = SpreadsheetDocument.Open(new MemoryStream(bytes), false))
            {
                var strings = doc.WorkbookPart.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(i => i.InnerText).ToList();
                var sheet = doc.WorkbookPart.Workbook.Descendants<Sheet>().First();
                var part = (WorksheetPart)doc.WorkbookPart.GetPartById(sheet.Id);
                return part.Worksheet.Descendants<Row>().Select(r => r.Elements<Cell>().Select(c =>
                    c.DataType?.Value == CellValues.SharedString ? strings[int.Parse(c.InnerText)] : c.InnerText).ToList()).ToList();
            }
        }
    }
}
