using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.Survey.Builders.NIST;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Reports;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.style;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.32: a worksheet built by its builder and answered is written as a survey response .docx holding the answers.
    // J023.8: the answers in such a .docx (its content controls) are imported into a fresh copy of the worksheet.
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

        [Fact]
        public void AnswersAreImportedFromTheWorksheetDocx()
        {
            Survey.Model.Survey answered = Survey.Builders.CM2.SystemInformationWorksheetBuilder.Generate();
            List<Topic> topics = answered.Categories.SelectMany(c => c.Topics).ToList();
            topics.Single(t => t.Id == "SI001").Response = "Payroll";
            topics.Single(t => t.Id == "SI004").Response = "Acme IT";
            Topic diagram = topics.Single(t => t.Id == "SI008");
            diagram.SelectedChoice = diagram.Choices[0];
            diagram.Response = diagram.Choices[0].Label;
            byte[] bytes = SurveyResponseDocx.GenerateSurveyTemplateDocumentBytes(new DefaultIndependentSoftStyle(), answered, true);

            Survey.Model.Survey imported = SurveyHelper.PopulateSurveyAnswersFromDocx(Survey.Builders.CM2.SystemInformationWorksheetBuilder.Generate(), new MemoryStream(bytes));
            Dictionary<string, string> responses = imported.Categories.SelectMany(c => c.Topics).ToDictionary(t => t.Id, t => t.Response);
            Assert.Equal("Payroll", responses["SI001"]);
            Assert.Equal("Acme IT", responses["SI004"]);
            Assert.Equal("Yes", responses["SI008"]);
            Assert.True(string.IsNullOrEmpty(responses["SI002"]));
        }
    }
}
