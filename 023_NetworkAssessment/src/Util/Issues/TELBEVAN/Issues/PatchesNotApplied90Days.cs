/*
 * Reports computers in data.AD that have no patch recorded since a cutoff 90 days before the run
 * date. The cutoff comes from data.AD.runDate rather than the current clock, and the name query is
 * delegated to data.AD.
 */
using NetworkAssessment.IL8N;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class PatchesNotApplied90Days : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.Patching;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.PatchesNotApplied90Days;
        }

        public override int GetIssueProbability()
        {
            return 100;
        }

        public override int GetIssueScore()
        {
            return 90;
        }

        public override int GetIssueSeverity()
        {
            return 100;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S24", "Patches not applied in over 90 days");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S71", "When patches are not applied for over 90 days, it can become a security risk because attackers have more time to find and exploit vulnerabilities. Attackers can also reverse engineer patches to determine what vulnerability the patch addresses, and security patches often include other security enhancements beyond the original vulnerability. Therefore, it is important to keep software up-to-date with the latest patches to minimize the risk of security incidents.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // Besides data.AD being present, HasTELBEVANScans must also return true.
            // PopulateIssueDetail dereferences data.AD unchecked.
            return data.AD != null && data.AD.HasTELBEVANScans();
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool hasIssue = false;
            var runTime90Days = data.AD.runDate;
            // AddDays(-90) steps back 90 calendar days, keeping the time of day and crossing month
            // and year ends as needed.
            runTime90Days = runTime90Days.AddDays(-90);

            // The cutoff is the only input, and the names come back ready to list.
            var computerNames = data.AD.GetComputersNamesNotPatchedSince(runTime90Days);

            // No names means a false result and an untouched issueDetail.
            hasIssue = computerNames.Any();
            if (hasIssue)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, computerNames);
            }

            return hasIssue;
        }
    }
}
