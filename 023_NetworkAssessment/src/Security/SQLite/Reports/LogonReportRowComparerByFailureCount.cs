/*
 * Orders logon report rows by OverallFailedLogins, highest first.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Security.SQLite.Reports
{
	class LogonReportRowComparerByFailureCount : IComparer<LogonReportRow>
	{
		public int Compare(LogonReportRow x, LogonReportRow y)
		{
			try
			{
				// Returning -1 when x has more failures sorts descending, e.g. 5 before 2.
				if (x.OverallFailedLogins > y.OverallFailedLogins)
				{
					return -1;
				}
				else if (x.OverallFailedLogins < y.OverallFailedLogins)
				{
                    return 1;
				}
                return 0;
			}
            catch
            {
                // Any exception makes the pair compare as equal.
                return 0;
            }

		}
	}
}
