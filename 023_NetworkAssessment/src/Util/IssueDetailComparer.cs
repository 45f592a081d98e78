/*
 * Orders any IssueDetail by ascending Score, for example 30 before 80. A null argument throws
 * inside the try, the catch swallows it, and the pair compares as equal.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Util
{
    public class IssueDetailComparer : IComparer<IssueDetail>
    {
        public int Compare( IssueDetail x, IssueDetail y )
        {
            try
            {
                var xScore = x.Score;
                var yScore = y.Score;

                if( xScore != yScore )
                {
                    return xScore - yScore;
                }
            }
            catch
            {
            }

            return 0;
        }
    }
}
