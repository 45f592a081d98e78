using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.Survey.Builders.NIST;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Reports;
using NetworkAssessment.style;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.32: a worksheet built by its builder and answered is written as a survey response .docx holding the answers.
    public class CompWorksheetTests
    {
        [Fact]
        public void AnsweredWorksheetIsWrittenAsDocx()
        {
            Survey.Model.Survey survey = ExternalInformationSystemWorksheetBuilder.Generate();
            InformTable table = survey.Categories[0].Topics[0].Table;
            var row = new InformTableRow();
            foreach (string value in new[] { "Salesforce", "CRM", "Sales", "Ann Lee", "High" })
                row.Cells.Add(new InformTableCell { Value = value });
            table.Rows.Add(row);

            byte[] bytes = SurveyResponseDocx.GenerateSurveyTemplateDocumentBytes(new DefaultIndependentSoftStyle(), survey, true);

            Assert.True(bytes.Length > 0);
            using (var doc = WordprocessingDocument.Open(new MemoryStream(bytes), false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("External Information Systems", text);
                Assert.Contains("Salesforce", text);
                Assert.Contains("Ann Lee", text);
            }
        }
    }
}
