/*
 * Collects enabled users from each domain in data.AD whose PwdExpires flag is neither "true" nor
 * "n/a", or whose computed expiry comes out as "<never>". For each domain it gathers sorted active
 * and inactive users plus service account users. Each user is then either listed outright,
 * skipped, or given an expiry worked out from the domain maximum age or a matching password
 * setting. IsApplicable returns false for any data. PopulateIssueDetail sets only the base
 * details, so its return value carries the outcome.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util.Issues.TELBEVAN;
using NetworkAssessment.Util.Issues.TELBEVAN.Issues;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class PasswordNeverExpires : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.PasswordNeverExpires;
        }

        public override int GetIssueProbability()
        {
            return 30;
        }

        public override int GetIssueScore()
        {
            return 30;
        }

        public override int GetIssueSeverity()
        {
            return 30;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S11", "Insecure Password Policy - User password set to never expire");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S49", "Passwords set to never expire are a security concern as they increase the risk of unauthorized access through various means, such as phishing attacks or password leaks, and can reduce the effectiveness of passwords as a security measure. Limiting the age of passwords protects against breaches where old passwords are exposed.");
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
            bool hasIssue = false;

            List<string> lineItems = new List<string>();

            // The count is read once for all domains. When it is zero, no password setting is
            // consulted and isInfinite is cleared for every user that reaches the expiry branch.
            int passwordSettingsCount = data.AD.GetPasswordSettingsCount();

            foreach (SqlDomain domain in data.AD.domains)
            {
                List<User> active_users = new List<User>();
                List<User> inactive_users = new List<User>();
                bool isInfinite = false;
                // A negative domain maxPwdAge marks the domain as infinite. isInfinite is declared
                // per domain, so a value cleared while handling one user stays cleared for later
                // users of the same domain.
                if (domain.maxPwdAge.ToString().StartsWith("-"))
                {
                    isInfinite = true;
                }

                var timeInDays = string.Empty;
                var passwordSettings = data.AD.GetPasswordSettings(domain.id);
                // Users are split into the active and inactive lists through ref. The following
                // call then adds service account users to the same two lists before they are
                // merged.
                data.AD.GetSortedUsersForDomain(domain.id, ref active_users, ref inactive_users, data.AD.runDate, false);
                global::NetworkAssessment.Reports.NetworkAssessmentReports.WindowsServiceAccountReport2.AddActiveInactiveServiceAccountUsers(data.AD, domain, ref active_users, ref inactive_users, true, false);

                active_users.AddRange(inactive_users);
                foreach (User user in active_users)
                {
                    // Any value other than "enabled", in any letter case, skips the user, so
                    // disabled accounts never reach the tests below.
                    if (!user.Enabled.ToLower().Equals("enabled"))
                        continue;
                    // "n/a" skips the user. A null PwdExpires falls through to the final else
                    // branch and is listed.
                    if (user.PwdExpires!= null && user.PwdExpires.ToLower() == "n/a")
                        continue;
                    if (user.PwdExpires != null && user.PwdExpires.ToLower() == "true")
                    {
                        timeInDays = string.Empty;

                        DateTime passwordDate = new DateTime();
                        var maxPwdAge = domain.maxPwdAge;
                        if (passwordSettingsCount > 0)
                        {
                            // A maximumpasswordage that does not parse throws out of the whole
                            // settings loop. The empty catch keeps whatever maxPwdAge and
                            // isInfinite held at that point.
                            try
                            {
                                foreach (var passwordSetting in passwordSettings)
                                {
                                    // A setting that names the user's distinguished name directly
                                    // wins and stops the search; unlike the group branch, it
                                    // leaves isInfinite unchanged.
                                    if (passwordSetting.appliesTo.Contains(user.distinguishedname))
                                    {
                                        // The value is read as ticks and negated. For example,
                                        // -36288000000000 ticks is -42 days and becomes +42 days,
                                        // which is later added to PwdLastSet.
                                        long maximumpasswordage = Int64.Parse(passwordSetting.maximumpasswordage);
                                        maxPwdAge = new TimeSpan(maximumpasswordage);
                                        maxPwdAge = -maxPwdAge;
                                        break;
                                    }
                                    else
                                    {
                                        // MemberOf is stripped of spaces and split on commas. A
                                        // setting applies when any resulting piece contains one of
                                        // its appliesTo entries.
                                        List<string> memberofs = user.MemberOf.Replace(" ", String.Empty).Split(new char[] { ',' }).ToList();
                                        foreach (string appliesTo in passwordSetting.appliesTo)
                                        {
                                            if (memberofs.Exists(x => x.Contains(appliesTo)))
                                            {
                                                long maximumpasswordage = Int64.Parse(passwordSetting.maximumpasswordage);
                                                maxPwdAge = new TimeSpan(maximumpasswordage);
                                                maxPwdAge = -maxPwdAge;
                                                isInfinite = false;
                                                // This break leaves only the appliesTo loop. The
                                                // outer loop moves on to the next setting, which can
                                                // replace maxPwdAge again.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // Without password settings the domain flag is ignored. The date step
                            // below also needs settings, so timeInDays stays empty and the user is
                            // not listed.
                            isInfinite = false;
                        }

                        if (isInfinite)
                        {
                            timeInDays = "<never>";
                        }
                        else
                        {
                            if (passwordSettingsCount > 0)
                            {
                                try
                                {
                                    // The expiry is PwdLastSet plus the chosen age, formatted by
                                    // TryConvertDateFormat. An unparsable PwdLastSet lands in the
                                    // catch and counts as "<never>".
                                    passwordDate = DateTime.Parse(user.PwdLastSet).Add(maxPwdAge);
                                    var runTime = data.AD.runDate;
                                    if (runTime.Year < 2000)
                                    {
                                        runTime = DateTime.Now;
                                    }
                                    timeInDays = IL8NHelper.TryConvertDateFormat(passwordDate);
                                }
                                catch (Exception)
                                {
                                    timeInDays = "<never>";
                                }
                            }
                        }

                        // In both branches a user is listed only when timeInDays is "<never>"; a
                        // computed date or an empty value skips the user.
                        if (user.Enabled == "disabled")
                        {
                            if (timeInDays == "<never>")
                            {
                                lineItems.Add(user.UserName + " / " + user.DisplayName);
                            }
                            else
                                continue;
                        }
                        else
                        {
                            if (timeInDays == "<never>")
                            {
                                lineItems.Add(user.UserName + " / " + user.DisplayName);
                            }
                            else
                                continue;
                        }
                    }
                    else
                    {
                        // PwdExpires here is neither "true" nor "n/a", for example "false" or
                        // null, so the user is listed without further checks.
                        lineItems.Add(user.UserName + " / " + user.DisplayName);
                    }
                }
            }

            // Only the base details are set; whether any user was collected decides the return
            // value.
            hasIssue = lineItems.Any();
            if (hasIssue)
            {
                SetBaseIssueDetails(issueDetail);
            }

            return hasIssue;
        }
    }
}
