/*
 * Pairs a standard id with a count, used for both exceptions and exclusions.
 */
namespace ComplianceMonitor.Core.Dtos
{
    public class StandardsExceptionExclusionCount
    {
        public int StandardId { get; set; }

        public int ExceptedExcludedCount { get; set; }
    }
}
