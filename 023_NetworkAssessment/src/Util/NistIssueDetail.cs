/*
 * Adds a NIST issue type to the fields shared by every IssueDetail, and is marked serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class NistIssueDetail : IssueDetail
    {
        public Issue.NistIssueType IssueType { get; set; }
    }
}
