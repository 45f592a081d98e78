/*
 * Reports computers in data.AD that appear in GetComputerIdsWithPan or GetComputerIdsWithPii. The
 * two ID lists are merged into one set, and each ID is resolved to a computer name for the detail
 * items.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class SensitiveData : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SensitiveData;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.SensitiveData;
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
            return IL8NHelper._getstring(CATEGORY, "S28", "Sensitive data found");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S75", "Examples of sensitive data include information pertaining to credit card, driver's license, bank accounts, and other similar information. If a computer is lost or stolen, an attacker could potentially access sensitive data and use it for malicious purposes. Malware could also access and steal sensitive data, and unauthorized users could compromise the data. Sensitive data may be subject to legal and regulatory requirements, and failure to protect this data could result in legal and financial consequences. Strong access controls, encryption, and regular backups can help reduce the risk of security incidents.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // PopulateIssueDetail calls data.AD three ways without a null check, so this condition
            // must hold first.
            return data.AD != null;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool hasIssue = false;

            List<int> panComputerIDs = data.AD.GetComputerIdsWithPan();
            List<int> piiComputerIDs = data.AD.GetComputerIdsWithPii();

            // Union removes duplicates and keeps first-seen order. For example, [3, 5] and [5, 7]
            // give [3, 5, 7], so a computer found in both lists is listed once.
            var combinedComputers = panComputerIDs.Union(piiComputerIDs).ToList();

            // Emptiness is judged on IDs, before any name is looked up.
            hasIssue = combinedComputers.Any();
            if (hasIssue)
            {
                SetBaseIssueDetails(issueDetail);
                // Select is deferred, so GetComputerName runs for each ID as AddItemsToIssueDetail
                // enumerates the sequence. Two IDs that resolve to the same name both appear.
                AddItemsToIssueDetail(issueDetail, combinedComputers.Select(id => data.AD.GetComputerName(id)));
            }

            return hasIssue;
        }
    }
}
