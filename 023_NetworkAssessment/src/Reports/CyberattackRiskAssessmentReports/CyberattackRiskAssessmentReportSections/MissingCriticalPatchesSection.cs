/*
 * Defines the detail section for missing critical patches. It gives the shared detail layout a
 * localized title, a bookmark id, the sidebar explanation and a resource infographic for the
 * content cell.
 */
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.GenericReportObjects;
using NetworkAssessment.Util;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    internal class MissingCriticalPatchesSection : LargeIssueDetailSection
    {
        /// <summary>
        /// Info and SectionText are set after the base constructor runs, and are read later when
        /// AddSection builds the layout.
        /// </summary>
        public MissingCriticalPatchesSection(CyberattackRiskAssessment.ReportParameters reportParameters, TELBEVANIssueDetail issue) : base(reportParameters, issue)
        {
            Info = new SectionInfo()
            {
                SectionName = IL8NHelper._getstring(category, "S11", @"Missing Critical Patches"),
                BookmarkId = SurveyResults.GetBookmarkId("MissingCriticalPatches")
            };
            // A localized string under key S50, with the English text as the fallback.
            SectionText = IL8NHelper._getstring(category, "S50", @"Missing critical patches are a threat to organizations because unpatched software and operating systems can have known security vulnerabilities that can be exploited to gain access to sensitive information, disrupt operations, and cause damage to systems and data. By not keeping systems patched, organizations leave themselves open to these types of threats and increase their overall risk of a successful cyber-attack.");
        }

        protected override void SetContentCell(Cell contentCell)
        {
            // The base helper sizes the image to the page width minus 3.75 inches, keeping its
            // aspect ratio.
            AddFillImageToCell(contentCell, Properties.Resources.missingCriticalPatches_infographic);
        }
    }
}
