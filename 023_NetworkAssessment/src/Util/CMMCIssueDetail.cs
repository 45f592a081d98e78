using System;
using System.Collections.Generic;

namespace NetworkAssessment.Util
{
    [Serializable]
    public class CmmcIssueDetail : IssueDetail
    {
        public Issue.CMMCLevel1IssueType IssueLevel1Type { get; set; }
        public Issue.CMMCLevel2IssueType IssueLevel2Type { get; set; }
        public Issue.CMMCLevel3IssueType IssueLevel3Type { get; set; }
        /// <summary>
        /// Indicates the Control as Non-Applicable
        /// </summary>
        public bool NotApplicable = false;
        /// <summary>
        /// Indicates the Control has been Complied with, but it Planned
        /// </summary>
        public bool Planned = false;
        /// <summary>
        /// Holds the Topic Id that is associated with this issue. This is used to link CMMC Issues with Training Issues.
        /// </summary>
        public string RelevantTopicId = "";
    }

    internal class CmmcIssueDetailComparer : IComparer<CmmcIssueDetail>
    {

        public int Compare(CmmcIssueDetail x, CmmcIssueDetail y)
        {
            try { 
                // Orders by ascending score; any exception, such as a null detail, yields equal.
                int x1 = x.Score;
                int y1 = y.Score;
                if (x1 != y1)
                    return x1 - y1;
            }catch {
            }
            return 0;
        }
    }
}
