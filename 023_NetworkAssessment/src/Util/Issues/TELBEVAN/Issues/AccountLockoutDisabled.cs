/*
 * Reports computers on which account lockout is off, as a system-configuration issue, and only
 * runs when a security assessment result is present. PopulateIssueDetail asks
 * General.AccountLockoutDisabled for the affected computer names in data.SA. Only when that list
 * has at least one name does it fill the shared detail with the base fields and those names.
 */
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class AccountLockoutDisabled : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory() => TELBEVANIssueUtil.Category.SystemConfiguration;

        public override Issue.TELBEVANIssueType GetIssueType() => Issue.TELBEVANIssueType.AccountLockoutDisabled;

        public override int GetIssueProbability() => 100;

        public override int GetIssueScore() => 77;

        public override int GetIssueSeverity() => 100;

        public override string GetIssueTitle() => IL8N.IL8NHelper._getstring(CATEGORY, "S12", "Account lockout not enabled on some computers");
        public override string GetIssueText() => IL8N.IL8NHelper._getstring(CATEGORY, "S50", "Account lockout is an essential security measure that helps prevent unauthorized access to an account. If account lockout is not enabled, it leaves the account vulnerable to brute force attacks where attackers can repeatedly try different login credentials until they gain access. To prevent unauthorized access, an account lockout policy should be in place, specifying the number of failed log in attempts before the account is locked out and the duration of the lockout period.");

        public override string GetIssueRecommendation() => "Issue Recommendation To Be Specified";

        /// <summary>
        /// The caller checks this before PopulateIssueDetail runs, so data.SA is non-null there.
        /// </summary>
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data) => data.SA != null;

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool ret = false;

            List<string> accountLockoutDisabledComputers = General.AccountLockoutDisabled(data.SA);
            // An empty list gives false, which tells GetAllTelbevanIssuesByCategory to leave this
            // issue out of the report.
            ret = accountLockoutDisabledComputers.Any();

            // The detail stays untouched on an empty result, so nothing half-filled reaches the
            // caller.
            if (ret)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, accountLockoutDisabledComputers);
            }

            return ret;
        }
    }
}
