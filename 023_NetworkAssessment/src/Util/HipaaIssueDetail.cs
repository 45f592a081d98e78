/*
 * Adds a HIPAA issue type to the fields shared by every IssueDetail, and is marked serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class HipaaIssueDetail : IssueDetail
    {
        public Issue.HipaaIssueType IssueType { get; set; }
    }
}
