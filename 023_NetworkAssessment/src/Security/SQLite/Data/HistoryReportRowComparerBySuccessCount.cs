using System.Collections.Generic;
using Newtonsoft.Json;

namespace NetworkAssessment.Security.SQLite.Data
{
    /// <summary>
    /// Orders ascending by overall successful logins, then by username in forward order, unlike the
    /// failure comparer.
    /// </summary>
    public class HistoryReportRowComparerBySuccessCount : IComparer<HistoryReportRow>
    {
        public int Compare(HistoryReportRow x, HistoryReportRow y)
        {
            try
            {
                if (x.OverallSuccessfulLogins > y.OverallSuccessfulLogins)
                {
                    return 1;
                }
                else if (x.OverallSuccessfulLogins < y.OverallSuccessfulLogins)
                {
                    return -1;
                }
                //secondary ordering is alphabetical
                return string.Compare(x.Username, y.Username);
            }
            catch //this should never fail but this comparer shouldn't break generating the report if it does
            {
                // Any exception makes the pair compare equal, so a bad row never stops the report
                // sort.
                return 0;
            }
        }
    }
}
