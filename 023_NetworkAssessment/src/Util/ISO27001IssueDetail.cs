/*
 * Adds an ISO 27001 issue type to the fields shared by every IssueDetail, and is marked
 * serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class ISO27001IssueDetail : IssueDetail
    {
        public Issue.ISO27001IssueDetailType IssueType { get; set; }
    }
}
