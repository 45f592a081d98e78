/*
 * Reports computers without automatic updates, as a patching issue. It applies only when
 * assessment data exists and HasTELBEVANScans is true for it. PopulateIssueDetail takes the
 * computer names straight from AssessmentData.GetComputersWithNoAutoUpdate, with no message
 * parsing. It fills the detail only if that list is non-empty.
 */
using Ionic.Zlib;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class AutoUpdateDisabled : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory() => TELBEVANIssueUtil.Category.Patching;

        public override Issue.TELBEVANIssueType GetIssueType() => Issue.TELBEVANIssueType.AutoUpdateDisabled;

        public override int GetIssueProbability() => 100;

        public override int GetIssueScore() => 90;

        public override int GetIssueSeverity() => 100;

        public override string GetIssueTitle() => IL8N.IL8NHelper._getstring(CATEGORY, "S25", "Auto-update not enabled");

        public override string GetIssueText() => IL8N.IL8NHelper._getstring(CATEGORY, "S72", "Auto update automatically downloads and installs updates when they become available. Not enabling auto update can become a security risk because users may forget or delay manually updating their software, leaving them vulnerable to known security issues. Attackers may target out-of-date systems that have known vulnerabilities, and delayed updates can result in compatibility issues with other software and hardware. Enabling auto update helps to ensure software is up to date, reducing the risk of security incidents.");

        public override string GetIssueRecommendation() => "Issue Recommendation To Be Specified";

        /// <summary>
        /// The &amp;&amp; stops evaluation when AD is null, so HasTELBEVANScans is never called on
        /// a missing object.
        /// </summary>
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data) => data.AD != null && data.AD.HasTELBEVANScans();

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool ret = false;

            // These strings are added to the detail as they are, unlike the antivirus checks,
            // which cut names out of messages.
            List<string> computersWithNoAutoUpdate = data.AD.GetComputersWithNoAutoUpdate();
            // An empty list gives false and the caller leaves this issue out.
            ret = computersWithNoAutoUpdate.Any();

            if (ret)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, computersWithNoAutoUpdate);
            }

            return ret;
        }
    }
}
