/*
 * Holds one device's entry in a site alignment snapshot: its identity, its OS, the benchmark
 * applied and counts per standard. The three lists start empty rather than null, and each list
 * entry is keyed by a StandardId.
 */
using System.Collections.Generic;

namespace ComplianceMonitor.Core.Dtos
{
    public class CMoDeviceStatusSnapshot
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string IpAddresses { get; set; }

        public string OS { get; set; }

        public string BenchmarkId { get; set; }

        public string BenchmarkName { get; set; }
        
        public int BenchmarkLevel { get; set; }

        public List<StandardAlignmentSnapshot> StandardsAlignment { get; set; } = new List<StandardAlignmentSnapshot>();

        public List<StandardsExceptionExclusionCount> ExceptionsCountPerStandard { get; set; } = new List<StandardsExceptionExclusionCount>();

        public List<StandardsExceptionExclusionCount> ExclusionsCountPerStandard { get; set; } = new List<StandardsExceptionExclusionCount>();
    }
}
