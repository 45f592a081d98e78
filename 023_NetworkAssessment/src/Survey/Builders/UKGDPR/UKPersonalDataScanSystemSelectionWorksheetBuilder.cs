/*
 * Produces the UK GDPR personal data scan system selection worksheet by passing the assessment
 * data and asset inventory worksheet to the GDPR builder and setting its module to UKGDPR.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System.Security.Cryptography;

namespace NetworkAssessment.Survey.Builders.UKGDPR
{
    public static class UKPersonalDataScanSystemSelectionWorksheetBuilder
    {
        public static Model.Survey Generate(AssessmentData ad, Model.Survey assetInventoryWorksheet)
        {
            Model.Survey s = GDPR.PersonalDataScanSystemSelectionWorksheetBuilder.Generate(ad, assetInventoryWorksheet);
            s.Module = Model.Survey.InFormModule.UKGDPR;
            return s;
        }
    }
}
