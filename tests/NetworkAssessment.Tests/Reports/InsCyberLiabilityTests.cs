using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.23: the response verification for an "Other" insurer is written from the scans and the cyber liability
    // worksheet built for that pick: the answered password management question is checked against the scan.
    public class InsCyberLiabilityTests
    {
        [Fact]
        public void ResponseVerificationIsWritten()
        {
            string db = TestDb.Create("cl.s3db", CompScanDb.Sql);
            SecurityAssessment sa = CompScanDb.Security(db);
            Survey.Model.Survey picker = InsuranceSelectionWorksheetBuilder.Generate();
            picker.Categories[0].Topics[0].Table.Rows.Last().Cells[0].Value = "TRUE"; // the "Other" row
            byte[] bytes;
            using (var data = sa.ad)
            {
                Survey.Model.Survey worksheet = CyberLiabilityWorksheetBuilder.Generate(picker, data, new string[0]);
                worksheet.Categories.SelectMany(c => c.Topics).Single(t => t.Id == "CLQ-047").Response = "Yes";
                ReportLogger.ClearLogs();
                bytes = new ResponseVerificationOther().GenerateSurveyResultsCLDocumentBytes(DefaultTheme.Create(), data.reportStyle,
                    new List<Survey.Model.Survey> { picker, worksheet }, data, sa, OpenVasDirector.Construct(new List<OpenVas7Scan>()));
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("Password Management Process", text);
            Assert.Contains("Enforced through Group Policy.", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
