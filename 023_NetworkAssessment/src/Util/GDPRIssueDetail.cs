/*
 * Adds a GDPR issue type to the fields shared by every IssueDetail, and is marked serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class GDPRIssueDetail : IssueDetail
    {
        public Issue.GDPRIssueDetailType IssueType { get; set; }
    }
}
