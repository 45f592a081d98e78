/*
 * Defines the detail section for unsupported operating systems. It supplies the shared detail
 * layout with a localized title, a bookmark id, the sidebar explanation and an infographic image
 * from the resources for the content cell.
 */
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.GenericReportObjects;
using NetworkAssessment.Util;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    internal class UnsupportedOsSection : LargeIssueDetailSection
    {
        /// <summary>
        /// The base constructor derives severity from the issue score before Info and SectionText
        /// are set here.
        /// </summary>
        public UnsupportedOsSection(CyberattackRiskAssessment.ReportParameters reportParameters, TELBEVANIssueDetail issue) : base(reportParameters, issue)
        {
            Info = new SectionInfo()
            {
                SectionName = IL8NHelper._getstring(category, "S8", @"Unsupported Operating Systems"),
                BookmarkId = SurveyResults.GetBookmarkId("UnsupportedOs")
            };
            // A localized string under key S47, with the English text as the fallback.
            SectionText = IL8NHelper._getstring(category, "S47", @"Unsupported operating systems may have known security vulnerabilities that have not been patched and will not receive security updates from the manufacturer, making them more susceptible to attacks. Overall, this can lead to decreased security, increased risk of compliance violations, technical limitations, and a lack of support, which can negatively impact the overall operation and reputation of the organization.");
        }

        protected override void SetContentCell(Cell contentCell)
        {
            // The resource infographic is scaled by the base helper to the shared fill width.
            AddFillImageToCell(contentCell, Properties.Resources.unsupportedOpperatingSystems_infographic);
        }
    }
}
