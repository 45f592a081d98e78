/*
 * Implements the parser service interface by handing the SDF byte arrays and assessment data
 * straight to the static SecurityAssessmentParser and returning its result.
 */
using NetworkAssessment.NdSecurityAssessment.Interfaces;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;

namespace NetworkAssessment.NdSecurityAssessment
{
    public class SecurityAssessmentParserService : ISecurityAssessmentParserService
    {
        public SecurityAssessment ParseSdfContents(List<byte[]> sdfContents, AssessmentData ad)
        {
            return SecurityAssessmentParser.ParseSdfContents(sdfContents, ad);
        }
    }
}
