/*
 * Reports local accounts reused across computers. PopulateIssueDetail gets the reused local
 * accounts from the AD data and turns them into a list of computer name strings through
 * AssessmentData.GetUniqueComputerStringsFromListKvps. The finding is included only if that list
 * has entries, in which case this class's fixed category, type, scores and texts are written and
 * the names appended.
 */
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: SystemConfiguration*/
    public class LocalAccountReuse : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.LocalAccountReuse;
        }
        public override int GetIssueProbability() 
        { 
            return 65;
        }
        public override int GetIssueScore() 
        { 
            return 70;
        }
        public override int GetIssueSeverity() 
        { 
            return 100;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S6", "Reuse of Local Accounts on multiple computers");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S44", "Reusing local accounts on multiple computers can increase the risk of unauthorized access, make it more difficult to track and manage access, reduce accountability, limit control over password policies, and result in non-compliance with security standards. It is important to establish and enforce policies that require the use of unique user accounts and passwords for each system, and to educate users on the importance of proper access management and security practices.");
        }
        public override string GetIssueRecommendation() 
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // Requires only AD, not HasTELBEVANScans, so it also holds for AD data without scans.
            return data.AD != null;
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool isIncluded = false;
            
            List<string> uniqueComputerNames = new List<string>();
            // The null guard lets the method return false instead of throwing when data or AD is
            // absent.
            if (data != null && data.AD != null)
            {
                var reusedLocalAccounts = data.AD.GetReusedLocalAccounts();
                uniqueComputerNames = AssessmentData.GetUniqueComputerStringsFromListKvps(reusedLocalAccounts);
                if(uniqueComputerNames.Count > 0)
                {
                    isIncluded = true;
                }
            }
            // SetBaseIssueDetails runs before the names are appended, and only when there is at
            // least one name. An excluded finding therefore leaves the detail as it was passed in.
            if(isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, uniqueComputerNames);
            }
            
            return isIncluded;
        }
    }
}
