/*
 * Orders login-history rows by failed login count, taking the count from the widest window the
 * constructor says has data: the overall count when has30DayData is set, otherwise the 7-day
 * count, otherwise the 24-hour count.
 */
using System.Collections.Generic;


namespace NetworkAssessment.Security.SQLite.Data
{
    public class HistoryReportRowComparerByFailureCount : IComparer<HistoryReportRow>
    {
        public int Compare(HistoryReportRow x, HistoryReportRow y)
        {
            try
            {
                int xnumber, ynumber;
                if (has30DayData)
                {
                    xnumber = x.OverallFailedLogins;
                    ynumber = y.OverallFailedLogins;
                }
                else if (has7DayData)
                {
                    xnumber = x.FailedLogins7Days;
                    ynumber = y.FailedLogins7Days;
                }
                else
                {
                    xnumber = x.FailedLogins24Hours;
                    ynumber = y.FailedLogins24Hours;
                }

                // Sorting is ascending by count, so a row with 5 failures against one with 3
                // returns 1; on a tie the usernames are compared y to x, so bob sorts before
                // alice.
                if (xnumber > ynumber)
                {
                    return 1;
                }
                else if (xnumber < ynumber)
                {
                    return -1;
                }
                //secondary ordering is alphabetical
                return string.Compare(y.Username, x.Username);
            }
            catch //this should never fail but this comparer shouldn't break generating the report if it does
            {
                // Any exception, for example from a null row, makes the two rows compare as equal.
                return 0;
            }
        }

        private bool has7DayData;
        private bool has30DayData;

        /// <summary>
        /// Both flags default to true, so a comparer built with no arguments uses
        /// OverallFailedLogins.
        /// </summary>
        public HistoryReportRowComparerByFailureCount(bool has30DayData = true, bool has7DayData = true)
        {
            this.has7DayData = has7DayData;
            this.has30DayData = has30DayData;
        }
    }
}
