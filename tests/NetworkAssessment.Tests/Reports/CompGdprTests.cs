using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.UKGDPR;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Builders.UKGDPR;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.17: the GDPR risk treatment plan and evidence of compliance are written from the scan and the GDPR worksheets
    // their builders make (the compensating-control worksheet among them), naming the scan's computer and user.
    // The UK GDPR risk treatment plan is written from the scans and the UK GDPR questionnaires: the unanswered
    // ISO 27001 questions raise the security of processing finding, the answered data protection officer raises none.
    public class CompGdprTests
    {
        [Fact]
        public void GdprRiskTreatmentAndEvidenceAreWritten()
        {
            string db = TestDb.Create("gdpr.s3db", CompScanDb.Sql);
            SecurityAssessment sa = CompScanDb.Security(db);
            var none = new List<OpenVas7Scan>();
            byte[] risk, evidence;
            using (var data = sa.ad)
            {
                Survey.Model.Survey questionnaire = ComplianceWorksheetBuilder.Generate(), iso = Iso27001ComplianceQuestionnaireBuilder.Generate(),
                    walkthrough = SiteWalkthroughChecklistBuilder.Generate(), access = UserAccessReviewWorksheetBuilder.Generate(data, true),
                    assets = AssetInventoryWorksheetBuilder.Generate(data);
                var surveys = new List<Survey.Model.Survey> { questionnaire, iso, walkthrough, access, assets,
                    CompensatingWorksheetBuilder.Generate(questionnaire, iso, walkthrough, access, none, none, data, true, new string[0]),
                    ExternalPortUseWorksheetBuilder.Generate(none), PersonalDataScanSystemSelectionWorksheetBuilder.Generate(data, assets) };
                ReportLogger.ClearLogs();
                risk = Reports.GDPR.RiskTreatment2.GenerateAssessmentDocumentBytes(DefaultTheme.Create(), data.reportStyle, data, sa, none, none, surveys, new string[0]);
                evidence = Reports.GDPR.GDPREvidenceOfCompliance2.GenerateDocumentBytes(DefaultTheme.Create(), data.reportStyle, null, surveys, data, sa, none, none, new string[0]);
            }
            Assert.True(risk.Length > 0 && evidence.Length > 0, ReportLogger.GetLogs());
            string riskText = MspDocText.Docx(new MemoryStream(risk)), evidenceText = MspDocText.Docx(new MemoryStream(evidence));
            Assert.Contains("ISO 27001-2013 (9.2.5) - Inventory of assets", riskText);
            Assert.Contains("ann : ", riskText);
            Assert.Matches(@"13.2 - INACTIVE USERS\|.*\|ann\|", evidenceText);
            Assert.Contains("|PC1|", evidenceText);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }

        [Fact]
        public void UkGdprRiskTreatmentIsWritten()
        {
            string db = TestDb.Create("ukgdpr.s3db", CompScanDb.Sql);
            SecurityAssessment sa = CompScanDb.Security(db);
            Survey.Model.Survey questionnaire = UKComplianceWorksheetBuilder.Generate();
            foreach (var topic in questionnaire.Categories.SelectMany(c => c.Topics))
                topic.Response = topic.Id.StartsWith("UK_GDPR_DATAOFF") ? "Jo Bloggs" : topic.Id.StartsWith("UK_GDPR_PPL_") ? "Yes" : topic.Response;
            byte[] bytes;
            using (var data = sa.ad)
            {
                ReportLogger.ClearLogs();
                bytes = RiskTreatment2.GenerateAssessmentDocumentBytes(DefaultTheme.Create(), data.reportStyle, data, sa,
                    new List<OpenVas7Scan>(), new List<OpenVas7Scan>(), new List<Survey.Model.Survey> { questionnaire, UKIso27001ComplianceQuestionnaireBuilder.Generate() }, new string[0]);
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            using (var doc = WordprocessingDocument.Open(new MemoryStream(bytes), false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("UK GDPR Article 32 - Security of processing", text);
                Assert.Contains("Lack of information security awareness training", text);
                Assert.DoesNotContain("Data protection officer not designated", text);
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
