/*
 * Reports computer accounts that data.AD rates as a severe password risk. The selection itself
 * happens in GetComputerAccountsWithSeverePasswordRisk; this class wraps the result with a fixed
 * category, ratings and localized texts.
 */
using NetworkAssessment.IL8N;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class PasswordStrength : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.PasswordStrength;
        }

        public override int GetIssueProbability()
        {
            return 100;
        }

        public override int GetIssueScore()
        {
            return 100;
        }

        public override int GetIssueSeverity()
        {
            return 100;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S5", "Insecure Password Policy - Password Strength");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S43", "Password strength is an important security policy because it helps protect against password guessing and cracking, prevents unauthorized access, ensures compliance with security standards, protects sensitive data, and mitigates password-related attacks. It is important to establish and enforce strong password policies that require the use of complex, unique, and frequently changed passwords, and to educate users on the importance of password security.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // PopulateIssueDetail calls into data.AD without a null check, so this condition is
            // its precondition.
            return data.AD != null;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool hasIssue = false;

            // The returned names become the detail items unchanged, in the order they are
            // returned.
            var computerNames = data.AD.GetComputerAccountsWithSeverePasswordRisk();

            // An empty result returns false and leaves issueDetail untouched.
            hasIssue = computerNames.Any();
            if (hasIssue)
            {
                // Base details are set before the computer names are appended to the same
                // issueDetail.
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, computerNames);
            }

            return hasIssue;
        }
    }
}
