/*
 * Links a numeric control id to a technical issue code id, one pair per instance.
 */
namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class ControlTechnicalIssueMapping
    {
        public long ControlId { get; set; }
        public string IssueCodeId { get; set; }
    }
}
