/*
 * A plain property bag that carries saved service names, a report parameter collection and a flag
 * for global overrides.
 */
using NetworkAssessment.Util;

namespace NetworkAssessment.Export
{
    public class ExportIssueData
    {
        public string[] SavedServices { get; set; }
        public Issue.ReportParameterCollection ReportParameterCollection { get; set; }
        public bool UseGlobalOverrides { get; set; }
    }
}
