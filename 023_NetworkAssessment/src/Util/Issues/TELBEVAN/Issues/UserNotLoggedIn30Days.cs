/*
 * Checks for enabled user accounts with no logon in the 30 days before the directory run date, by
 * querying the users table through the directory data's database. It builds a date cutoff string
 * and selects every user whose id is not among the recently active or disabled accounts. If any
 * rows come back, it sets the base issue details.
 */
using NetworkAssessment.IL8N;
using System;
using System.Data;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class UserNotLoggedIn30Days : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.UserNotLoggedIn30Days;
        }

        public override int GetIssueProbability()
        {
            return 30;
        }

        public override int GetIssueScore()
        {
            return 13;
        }

        public override int GetIssueSeverity()
        {
            return 30;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S10", "Potential Terminated Users with Enabled Login");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S48", "Enabled accounts that have not been used in over 30 days indicate these accounts may belong to ex-employees (or ex-vendors). Potential terminated employees are a security concern because they may have access to sensitive company information and systems that can be used for malicious purposes. Organizations should have a clear termination policy that includes revoking all system access and collecting company property.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            return false;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool contains = false;
            int count = 0;
            // The cutoff is runDate minus 30 days, written year-month-day with month and day
            // padded to two digits, so month 3 and day 7 become "03" and "07".
            DateTime dateTime = data.AD.runDate.AddDays(-30.0);
            string text = string.Empty + dateTime.Year + "-" + dateTime.Month.ToString().PadLeft(2, '0') + "-" + dateTime.Day.ToString().PadLeft(2, '0');
            // The inner query gathers users who logged on after the cutoff by either logon column,
            // or whose access is 'disabled', and the outer select returns everyone else. A user
            // with both logon columns null who is not disabled never lands in the inner set, since
            // SQL comparisons with null are not true, so that user is returned.
            string commandText = "id not in ( select id from  users where lastLogon > '" + text + "' or lastLogonTimestamp > '" + text + "' or access='disabled')";
            string commandText2 = "select * from users where " + commandText;
            DataTable dataTable = new DataTable();

            data.AD.db.GetDataTable(commandText2, ref dataTable);
            count = dataTable.Rows.Count;
            contains = dataTable.Rows.Count > 0;

            // Only the base details are set, so the detail carries no list of the matching
            // accounts.
            if (contains)
            {
                SetBaseIssueDetails(issueDetail);
            }

            return contains;
        }
    }
}
