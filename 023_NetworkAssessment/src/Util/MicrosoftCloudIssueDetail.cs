/*
 * Adds a Microsoft cloud issue type to the fields shared by every IssueDetail, and is marked
 * serializable.
 */
using System;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class MicrosoftCloudIssueDetail : IssueDetail
    {
        public Issue.MicrosoftCloudIssueType IssueType { get; set; }
    }
}
