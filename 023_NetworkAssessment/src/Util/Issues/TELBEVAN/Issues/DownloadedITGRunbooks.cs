/*
 * Flags computers that hold downloaded runbooks. IsApplicable confirms that the AD data exists and
 * has scans. PopulateIssueDetail then fetches the runbook records and, if there is at least one,
 * fills the detail's shared fields and lists each distinct computer name once. When no record is
 * found the method returns false and leaves the detail untouched.
 */
using System.Linq;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: UserBehavior*/
    public class DownloadedITGRunbooks : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.UserBehavior;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.DownloadedITGRunbooks;
        }
        /// <summary>
        /// The probability of 65 and the severity of 100 reach the detail separately through
        /// SetBaseIssueDetails; nothing here combines them.
        /// </summary>
        public override int GetIssueProbability() 
        { 
            return 65;
        }
        public override int GetIssueScore() 
        { 
            return 85;
        }
        public override int GetIssueSeverity() 
        {
            return 100;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S35", "ITGlue Runbooks found stored on local systems");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S82","ITGlue runbooks found on local computers pose a security concern because they often contain information on how to perform administrative tasks and manage IT systems. This information can include sensitive details such as system configurations, account credentials, and network topologies. If this information falls into the wrong hands, it can be used to exploit vulnerabilities, compromise systems, and cause damage to the organization's IT infrastructure. It is important to store runbooks in a secure location, limit access to authorized personnel only, and implement strong access control and monitoring measures to prevent unauthorized access and misuse of this information.");
        }
        public override string GetIssueRecommendation() 
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            return data.AD != null && data.AD.HasTELBEVANScans();
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool isIncluded = false;
            
            var downloadedITGRunbooks = data.AD.GetDownloadedITGRunbooks();
            isIncluded = downloadedITGRunbooks.Any();
            if(isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                // Records are reduced to their ComputerName and deduplicated with the default
                // ordinal string comparison. Three runbooks on PC1 and one on PC2 give the list
                // PC1, PC2, while names that differ only in case stay separate.
                AddItemsToIssueDetail(issueDetail, downloadedITGRunbooks.Select(rb => rb.ComputerName).Distinct());
            }
            
            return isIncluded;
        }
    }
}
