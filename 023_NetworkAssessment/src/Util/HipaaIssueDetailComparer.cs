/*
 * Orders HipaaIssueDetail items by ascending Score. A null argument throws inside the try, is
 * swallowed, and the pair compares as equal.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Util
{
	class HipaaIssueDetailComparer : IComparer<HipaaIssueDetail>
    {
        public int Compare(HipaaIssueDetail x, HipaaIssueDetail y)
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
