/*
 * Reports the protocol entries that data.SA returns from its protocol leakage port list. The test
 * itself lives in GetProtocolsFromProtocolLeakagePortList; this class supplies fixed ratings,
 * localized texts and the handoff to issueDetail.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class UnrestrictedOutboundTraffic : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.NetworkVulnerability;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.UnrestrictedOutboundTraffic;
        }

        public override int GetIssueProbability()
        {
            return 30;
        }

        public override int GetIssueScore()
        {
            return 35;
        }

        public override int GetIssueSeverity()
        {
            return 30;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S30", "Unrestricted outbound system traffic");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S77", "During security testing, we were able to connect to unknown servers and send data outbound. Unrestricted outbound system traffic can be a security risk as malware or other malicious software can use it to communicate with external servers and exfiltrate sensitive data or receive further instructions. Attackers can establish unauthorized connections to command-and-control servers and potentially compromise the system. It can also allow data to be sent outside of the organization without proper authorization or monitoring. Restricting outbound system traffic through network firewalls, access control policies, and security monitoring can help prevent unauthorized access and data exfiltration, reducing the risk of security incidents.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // PopulateIssueDetail calls data.SA directly, so a null data.SA must be excluded here.
            return data.SA != null;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool hasIssue = false;

            // The returned results are tested with Any and then passed on as the item list.
            var results = data.SA.GetProtocolsFromProtocolLeakagePortList();

            // Any entry at all means the issue holds; no count threshold applies.
            hasIssue = results.Any();
            if (hasIssue)
            {
                // Base details go in first, then the returned entries as the item list.
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, results);
            }

            return hasIssue;
        }
    }
}
