/*
 * Orders ISO27001IssueDetail items by ascending Score. A null argument throws inside the try, the
 * catch swallows it, and the pair compares as equal.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Util
{
    class ISO27001IssueDetailComparer : IComparer<ISO27001IssueDetail>
    {
        public int Compare(ISO27001IssueDetail x, ISO27001IssueDetail y)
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
