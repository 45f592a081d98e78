using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.NdSecurityAssessment.Interfaces
{
    public interface ISecurityAssessmentParserService
    {
        SecurityAssessment ParseSdfContents(List<byte[]> sdfContents, AssessmentData ad);
    }
}
