/*
 * Reports computers whose password policy leaves the "Enforce password history" setting undefined.
 * It follows the same path as the maximum age check: data.SA groups each computer's passwordPolicy
 * rows by subgroup and the loop looks only at the matching subgroup. A computer is listed once
 * when a row there reads "Not Defined". IsApplicable requires data.SA, which PopulateIssueDetail
 * dereferences without a check.
 */
using NetworkAssessment.IL8N;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class PasswordHistoryNotEnforced : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.PasswordHistoryNotEnforced;
        }

        public override int GetIssueProbability()
        {
            return 100;
        }

        public override int GetIssueScore()
        {
            return 79;
        }

        public override int GetIssueSeverity()
        {
            return 100;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S13", "Insecure Password Policy - Password history not enforced");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S51", "Password history enforcement prevents users from reusing old passwords, which is essential to prevent unauthorized access to a system. If password history is not enforced, users may reuse compromised passwords, which makes it easier for attackers to gain access. Password history enforcement should be enabled, specifying the number of previous passwords that cannot be reused.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            return data.SA != null;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool hasIssue = false;

            List<string> lineItems = new List<string>();

            foreach (ComputerSecurityAssessment computerAssessment in data.SA.ComputerList)
            {
                bool isPolicyGood = true;

                // loop through the policy data of the assessment - computerPolicy
                // if any entry is something not suggested
                Dictionary<string, List<PolicySettingRow>> passwordPolicies = new Dictionary<string, List<PolicySettingRow>>();
                // A fresh dictionary per computer, filled through ref by GetPolicySettingRows,
                // keeps the rows of different machines apart.
                data.SA.GetPolicySettingRows(computerAssessment.computerName, computerAssessment.passwordPolicy, ref passwordPolicies);
                foreach (string subgroup in passwordPolicies.Keys)
                {
                    List<PolicySettingRow> entries = passwordPolicies[subgroup];
                    foreach (PolicySettingRow entry in entries)
                    {
                        // The subgroup name here and the setting below are both compared after
                        // ToUpper, so either may arrive in any letter case.
                        if (subgroup.ToUpper() == "ENFORCE PASSWORD HISTORY")
                        {
                            // Only the exact text "Not Defined" counts. Any other value, including
                            // a number such as 0, leaves the computer unlisted.
                            if (entry.setting.ToUpper() == "NOT DEFINED")
                            {
                                isPolicyGood = false;
                                lineItems.Add(computerAssessment.computerName);
                                // Leaving at the first undefined row keeps the name from being
                                // added twice; isPolicyGood then ends the subgroup loop.
                                break;
                            }
                        }
                    }

                    if (!isPolicyGood)
                    {
                        // found something wrong
                        break;
                    }
                }
            }

            // Returns true with a populated issueDetail only when at least one computer was
            // listed.
            hasIssue = lineItems.Any();
            if (hasIssue)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, lineItems);
            }

            return hasIssue;
        }
    }
}
