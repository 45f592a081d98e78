/*
 * Builds the UK GDPR asset inventory worksheet by reusing the GDPR builder's output and retagging
 * its module.
 */
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Survey.Builders.UKGDPR
{
    public static class UKAssetInventoryWorksheetBuilder
    {
        public static Model.Survey Generate(AssessmentData ad)
        {
            Model.Survey survey = NetworkAssessment.Survey.Builders.GDPR.AssetInventoryWorksheetBuilder.Generate(ad);
            // Only the module tag differs; everything else comes from the GDPR build.
            survey.Module = Survey.Model.Survey.InFormModule.UKGDPR;
            return survey;
        }
    }
}
