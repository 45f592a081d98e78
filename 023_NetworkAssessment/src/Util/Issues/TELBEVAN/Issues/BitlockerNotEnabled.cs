/*
 * Reports Windows computers lacking BitLocker, as an encryption issue, when assessment data exists
 * and HasTELBEVANScans is true for it. PopulateIssueDetail walks the computers returned by
 * GetComputersIncludedByRunDatePartsBase and skips Mac and Linux machines. It runs
 * GetComputerHasBitlockerAnyDrive for each remaining computer and collects the ones that return
 * false. Those Computer objects, rather than name strings, go to AddComputerToIssueDetail.
 */
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class BitlockerNotEnabled : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory() => TELBEVANIssueUtil.Category.Encryption;

        public override Issue.TELBEVANIssueType GetIssueType() => Issue.TELBEVANIssueType.BitlockerNotEnabled;

        public override int GetIssueProbability() => 100;

        public override int GetIssueScore() => 90;

        public override int GetIssueSeverity() => 100;

        public override string GetIssueTitle() => IL8N.IL8NHelper._getstring(CATEGORY, "S26", "Bitlocker not enabled on Windows computer");
        public override string GetIssueText() => IL8N.IL8NHelper._getstring(CATEGORY, "S73", "BitLocker is a built-in encryption feature in Windows that helps protect data on a computer's hard drive from unauthorized access. Not enabling BitLocker can become a security risk because if a computer is lost or stolen, an attacker could potentially access sensitive data on the hard drive. Enabling BitLocker helps protect sensitive data on the hard drive, reducing the risk of security incidents.");


        public override string GetIssueRecommendation() => "Issue Recommendation To Be Specified";

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data) => data.AD != null && data.AD.HasTELBEVANScans();

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool ret = false;

            var computersWithNoBitlocker = new List<Computer>();
            // Only computers in this set are considered; one missing from it is never checked,
            // whatever its encryption state.
            var computersIncludedInScore = data.AD.GetComputersIncludedByRunDatePartsBase();

            foreach (var computer in computersIncludedInScore)
            {
                //handle mac and linux computer
                if(computer.macComputer != null || computer.linuxComputer != null)
                {
                    // A computer with either a Mac or a Linux record is skipped, so it never
                    // appears as lacking BitLocker.
                    continue;
                }

                // One lookup per remaining computer, keyed by its Id.
                var hasBitlocker = data.AD.GetComputerHasBitlockerAnyDrive(computer.Id);

                if (!hasBitlocker)
                {
                    computersWithNoBitlocker.Add(computer);
                }
            }

            // False when every checked computer passed or none were checked, e.g. a set made only
            // of Mac and Linux machines.
            ret = computersWithNoBitlocker.Any();
            if (ret)
            {
                SetBaseIssueDetails(issueDetail);
                // Passes whole Computer objects, not names, to the detail.
                AddComputerToIssueDetail(issueDetail, computersWithNoBitlocker);
            }

            return ret;
        }
    }
}
