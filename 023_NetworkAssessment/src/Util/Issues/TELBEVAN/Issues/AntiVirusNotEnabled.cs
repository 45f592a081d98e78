/*
 * Reports computers whose antivirus is not turned on, under endpoint protection, whenever
 * assessment data is loaded. PopulateIssueDetail takes the ids of every stored computer and passes
 * them, with the saved services list, to General.AntiVirusNotEnabled. It then cuts each returned
 * message down to a computer name and adds those names to the detail.
 */
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class AntiVirusNotEnabled : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory() => TELBEVANIssueUtil.Category.EndpointProtection;

        public override Issue.TELBEVANIssueType GetIssueType() => Issue.TELBEVANIssueType.AntiVirusNotEnabled;

        public override int GetIssueProbability() => 100;

        public override int GetIssueScore() => 92;

        public override int GetIssueSeverity() => 100;

        public override string GetIssueTitle() => IL8N.IL8NHelper._getstring(CATEGORY, "S18", "Antivirus not turned on");
        public override string GetIssueText() => IL8N.IL8NHelper._getstring(CATEGORY, "S56", "Not having antivirus software turned on is a significant security threat, as it leaves systems and networks vulnerable to malware and other malicious attacks. Antivirus software continuously monitors the system for potential threats and removes any detected threats. Attackers can easily infiltrate a system and compromise its security, steal sensitive information, modify or delete files, or launch further attacks if antivirus software is not turned on. Ensuring that antivirus software is turned on and running continuously, along with regular updates, is crucial to mitigate the risk of security breaches.");

        public override string GetIssueRecommendation() => "Issue Recommendation To Be Specified";

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data) => data.AD != null;

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool ret = false;

            // The condition 'id > 0' admits every computer with a positive id, so no operating
            // system is filtered out here.
            List<int> computerIds = data.AD.GetComputerIds("id > 0");

            // Antiv Not Enabled
            List<int> issueComputerIdsEnabled = new List<int>();
            // Each returned string is a message for one computer; the names are pulled out of
            // these strings below.
            List<string> avNotEnabled = General.AntiVirusNotEnabled(data.AD, computerIds, data.savedServices, ref issueComputerIdsEnabled);
            ret = avNotEnabled.Any();
            if (ret)
            {
                // Keeps the text between 'Computer: ' and the next line break, e.g. a message
                // holding 'Computer: PC-01' followed by a newline yields 'PC-01'.
                List<string> avItems = avNotEnabled.Select(s => Utility.GetStringBetween(s, "Computer: ", System.Environment.NewLine)).ToList();
                // Base fields are set only when something was found, so an unaffected run leaves
                // the detail empty.
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, avItems);
            }

            return ret;
        }
    }
}
