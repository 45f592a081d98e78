/*
 * Finds computers with enabled generic local accounts. PopulateIssueDetail takes the records the
 * AD data returns for generic local accounts whose disabled flag is false, and AssessmentData
 * reduces them to computer name strings. When that list is non-empty, the detail gets this class's
 * fixed fields and the names. It returns whether anything was added.
 */
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: SystemConfiguration*/
    public class GenericLocalAccounts : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.GenericLocalAccounts;
        }
        public override int GetIssueProbability() 
        { 
            return 65;
        }
        public override int GetIssueScore() 
        { 
            return 75;
        }
        public override int GetIssueSeverity() 
        { 
            return 100;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S7", "Enabled generic accounts");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S45", "Generic accounts are accounts that do not identify a unique individual. Examples of a generic account include the use of \"guest\", \"user\", or \"manager\" and indicate that multiple individuals may be using the account to access computing resources. These accounts are more difficult to track, manage access and reduce accountability. A best practice is to assure only named accounts, accounts that can be tied to a unique individual, are enabled for use.");
        }
        public override string GetIssueRecommendation() 
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // Only requires AD to exist; unlike the scan-based findings, it does not check
            // HasTELBEVANScans.
            return data.AD != null;
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool isIncluded = false;
            
            List<string> uniqueComputerNames = new List<string>();
            
            // Repeats the null checks so the method returns false rather than throwing when called
            // on its own. With data or AD null, the empty list is kept and nothing is written.
            if (data != null && data.AD != null)
            {
                var genericLocalAccountsAccountDisabledFalse = data.AD.GetGenericLocalAccountsAccountDisabledFalse();
                uniqueComputerNames = AssessmentData.GetUniqueComputerStringsFromListKvps(genericLocalAccountsAccountDisabledFalse);
                // Only the count decides inclusion; an empty result leaves isIncluded false and
                // the detail unchanged.
                if(uniqueComputerNames.Count > 0)
                {
                    isIncluded = true;
                }
            }
            if(isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, uniqueComputerNames);
            }
            
            return isIncluded;
        }
    }
}
