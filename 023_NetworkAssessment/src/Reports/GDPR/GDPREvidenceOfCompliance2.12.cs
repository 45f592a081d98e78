/*
 * Holds a shared red Word run with localized text for the GDPR evidence-of-compliance report.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Loio;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {




        /// <summary>
        /// Static initializer runs once per type, so the localized text is looked up once, not each
        /// time the run is used.
        /// </summary>
        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("GDPR Evidence Of Compliance", "S190", "RED"), false, false, false, "red");
    }
}
