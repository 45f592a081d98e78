/*
 * Raises an application issue for unsupported Microsoft Office installs found in the directory
 * data. PopulateIssueDetail first narrows the computers with
 * GetComputersIncludedByRunDatePartsBase. It then has the directory data build text line items for
 * unsupported Office on only those computers. If at least one line comes back, it sets the base
 * details and adds the lines as items. IsApplicable requires data.AD, which PopulateIssueDetail
 * uses without checking.
 */
using NetworkAssessment.IL8N;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class UnsupportedOffice : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.Application;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.UnsupportedOffice;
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
            return IL8NHelper._getstring(CATEGORY, "S15", "Using unsupported software versions of Microsoft Office is a security threat");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S53", "Using unsupported software versions of Microsoft Office poses a security threat as unsupported software no longer receives security updates, leaving it vulnerable to known and unknown security vulnerabilities. Attackers can exploit these vulnerabilities to gain unauthorized access, steal data, or compromise the entire network. Organizations should upgrade to the latest version of Microsoft Office or a supported version and have policies to regularly check for software updates and apply them promptly to reduce the risk of security breaches.");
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

            List<string> list = new List<string>();
            List<int> executionProblemList = new List<int>();
            // This narrowed list is what gets checked, so computers left out by this call can
            // never appear in the issue.
            List<Computer> list2 = data.AD.GetComputersIncludedByRunDatePartsBase();

            // The directory data returns ready-made text lines, so the issue detail receives
            // strings instead of Computer objects.
            list = data.AD.GetUnsupportedOfficeIssueLineItems(ref executionProblemList, list2);

            contains = list.Any();

            if (contains)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, list);
            }

            return contains;
        }
    }
}
