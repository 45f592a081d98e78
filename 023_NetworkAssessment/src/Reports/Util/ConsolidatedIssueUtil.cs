/*
 * Plain data carriers for report issues. A Ccw pairs an issue code and title with its list of
 * CcwMitigation sub-items, and a ConsolidatedIssue holds the totals, score and text for one issue.
 * Because these are structs, assigning one copies its fields, but subItems still refers to the
 * same list.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util
{
    public struct CcwMitigation
    {
        public string subItem { get; set; }
        public string mitigatesText { get; set; }
    }

    public struct Ccw
    {
        public string issueCodeId { get; set; }
        public bool resolved { get; set; }
        public string issueTitle { get; set; }
        public string blanketText { get; set; }
        public List<CcwMitigation> subItems { get; set; }
    }


    public struct ConsolidatedIssue
    {
        public string issueIdTerm { get; set; }
        public string blanketIssueText { get; set; }
        public int sumTotal { get; set; }
        public int sumTotalException { get; set; }
        public string issueTitle { get; set; }
        public string issueIssue { get; set; }
        public string issueRecomendation { get; set; }
        public int issueScore { get; set; }
        public string issueCFR { get; set; }
    }

}
