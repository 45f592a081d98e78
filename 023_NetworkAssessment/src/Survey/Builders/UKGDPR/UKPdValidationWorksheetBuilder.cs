/*
 * Produces the UK GDPR personal data validation worksheet from the assessment data by building the
 * GDPR version and setting its module to UKGDPR.
 */
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.UKGDPR
{
    public static class UKPdValidationWorksheetBuilder
    {
        public static Model.Survey Generate(AssessmentData ad)
        {
            Model.Survey s = GDPR.PdValidationWorksheetBuilder.Generate(ad);
            // Only the module changes; all content comes from the GDPR builder.
            s.Module = Model.Survey.InFormModule.UKGDPR;
            return s;
        }
    }
}
