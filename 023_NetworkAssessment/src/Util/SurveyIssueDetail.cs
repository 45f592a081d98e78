/*
 * Adds a survey issue type to IssueDetail and supplies a comparer that sorts details by ascending
 * Score, for example 2 before 7.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NetworkAssessment.Util;

namespace NetworkAssessment.Util
{

    [Serializable]
    public class SurveyIssueDetail : IssueDetail
    {
        public Issue.SurveyIssueType IssueType { get; set; }

    }

    class SurveyIssueDetailComparer : IComparer<SurveyIssueDetail>
    {
        /// <summary>
        /// A null on either side makes the Score read throw, and the swallowed exception turns the
        /// result into 0, so the pair counts as equal.
        /// </summary>
        public int Compare(SurveyIssueDetail x, SurveyIssueDetail y)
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
