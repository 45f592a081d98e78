/*
 * Adds an Exchange issue type to the fields shared by every IssueDetail, and is marked
 * serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class ExchangeIssueDetail : IssueDetail
    {
        public Issue.ExchangeIssueType IssueType { get; set; }
    }
}
