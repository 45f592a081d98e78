/*
 * Raises a system-configuration issue listing every computer that the directory data reports as
 * running an unsupported operating system. IsApplicable requires directory data (data.AD).
 * PopulateIssueDetail asks it for the unsupported-OS computers, and only when there is at least
 * one does it set the base details and add those computers to issueDetail. It returns whether any
 * were found. This issue carries the top fixed ratings of 100 for probability and severity.
 */
using NetworkAssessment.IL8N;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class UnsupportedOS : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.UnsupportedOS;
        }

        public override int GetIssueProbability()
        {
            return 100;
        }

        public override int GetIssueScore()
        {
            return 97;
        }

        public override int GetIssueSeverity()
        {
            return 100;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S1", "Unsupported Operating Systems pose a threat");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S39", "Unsupported Operating Systems pose an inherent risk to the environment because they cannot be patched. Overall, unsupported operating systems can lead to decreased security, increased risk of compliance violations, technical limitations, and a lack of support, which can negatively impact IT operations and the reputation of the business.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // PopulateIssueDetail calls data.AD without a null check, so it relies on this test
            // passing first.
            return data.AD != null;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            List<Computer> unsupportedOSComputers = data.AD.GetUnsupportedOsComputers();
            bool contains = unsupportedOSComputers.Any();

            // With no matching computers, issueDetail stays untouched and false tells the caller
            // the issue does not apply.
            if (contains)
            {
                SetBaseIssueDetails(issueDetail);
                AddComputerToIssueDetail(issueDetail, unsupportedOSComputers);
            }
            return contains;
        }
    }
}
