/*
 * Defines the detail section for credentials found in a Dark Web scan. It supplies the shared
 * detail layout with a localized title, a bookmark id, the explanatory sidebar text and a resource
 * infographic for the content cell.
 */
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.GenericReportObjects;
using NetworkAssessment.Util;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    internal class LeakedCredentialsSection : LargeIssueDetailSection
    {
        /// <summary>
        /// Info must be set here because the base layout reads Info.SectionName and Info.BookmarkId
        /// when AddSection runs.
        /// </summary>
        public LeakedCredentialsSection(CyberattackRiskAssessment.ReportParameters reportParameters, TELBEVANIssueDetail issue) : base(reportParameters, issue)
        {
            Info = new SectionInfo()
            {
                SectionName = IL8NHelper._getstring(category, "S10", @"Leaked Credentials"),
                BookmarkId = SurveyResults.GetBookmarkId("LeakedCredentials")
            };
            // A localized string under key S69, with the English text as the fallback.
            SectionText = IL8NHelper._getstring(category, "S69", @"Compromised or ""leaked"" account credentials are user account details that have been found during a Dark Web scan. Attackers can acquire and use these credentials to access user accounts and perform malicious activities such as stealing data, modifying system settings, or launching further attacks. To mitigate this threat, passwords should be changed using strong, unique passwords, multi-factor authentication should be enabled, and suspicious account activity should be regularly monitored.");
        }

        protected override void SetContentCell(Cell contentCell)
        {
            // The infographic is scaled to the shared fill width by the base helper.
            AddFillImageToCell(contentCell, Properties.Resources.leakedCredentials_infographic);
        }
    }
}
