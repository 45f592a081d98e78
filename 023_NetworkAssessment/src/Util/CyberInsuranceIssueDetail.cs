/*
 * Attaches an Issue.CyberInsuranceIssueType to IssueDetail. The comparer orders details by
 * ascending Score.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class CyberInsuranceIssueDetail : IssueDetail
    {
        public Issue.CyberInsuranceIssueType IssueType { get; set; }
    }
    internal class CyberInsuranceIssueDetailComparer : IComparer<CyberInsuranceIssueDetail>
    {
        public int Compare(CyberInsuranceIssueDetail x, CyberInsuranceIssueDetail y)
        {
            try {
                int x1 = x.Score;
                int y1 = y.Score;
                // Equal scores, or a null argument that throws inside the try, return 0.
                if(x1 != y1)
                    return x1 - y1;
            }catch{ }
            return 0;
        }
    }
}
