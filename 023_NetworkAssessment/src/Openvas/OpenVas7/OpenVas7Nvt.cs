/*
 * Collects one test's findings at one port: its results, the highest CVSS seen and counts per
 * severity. A comparer orders these entries by highest CVSS.
 */
using System.Collections;
using System.Collections.Generic;

namespace NetworkAssessment.Openvas.OpenVas7
{
    /// <summary>
    /// represents the data on a single security vulnerability
    /// </summary>
    public class OpenVas7Nvt
    {
        /// <summary>
        /// Stays -1 until a port is assigned.
        /// </summary>
        public int port = -1;
        public string portProtocol = "";
        public string portService = "";
        public string portDisplay = "";

        public string nvtName = "";
        public string nvtOid = "";
        public List<OpenVas7Result> resultList = new List<OpenVas7Result>();

        /// <summary>
        /// Starts at 0.0, so an entry with no scored result sorts as lowest.
        /// </summary>
        public double highestCvss = 0.0;
        public int issuesHigh = 0;
        public int issuesMedium = 0;
        public int issuesLow = 0;
        public int issuesFalsePositive = 0;
        public int issuesLog = 0;

        public bool hasQod = false;
    }

    class OpenVas7NvtComparerByCvss : IComparer<OpenVas7Nvt>
    {
        public int Compare(OpenVas7Nvt x, OpenVas7Nvt y)
        {
            // A null argument throws on member access and is caught here, so it compares equal to
            // anything.
            try
            {
                // A higher CVSS compares greater, so a sort is ascending and puts the most severe
                // last. For example, 9.8 against 5.0 returns 1.
                if (x.highestCvss > y.highestCvss)
                    return 1;
                else if (x.highestCvss < y.highestCvss)
                    return -1;
                else
                    return 0;
            }
            catch
            {
                return 0;
            }
        }
    }
}
