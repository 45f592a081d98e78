/*
 * Describes one piece of evidence for a control answer: its product, name, description and text
 * evidence type id.
 */
namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class Evidence
    {
        public string ProductName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string EvidenceTypeId { get; set; }
    }
}
