/*
 * Adds a network issue type to the fields shared by every IssueDetail, and is marked serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class NetworkIssueDetail : IssueDetail
    {
        public Issue.NetworkIssueType IssueType { get; set; }
    }
}
