/*
 * Reports computers with no antivirus installed, under endpoint protection, whenever assessment
 * data is loaded. PopulateIssueDetail sends every computer id and the saved services list to
 * General.AntiVirusNotInstalled. It reduces each returned message to the name after 'Computer: '
 * and records those names on the detail.
 */
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class AntiVirusNotInstalled : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory() => TELBEVANIssueUtil.Category.EndpointProtection;

        public override Issue.TELBEVANIssueType GetIssueType() => Issue.TELBEVANIssueType.AntiVirusNotInstalled;

        public override int GetIssueProbability() => 100;

        public override int GetIssueScore() => 94;

        public override int GetIssueSeverity() => 100;

        public override string GetIssueTitle() => IL8N.IL8NHelper._getstring(CATEGORY, "S17", "Antivirus not installed");
        public override string GetIssueText() => IL8N.IL8NHelper._getstring(CATEGORY, "S55", "Not having antivirus software installed is a security threat as it leaves systems and networks vulnerable to malware, viruses and other malicious attacks. Antivirus software identifies and removes potential threats by scanning files and programs. Without antivirus software, attackers can compromise system security, steal sensitive information, modify or delete files, or launch further attacks. Installing reputable antivirus software and updating it regularly is crucial to mitigate the risk of security breaches.");

        public override string GetIssueRecommendation() => "Issue Recommendation To Be Specified";

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data) => data.AD != null;

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool ret = false;

            // Unlike the up-to-date check, servers are not excluded here; every computer with a
            // positive id is examined.
            List<int> computerIds = data.AD.GetComputerIds("id > 0");

            // Antiv Not Installed
            List<int> issueComputerIdsInstalled = new List<int>();
            List<string> avNotInstalled = General.AntiVirusNotInstalled(data.AD, computerIds, data.savedServices, ref issueComputerIdsInstalled);
            // False when no computer is affected, so the caller drops the issue.
            ret = avNotInstalled.Any();
            if (ret)
            {
                // The name is the text following 'Computer: ' up to the line break; a message
                // reading 'Computer: HOST-7' then a newline gives 'HOST-7'.
                List<string> avItems = avNotInstalled.Select(s => Utility.GetStringBetween(s, "Computer: ", System.Environment.NewLine)).ToList();
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, avItems);
            }

            return ret;
        }
    }
}
