/*
 * Extends IssueDetail with one Issue.BdrIssueType value; serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class BdrIssueDetail : IssueDetail
    {
        public Issue.BdrIssueType IssueType { get; set; }
    }

}
