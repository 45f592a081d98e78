/*
 * Data holders for a benchmark detail report: benchmark info carries its rules, each rule carries
 * the standards it maps to, and each standard carries its requirements. They hold values only; the
 * one piece of logic is the default for RequirementList.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceMonitor.Dtos
{
    public class CMoBenchmarkDetailInfoReportDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public int AssignedDevicesCount { get; set; }
        public IEnumerable<CMoBenchmarkDetailRuleReportDto> BenchmarkRules { get; set; }
    }

    public class CMoBenchmarkDetailRuleReportDto
    {
        public string RuleId { get; set; }
        public string Source { get; set; }
        public string Title { get; set; }
        public string BenchmarkValue { get; set; }
        public int Level { get; set; }
        public bool Excluded { get; set; }
        public string ExclusionNote { get; set; }
        public List<CMoBenchmarkStandardReportDto> StandardsList { get; set; }
    }

    public class CMoBenchmarkStandardReportDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Requirement { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add to it without a null check unless it is set
        /// to null.
        /// </summary>
        public List<string> RequirementList { get; set; } = new List<string>();
    }
}
