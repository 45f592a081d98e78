/*
 * Records aligned versus total rule counts for one standard.
 */
namespace ComplianceMonitor.Core.Dtos
{
    public class StandardAlignmentSnapshot
    {
        public int StandardId { get; set; }

        public int AlignedRules { get; set; }

        public int TotalRules { get; set; }
    }
}
