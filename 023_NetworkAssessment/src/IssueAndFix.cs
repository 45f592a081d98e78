namespace NetworkAssessment
{
    /// <summary>One finding of an external vulnerability scan on a host port: "vulnerability" (a hole), "warning" or "note".</summary>
    public class IssueAndFix
    {
        public string Type { get; set; } = "";
        public string Port { get; set; } = "";
        public string Issue { get; set; } = "";
    }
}
