/*
 * Attaches an Issue.AG_HipaaIssueType to IssueDetail and orders these details by ascending Score.
 * A null argument throws inside the try and compares as 0.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class AGHIPAAIssueDetail : IssueDetail
    {
        public Issue.AG_HipaaIssueType IssueType { get; set; }
    }

    internal class AGHipaaIssueDetailComparer : IComparer<AGHIPAAIssueDetail>
    {
        public int Compare(AGHIPAAIssueDetail x, AGHIPAAIssueDetail y)
        {
            try {
                int x1 = x.Score;
                int y1 = y.Score;
                if(x1 != y1)
                    return x1 - y1;
            }catch{ }
            return 0;
        }
    }

}
