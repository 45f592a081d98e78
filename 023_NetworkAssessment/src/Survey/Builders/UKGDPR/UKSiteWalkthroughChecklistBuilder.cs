/*
 * Produces the UK GDPR site walkthrough checklist by building the GDPR checklist and relabelling
 * its module as UKGDPR, leaving its content as the GDPR builder made it.
 */
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Security.Cryptography;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.UKGDPR
{
    public static class UKSiteWalkthroughChecklistBuilder
    {
        public static Model.Survey Generate()
        {
            Model.Survey s = GDPR.SiteWalkthroughChecklistBuilder.Generate();
            s.Module = Model.Survey.InFormModule.UKGDPR;
            return s;
        }
    }
}
