namespace NetworkAssessment.Reports.ITCompleteReports
{
    /// <summary>Requirement counts of one rapid baseline assessment of a standard, as read from the JSON summary.</summary>
    public class RapidBaselineAssessmentSummaryData
    {
        public string Name { get; set; }
        public string Variant { get; set; }
        public int RequirementCount { get; set; }
        public int Covered { get; set; }
        public int PartiallyCovered { get; set; }
        public int NotCovered { get; set; }
        public int Unsure { get; set; }
        public int NotAssessed { get; set; }
    }
}
