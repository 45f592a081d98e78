/*
 * Provides two comparers that order login history rows in ascending order of an overall count.
 * Ties are broken by Username.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Security.Reports
{
    internal class HistoryReportRowComparerByFailureCount : IComparer<HistoryReportRow>
    {
        public int Compare(HistoryReportRow x, HistoryReportRow y)
        {
            try
            {
                // Larger overall failure count sorts later. Equal counts fall back to
                // string.Compare on Username, which follows the current thread culture.
                if (x.OverallFailedLogins > y.OverallFailedLogins)
                    return 1;
                else if (x.OverallFailedLogins < y.OverallFailedLogins)
                    return -1;
                else return string.Compare(x.Username, y.Username);
            }
            catch { }
            // Reached only when the comparison throws, for example on a null row; the pair is then
            // treated as equal.
            return 0;
        }
    }

    internal class HistoryReportRowComparerBySuccessCount : IComparer<HistoryReportRow>
    {
        public int Compare(HistoryReportRow x, HistoryReportRow y)
        {
            try
            {
                // Same ordering as the failure comparer, but keyed on OverallSuccessfulLogins.
                if (x.OverallSuccessfulLogins > y.OverallSuccessfulLogins)
                    return 1;
                else if (x.OverallSuccessfulLogins < y.OverallSuccessfulLogins)
                    return -1;
                else return string.Compare(x.Username, y.Username);
            }
            catch { }
            return 0;
        }
    }
}
