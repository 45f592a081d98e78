/*
 * Adds a UK GDPR issue type to IssueDetail and supplies a comparer that puts lower Score values
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace NetworkAssessment.Util
{

    [Serializable]
    public class UKGDPRIssueDetail : IssueDetail
    {
        public Issue.UKGDPRIssueDetailType IssueType { get; set; }
    }

    class UKGDPRIssueDetailComparer : IComparer<UKGDPRIssueDetail>
    {
        /// <summary>
        /// A null argument makes reading Score throw; the catch turns that into 0, so the two
        /// compare as equal.
        /// </summary>
        public int Compare(UKGDPRIssueDetail x, UKGDPRIssueDetail y)
        {
            try
            {
                var xScore = x.Score;
                var yScore = y.Score;
                if (xScore != yScore)
                    return xScore - yScore;
            }
            catch { }
            return 0;
        }
    }
}
