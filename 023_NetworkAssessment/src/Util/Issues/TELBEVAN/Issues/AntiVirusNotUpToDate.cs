/*
 * Reports workstations whose antivirus is out of date, under endpoint protection, whenever
 * assessment data is loaded. PopulateIssueDetail first narrows the computer list to machines that
 * do not look like servers. It then passes those ids and the saved services list to
 * General.AntiVirusNotUpToDate and turns each returned message into a computer name for the
 * detail.
 */
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class AntiVirusNotUpToDate : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory() => TELBEVANIssueUtil.Category.EndpointProtection;

        public override Issue.TELBEVANIssueType GetIssueType() => Issue.TELBEVANIssueType.AntiVirusNotUpToDate;

        public override int GetIssueProbability() => 100;

        public override int GetIssueScore() => 90;

        public override int GetIssueSeverity() => 100;

        public override string GetIssueTitle() => IL8N.IL8NHelper._getstring(CATEGORY, "S19", "Antivirus not up to date");
        public override string GetIssueText() => IL8N.IL8NHelper._getstring(CATEGORY, "S57", "Not having up-to-date antivirus software is a security threat because it leaves systems and networks vulnerable to the latest threats. Antivirus software is designed to detect and remove known threats, and updates are regularly released to address new vulnerabilities and emerging threats. Attackers can exploit known vulnerabilities and compromise system security if antivirus software is not up-to-date. To mitigate the risk of security breaches, organizations should ensure that antivirus software is regularly updated with the latest virus definitions and software updates.");

        public override string GetIssueRecommendation() => "Issue Recommendation To Be Specified";

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data) => data.AD != null;

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool ret = false;

            // A computer is left out when any one of os, osVersionFromRegistry or caption is
            // non-null and contains both 'win' and 'server'. For example, a caption of 'windows
            // server 2019' excludes the machine even if os is null, while 'windows 10 pro' keeps
            // it. Only this antivirus check narrows the list this way; the not-enabled and
            // not-installed checks use every positive id.
            List<int> computerIds = data.AD.GetComputerIds("id > 0 and not ((os like '%win%' and os like '%server%' and os not null) or (osVersionFromRegistry like '%win%' and osVersionFromRegistry like '%server%' and osVersionFromRegistry not null) or (caption like '%win%' and caption like '%server%' and caption not null))");

            // Antiv Not Up to Date
            List<int> issueComputerIdsUpToDate = new List<int>();
            List<string> avNotUpToDate = General.AntiVirusNotUpToDate(data.AD, computerIds, data.savedServices, ref issueComputerIdsUpToDate);
            // With servers removed, a network made only of servers yields an empty id list and so
            // no issue.
            ret = avNotUpToDate.Any();
            if (ret)
            {
                // Extracts the computer name from each message, e.g. 'Computer: WS-12' followed by
                // a newline gives 'WS-12'.
                List<string> avItems = avNotUpToDate.Select(s => Utility.GetStringBetween(s, "Computer: ", System.Environment.NewLine)).ToList();
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, avItems);
            }

            return ret;
        }
    }
}
