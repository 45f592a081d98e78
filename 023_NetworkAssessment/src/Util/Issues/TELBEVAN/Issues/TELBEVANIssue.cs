/*
 * Defines the base type for the report findings. Each subclass supplies fixed metadata and two
 * checks, IsApplicable and PopulateIssueDetail, while the shared methods here write that metadata
 * and the affected items onto a TELBEVANIssueDetail. Once a subclass's PopulateIssueDetail knows
 * the finding applies, it calls SetBaseIssueDetails and then, in most cases, AddItemsToIssueDetail
 * or AddComputerToIssueDetail. ThisTelbevanIssueShouldBeIgnored checks a filled detail against the
 * report parameters.
 */
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public abstract class TELBEVANIssue
    {
        /// <summary>
        /// Passed as the first argument to _getstring by each subclass shown here, for its title
        /// and text.
        /// </summary>
        public const string CATEGORY = "TELBEVANIssues";        
        public abstract TELBEVANIssueUtil.Category GetIssueCategory();
        public abstract Issue.TELBEVANIssueType GetIssueType();
        public abstract string GetIssueTitle();
        public abstract string GetIssueText();
        public abstract string GetIssueRecommendation();
        public abstract int GetIssueProbability();
        public abstract int GetIssueSeverity();
        public abstract int GetIssueScore();
        public abstract bool IsApplicable(TELBEVANIssueUtil.DataCollection data);
        public abstract bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data);
        /// <summary>
        /// Copies every abstract metadata value onto the detail in one pass, so a detail is only
        /// complete after this call.
        /// </summary>
        public void SetBaseIssueDetails(TELBEVANIssueDetail issueDetail)
        {
            issueDetail.IssueCategory = GetIssueCategory();
            issueDetail.IssueType = GetIssueType();
            issueDetail.IssueCodeId = GetTelbevanIssueCodeId();
            issueDetail.Title = GetIssueTitle();
            issueDetail.Issue = GetIssueText();
            issueDetail.Recommendation = GetIssueRecommendation();
            issueDetail.Score = GetIssueScore();
            issueDetail.Severity = GetIssueSeverity();
            issueDetail.Probability = GetIssueProbability();            
        }
        public string GetTelbevanIssueCodeId()
        {
            Issue.TELBEVANIssueType issueType = GetIssueType();
            // Built from the enum member name: BrowserPasswords yields
            // TELBEVANIssueType.BrowserPasswords. Renaming an enum member therefore changes the id
            // written to each detail of that type.
            var telbevanIssueCode = "TELBEVANIssueType." + issueType.ToString();
            return telbevanIssueCode;
        }
        public static bool ThisTelbevanIssueShouldBeIgnored(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            // Matches by issue type rather than by the detail's IssueCodeId. Every dictionary key
            // mapped to the detail's type is checked, and a match on any one of them is enough.
            // IssueType must already be set, which SetBaseIssueDetails does.
            List<string> ignoredIssueCodeIds = Issue.GetIgnoredIssueCodeIds(data.ReportParameterCollection);
            Dictionary<string, Issue.TELBEVANIssueType> telbevanIssueTypeByIssueCodeIdDictionary = Issue.GetTelbevanIssueTypeByIssueCodeIdDictionary();
            foreach (var kvItem in telbevanIssueTypeByIssueCodeIdDictionary)
            {
                if (kvItem.Value.Equals(issueDetail.IssueType))
                {
                    var telbevanIssueCodeId = kvItem.Key;
                    if (ignoredIssueCodeIds.Contains(telbevanIssueCodeId))
                    {
                        return true;
                    }
                }
            }
            return false;            
        }
        /// <summary>
        /// Appends one id and one name per computer, keeping ComputerIds and AffectedItems in step.
        /// Nothing is deduplicated, so a repeated computer appears twice in both lists.
        /// </summary>
        protected void AddComputerToIssueDetail(TELBEVANIssueDetail issueDetail, IEnumerable<Computer> computersAffected)
        {
            foreach (var computer in computersAffected)
            {
                issueDetail.ComputerIds.Add(computer.Id);
                issueDetail.AffectedItems.Add(computer.Name);
            }
        }
        /// <summary>
        /// Only AffectedItems grows here and ComputerIds is untouched; items, including duplicates,
        /// are appended in the order given.
        /// </summary>
        protected void AddItemsToIssueDetail(TELBEVANIssueDetail issueDetail, IEnumerable<string> items)
        {
            foreach (var item in items)
            {
                issueDetail.AffectedItems.Add(item);
            }
        }
    }
}
