/*
 * Adds a data security issue type to the fields shared by every IssueDetail, and is marked
 * serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class DataSecurityIssueDetail : IssueDetail
    {
        public Issue.DataSecurityIssueType IssueType { get; set; }
    }
}
