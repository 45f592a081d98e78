/*
 * Defines the detail page for the finding that a benign anti-malware test file was not blocked.
 * The constructor sets the page title, bookmark id and explanatory text, and hands the issue to
 * LargeIssueDetailSection. SetContentCell fills the content cell with a fixed infographic image
 * through the base class's AddFillImageToCell.
 */
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    class LackMaliciousFileProtectionSection : LargeIssueDetailSection
    {
        public LackMaliciousFileProtectionSection(CyberattackRiskAssessment.ReportParameters reportParameters, TELBEVANIssueDetail issue) : base(reportParameters, issue)
        {
            Info = new Util.GenericReportObjects.SectionInfo()
            {
                SectionName = IL8NHelper._getstring(category, "S9", "Lacking Malicious File Protection"),
                BookmarkId = SurveyResults.GetBookmarkId("LackMaliciousFileProtection")
            };
            // Only the title, the bookmark and this text are specific to this finding; the issue
            // argument is handed on unchanged to the base constructor.
            SectionText = IL8NHelper._getstring(category, "S48", "We tested system security by downloading a benign, anti-malware test file that should have been blocked by your firewall and/or endpoint protection. This is a security threat because in the event someone clicked on a malicious link, malware or ransomware could be downloaded onto those systems, causing a data breach and compromising system security.");
        }

        protected override void SetContentCell(Cell contentCell)
        {
            // Only the image is added to the content cell; no text goes into it here.
            AddFillImageToCell(contentCell, Resources.lackingMaliciousFileProtection_infographic);
        }
    }
}
