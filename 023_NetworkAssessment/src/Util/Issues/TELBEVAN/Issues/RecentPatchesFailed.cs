/*
 * Reports the computers that GetRecentPatchesFailedIn90DaysComputerNames returns for the run date
 * held in data.AD. The window and query live in data.AD; this class passes the run date and turns
 * a non-empty result into issue detail.
 */
using NetworkAssessment.IL8N;
using System.Collections.Generic;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class RecentPatchesFailed : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.Patching;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.RecentFailedPatches;
        }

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
            return IL8NHelper._getstring(CATEGORY, "S23", "Recent failed patches");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S70", "Failed patches can leave systems in a partially patched state, which can be exploited by attackers to gain unauthorized access to systems, steal sensitive information, or launch further attacks. To mitigate the risk of security breaches, organizations should monitor patch installations closely, regularly test the effectiveness of patches, and quickly remediate failed patches. This can include backing up systems before applying patches, deploying patches to a small subset of systems before a broad rollout, and validating the success of patch installations.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            return data.AD != null;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool hasIssue = false;

            List<string> lineItems = new List<string>();

            // These null checks repeat those of IsApplicable, so null data or a null data.AD
            // returns false instead of throwing.
            if (data != null)
            {
                if (data.AD != null)
                {
                    // data.AD.runDate, not the current time, is passed in, so the result follows
                    // the stored run date.
                    lineItems = data.AD.GetRecentPatchesFailedIn90DaysComputerNames(data.AD.runDate);

                    // Any count above zero sets hasIssue, and the list itself becomes the items
                    // unchanged.
                    if (lineItems.Count > 0)
                    {
                        hasIssue = true;
                    }
                }
            }

            // With no failures, issueDetail is left as it came in.
            if (hasIssue)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, lineItems);
            }

            return hasIssue;
        }
    }
}
