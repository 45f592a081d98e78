/*
 * Detects password policy settings that differ between computers, using the SA data's password
 * policy rows grouped under string keys. Any key with more than one row counts as inconsistent,
 * and every computer named in any of that key's rows is collected into a set. When the set is
 * non-empty, the detail gets this class's fixed fields and the collected names.
 */
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.IL8N.IL8NHelper;
using static NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: SystemConfiguration*/
    public class InconsistentPasswordPolicy : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.InconsistentPasswordPolicy;
        }
        public override int GetIssueProbability() 
        { 
            return 100;
        }
        public override int GetIssueScore() 
        { 
            return 68;
        }
        public override int GetIssueSeverity() 
        { 
            return 100;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S4", "Inconsistent Password Policy");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S42", "An inconsistent password policy can reduce the effectiveness of passwords as a security measure, increase the risk of password reuse, reduce compliance with security standards, and make it more difficult to enforce security policies. It is important to establish a consistent password policy that is easy to understand and enforce, and to ensure that users are educated on the importance of strong passwords and password security.");
        }
        public override string GetIssueRecommendation() 
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // Only SA is needed; PopulateIssueDetail reads data.SA without a null check of its
            // own.
            return data.SA != null;
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool isIncluded = false;
            
            // A HashSet, so a computer listed under several inconsistent keys, or in several rows,
            // appears once in AffectedItems.
            HashSet<string> computersNamesWithDifferences = new HashSet<string>();
            
            Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = data.SA.GetPasswordPolicyRows();
            foreach (KeyValuePair<string, List<PolicySettingRow>> kvItem in passwordPolicyRows)
            {
                // A key with one row is skipped. With two rows, say A and B in one and C in the
                // other, A, B and C are all added, since no row is treated as the expected one.
                if (kvItem.Value.Count > 1)
                {
                    foreach (PolicySettingRow policyRow in kvItem.Value)
                    {
                        foreach (string policyComputerName in policyRow.computerList)
                        {
                            computersNamesWithDifferences.Add(policyComputerName);
                        }
                    }
                }
            }
            isIncluded = computersNamesWithDifferences.Any();
            if(isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, computersNamesWithDifferences);
            }
            
            return isIncluded;
        }
    }
}
