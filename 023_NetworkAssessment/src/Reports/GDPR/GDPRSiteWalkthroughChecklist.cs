/*
 * Returns the GDPR site walkthrough checklist as bytes produced by the shared GDPR survey results
 * generator.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.GDPR
{
	public class GDPRSiteWalkthroughChecklist
	{

        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data)
        {
            // This changes the caller's survey object, and the flag stays set after the method
            // returns.
            data.ShowSectionNumbers = true;
            return SurveyResults.GenerateSurveyResultsGDPRDocumentBytes(theme, reportStyle, data, true);
        }
    }
}
