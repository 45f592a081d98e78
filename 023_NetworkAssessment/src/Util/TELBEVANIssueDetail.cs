/*
 * Carries an issue type, a category and affected item strings, with the item list starting empty
 * rather than null.
 */
using System.Collections.Generic;
using NetworkAssessment.Util.Issues.TELBEVAN;

namespace NetworkAssessment.Util
{
    public class TELBEVANIssueDetail : IssueDetail
    {
        public Issue.TELBEVANIssueType IssueType { get; set; }

        public List<string> AffectedItems { get; set; } = new List<string>();
        
        public TELBEVANIssueUtil.Category IssueCategory { get; set; }
    }
}
