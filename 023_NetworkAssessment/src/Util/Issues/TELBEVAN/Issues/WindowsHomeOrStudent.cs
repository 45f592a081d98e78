/*
 * Raises a system-configuration issue listing computers that the directory data reports as Windows
 * Home or Windows Education editions. PopulateIssueDetail fetches both groups, merges them, sorts
 * the combined list by computer name and adds it to issueDetail after the base details. This
 * happens only when the merged list is non-empty. Unlike its sibling issues, it checks data and
 * data.AD for null itself and returns false when either is missing.
 */
using NetworkAssessment.IL8N;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class WindowsHomeOrStudent : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.WindowsHomeStudent;
        }

        public override int GetIssueProbability()
        {
            return 30;
        }

        public override int GetIssueScore()
        {
            return 40;
        }

        public override int GetIssueSeverity()
        {
            return 65;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S2", "Using a Student Edition or Limited-Edition Windows OS");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S40", "Use of a student edition or limited edition of Windows OS may lead to lower security and performance. Pro and Enterprise versions of Windows include several built-in features such as BitLocker encryption, Remote Desktop, and Hyper-V virtualization. Most importantly encryption provides protection in the event of loss or theft. Consider upgrading to a Pro or Enterprise version or implementing alternative methods to provide encryption and other enterprise class features.");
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
            bool contains = false;
            List<Computer> windowsHomeComputers = new List<Computer>();
            List<Computer> windowsEducationComputers = new List<Computer>();
            List<Computer> list = new List<Computer>();

            // These null checks let this method run safely even when IsApplicable was not called
            // first.
            if (data != null)
            {
                if (data.AD != null)
                {
                    windowsHomeComputers = data.AD.GetWindowsHomeComputers();
                    windowsEducationComputers = data.AD.GetWindowsEducationComputers();

                    List<Computer> list2 = new List<Computer>();
                    // The two results are concatenated without removing duplicates, so a computer
                    // returned by both calls appears twice.
                    list2.AddRange(windowsHomeComputers);
                    list2.AddRange(windowsEducationComputers);

                    if (list2.Count > 0)
                    {
                        contains = true;
                        // Sorting by Name mixes Home and Education machines into one alphabetical
                        // list instead of two groups.
                        list = list2.OrderBy((Computer x) => x.Name).ToList<Computer>();
                    }
                }
            }

            // When nothing matched, issueDetail is left untouched and false is returned.
            if (contains)
            {
                SetBaseIssueDetails(issueDetail);
                AddComputerToIssueDetail(issueDetail, list);
            }

            return contains;
        }
    }
}
