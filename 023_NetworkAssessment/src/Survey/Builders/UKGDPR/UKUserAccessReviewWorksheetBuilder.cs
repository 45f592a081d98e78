/*
 * Produces the UK GDPR user access review worksheet through three overloads. Each one forwards its
 * arguments to the matching overload of the GDPR user access review builder and then sets the
 * returned survey's module to UKGDPR, changing nothing else.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.style;
using NetworkAssessment;
using System.Security.Cryptography;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.UKGDPR
{
    public static class UKUserAccessReviewWorksheetBuilder
    {
        /// <summary>
        /// This overload passes only the directory flag, so the GDPR builder applies whatever
        /// styling its own two-argument version uses.
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad, bool isActiveDirectory)
        {
            Model.Survey s = GDPR.UserAccessReviewWorksheetBuilder.Generate(ad, isActiveDirectory);
            s.Module = Model.Survey.InFormModule.UKGDPR;
            return s;
        }

        /// <summary>
        /// This overload passes both the directory flag and a report style through to the GDPR
        /// builder.
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad, bool isActiveDirectory, IReportStyle reportStyle)
        {
            Model.Survey s = GDPR.UserAccessReviewWorksheetBuilder.Generate(ad, isActiveDirectory, reportStyle);
            s.Module = Model.Survey.InFormModule.UKGDPR;
            return s;
        }

        /// <summary>
        /// This overload passes no directory flag; the GDPR builder's style-only overload decides
        /// how users are gathered.
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad, IReportStyle reportStyle)
        {
            Model.Survey s = GDPR.UserAccessReviewWorksheetBuilder.Generate(ad, reportStyle);
            s.Module = Model.Survey.InFormModule.UKGDPR;
            return s;
        }
    }
}
