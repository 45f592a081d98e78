using System;

namespace NetworkAssessment.Reports.ComplianceMonitor.Dtos
{
    /// <summary>
    /// Alignment state of one monitored configuration item with its benchmark. None means not
    /// aligned; an item may be aligned and also carry an exception or an exclusion, which the
    /// reports check first.
    /// </summary>
    [Flags]
    public enum CMoScanAlignment
    {
        None = 0,
        Aligned = 1,
        Excluded = 2,
        Excepted = 4
    }
}
