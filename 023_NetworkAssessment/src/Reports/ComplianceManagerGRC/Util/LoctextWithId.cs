/*
 * Pairs a numeric id with a string-to-string map of localized text, holding one entry per key.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class LoctextWithId
    {
        public long Id { get; set; }
        public Dictionary<string, string> LocalizedText { get; set; }
    }
}
