/*
 * Raises a patching issue for computers whose last recorded Windows Update check is at least 15
 * whole days older than the directory run date. PopulateIssueDetail walks every computer name
 * keyed by id and reads each one's last check time from the TELBEVAN scans. Computers older than
 * the limit are collected by name. The base details and the name list are written to issueDetail
 * only when at least one computer qualifies.
 */
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class UpdatesNotPerformed : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.Patching;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.UpdatesNotPerformed;
        }

        public override int GetIssueProbability()
        {
            return 65;
        }

        public override int GetIssueScore()
        {
            return 80;
        }

        public override int GetIssueSeverity()
        {
            return 100;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S22", "Check for updates not performed in over 15 days");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S60", "Not installing emergency security updates in a timely manner is a security concern because it increases the risk of attackers exploiting known, and zero-day, vulnerabilities. Not checking for updates regularly can leave systems and networks exposed to threats such as unauthorized access, data theft, and malware attacks. To mitigate this risk, organizations should prioritize timely installation of important security updates and establish policies and procedures to ensure that updates are installed promptly.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }
        
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // Needs directory data that also has TELBEVAN scans, because the last-check times are read
            // from those scans.
            return data.AD != null && data.AD.HasTELBEVANScans();
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool contains = false;

            List<string> computerList = new List<string>();
            // Computers with no recorded check time are skipped, not flagged, so missing scan data
            // never raises this issue.
            Dictionary<int, string> allComputerNames = data.AD.GetAllComputerNames();
            foreach (KeyValuePair<int, string> computer in allComputerNames)
            {
                DateTime? lastUpdateCheck = data.AD.GetLastWindowsUpdateCheckTimeTELBEVAN(computer.Key);

                if (lastUpdateCheck != null)
                {
                    // Days is the whole-day part of the span. A check 14 days and 23 hours before
                    // runDate counts as 14 and passes, while one 15 days and 2 hours before counts
                    // as 15 and is flagged. A check time after runDate gives a negative span and
                    // is never flagged.
                    TimeSpan span = data.AD.runDate - (DateTime)lastUpdateCheck;
                    bool updateTimeWithin15days = span.Days < 15;
                    if (!updateTimeWithin15days)
                    {
                        computerList.Add(computer.Value);
                    }
                }
            }

            contains = computerList.Any();

            if (contains)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, computerList);
            }

            return contains;
        }
    }
}
