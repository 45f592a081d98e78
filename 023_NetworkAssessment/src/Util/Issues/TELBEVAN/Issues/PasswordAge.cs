/*
 * Reports computers whose password policy sets a maximum password age above 90.
 * PopulateIssueDetail has data.SA group each computer's passwordPolicy rows by subgroup name. It
 * scans only the maximum password age subgroup and lists each offending computer once. The other
 * overrides return a fixed category, type, ratings and localized title and text. The loop
 * dereferences data.SA without a null check, so it needs the same condition that IsApplicable
 * tests.
 */
using NetworkAssessment.IL8N;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class PasswordAge : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.PasswordAge;
        }

        public override int GetIssueProbability()
        {
            return 30;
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
            return IL8NHelper._getstring(CATEGORY, "S3", "Insecure Password Policy - Maximum password age greater than 90 days");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S41", "Setting the maximum password age greater than 90 days can reduce the effectiveness of passwords as a security measure. Limiting the age of passwords protects against breaches where old passwords are exposed.");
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
                // A new dictionary is made for each computer, so rows from one machine never mix
                // with the next before GetPolicySettingRows fills it through ref.
                data.SA.GetPolicySettingRows(computerAssessment.computerName, computerAssessment.passwordPolicy, ref passwordPolicies);

                foreach (string subgroup in passwordPolicies.Keys)
                {
                    List<PolicySettingRow> entries = passwordPolicies[subgroup];
                    foreach (PolicySettingRow entry in entries)
                    {
                        // Upper-casing makes the subgroup match case-insensitive, so "Maximum
                        // password age" and "MAXIMUM PASSWORD AGE" both qualify.
                        if (subgroup.ToUpper() == "MAXIMUM PASSWORD AGE")
                        {
                            // Only the first space-separated token is parsed, so a setting such as
                            // "120 days" yields 120.
                            string[] valueParts = entry.setting.Split(' ');
                            if (valueParts.Length > 0)
                            {
                                try
                                {
                                    // A non-numeric first token, such as the "Not" of "Not
                                    // Defined", makes ToInt32 throw. The empty catch then skips
                                    // that row, so such a computer is not listed.
                                    int maximumPasswordAge = System.Convert.ToInt32(valueParts[0]);
                                    // The test is strict: 90 passes and 91 is reported.
                                    if (maximumPasswordAge > 90)
                                    {
                                        isPolicyGood = false;
                                        lineItems.Add(computerAssessment.computerName);
                                        // Leaving at the first offending row adds the name only
                                        // once. The isPolicyGood check below then also ends the
                                        // subgroup loop.
                                        break;
                                    }
                                }
                                catch
                                {
                                }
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

            // The issue holds when any computer was listed; otherwise issueDetail is left
            // untouched and false is returned.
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
