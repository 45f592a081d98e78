/*
 * Holds one report issue's text fields and score plus count lists, and derives from its multiplier
 * and exception lists how many occurrences remain unmitigated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.Util
{
    public class IssueObj
    {
        public string issueTitle { get; set; }
        public string issueIssue { get; set; }
        public string issueRecomendation { get; set; }
        public int issueScore { get; set; }
        public string issueCFR { get; set; }
        public string issueCodeId { get; set; }
        public List<int> issueMultiplier= new List<int>();
        public List<int> issueSum = new List<int>();
        public List<string> issueException = new List<string>();




        /// <summary>
        /// With two multipliers, a real exception (first entry not the "Xx-No Current Issue-xX"
        /// marker) zeroes the count; otherwise the first multiplier is returned. With one
        /// multiplier, each exception subtracts one, so [5] with two exceptions gives 3, and the
        /// result can go negative. Any other multiplier count returns 0.
        /// </summary>
        public int GetUnmitigatedIssueCount()
        {
            int theCount = 0;
            if (issueMultiplier.Count == 2)
            {
                if (issueException.Count > 0 && !issueException[0].Equals("Xx-No Current Issue-xX"))
                {
                    theCount = 0;
                }
                else
                {
                    theCount = issueMultiplier.ElementAt<int>(0);
                }
            }
            else if (issueMultiplier.Count == 1)
            {
                theCount = issueMultiplier.ElementAt<int>(0) - issueException.Count;
            }
            return theCount;
        }
    }
}
