/*
 * Produces the UK GDPR external port use worksheet by building the GDPR version from the same
 * external scans and relabelling its module as UKGDPR.
 */
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Survey.Model;
using System.Collections.Generic;

namespace NetworkAssessment.Survey.Builders.UKGDPR
{
    public static class UKExternalPortUseWorksheetBuilder
    {
        public static Model.Survey Generate(List<OpenVas7Scan> externalScans)
        {
            Model.Survey s = GDPR.ExternalPortUseWorksheetBuilder.Generate(externalScans);
            s.Module = Model.Survey.InFormModule.UKGDPR;
            return s;
        }
    }
}
