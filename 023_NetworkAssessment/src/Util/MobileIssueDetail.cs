/*
 * Adds a mobile issue type to the fields shared by every IssueDetail, and is marked serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class MobileIssueDetail : IssueDetail
    {
        public Issue.MobileIssueType IssueType { get; set; }
    }
}
