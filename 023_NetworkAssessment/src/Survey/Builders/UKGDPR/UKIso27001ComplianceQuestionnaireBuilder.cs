/*
 * Produces the UK GDPR ISO 27001 compliance questionnaire by taking the GDPR questionnaire and
 * relabelling its module as UKGDPR.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.Survey.Builders.UKGDPR
{
    public static class UKIso27001ComplianceQuestionnaireBuilder
    {
        public static Model.Survey Generate()
        {
            Model.Survey s = GDPR.Iso27001ComplianceQuestionnaireBuilder.Generate();
            s.Module = Model.Survey.InFormModule.UKGDPR;
            return s;
        }
    }
}
