using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

using NetworkAssessment.Survey.Util;

#pragma warning disable 0169


#region Issue Detail Builder

namespace NetworkAssessment
{
    public partial class Issue
    {
      
        /// <summary>
        /// The detail is taken by ref but only its fields are assigned, never the reference itself,
        /// so the caller's object carries the results. issueDetail.IssueType must already be set
        /// because it picks the case; oldIssueDetail may be null; savedServices is handed unchanged
        /// to the anti-virus, anti-spyware and backup helpers. Because the return value is read
        /// from Score alone, a detail that arrives with Score zero comes back false unless its case
        /// fires. Cases with no try block of their own, such as InsecureWifi, HomeEdition or
        /// TerminatedLoginAttempt, let their exceptions leave this method.
        /// </summary>
        public static bool HasIssue(ref HipaaIssueDetail issueDetail, AssessmentData data, SecurityAssessment sa, Survey.Model.Survey onsiteSurvey, Survey.Model.Survey securityExceptionWorksheet, Survey.Model.Survey computerIdentificationWorksheet, Survey.Model.Survey inactiveComputerIdentificationWorksheet, Survey.Model.Survey networkShareSurvey, Survey.Model.Survey userIdentificationWorksheet, List<WifiScan> wifiScans, Openvas.OpenVasBuilder externalScansList, HipaaIssueDetail oldIssueDetail, String[] savedServices, bool forBrivolorSnapshotReport = false)
        {
            // With the snapshot flag set, types listed in
            // hipaaBrivolorSnapshotReportIssueBlacklist are rejected before any survey, scan or
            // database read, and issueDetail is left exactly as it came in.
            if (forBrivolorSnapshotReport)
            {
                if (hipaaBrivolorSnapshotReportIssueBlacklist.Contains(issueDetail.IssueType) == true)
                {
                    return false;
                }
            }


            // Collects the plain text of every run in the previous detail's additional
            // information, one entry per Text element, so a run holding two Text pieces yields two
            // entries. With oldIssueDetail null the list stays empty and every carry-over loop
            // below adds nothing.
            List<String> oldIssueParts = new List<string>();
            if (oldIssueDetail != null)
            {
                foreach (var add in oldIssueDetail.AdditionalInformationRuns)
                {
                    Independentsoft.Office.Word.RunContentCollection rcc = add.Content;
                    foreach (var rc in rcc)
                    {
                        // A run's content can hold elements other than Text; only Text exposes a
                        // Value, so anything else is skipped instead of being cast.
                        if (rc is Independentsoft.Office.Word.Text)
                        {
                            Independentsoft.Office.Word.Text t = (Independentsoft.Office.Word.Text)rc;
                            oldIssueParts.Add(t.Value);
                        }
                    }
                }
            }


            // Each worksheet can be stored either as table topics whose rows carry Cells and Tags,
            // or as one topic per item found by an ID such as USERIDENTIFICATION or CI_1000. These
            // flags are worked out once here, and the worksheet-driven cases branch on them to
            // read either a column index of a row or the response of a topic.
            bool isUserSurveyTabular = Survey.Util.SurveyHelper.IsSurveyTabular(userIdentificationWorksheet);
            bool isComputerIdSurveyTabular = Survey.Util.SurveyHelper.IsSurveyTabular(computerIdentificationWorksheet);
            bool isNetworkShareSurveyTabular = Survey.Util.SurveyHelper.IsSurveyTabular(networkShareSurvey);
            bool isInactiveComputerSurveyTabular = Survey.Util.SurveyHelper.IsSurveyTabular(inactiveComputerIdentificationWorksheet);

            // Only the case matching issueDetail.IssueType runs. A case whose condition fails, and
            // any type with no case, leave every field of issueDetail as it was, which is what
            // lets the Score test at the end report no issue for a fresh detail.
            switch (issueDetail.IssueType)
            {
#region HIPAA
                // Fires when the database reports at least one unsupported operating system,
                // listing each affected computer and carrying over previous lines that no longer
                // match a current one.
                case HipaaIssueType.UnsupportedOs:
                    try
                    {
                        int osTotals = 0;
                        int supportTrue = 0;
                        int supportFalse = 0;
                        int branch2000 = 0;
                        // The four counters are filled by reference and only supportFalse is read:
                        // a supportFalse of 2 raises the issue, while 0 leaves the detail
                        // untouched unless DEBUG is on.
                        data.GetOsSupportedCounts(ref osTotals, ref supportTrue, ref supportFalse, ref branch2000);

                        if (supportFalse > 0 || DEBUG)
                        {
                            // IssueCodeId is assigned before Categories because
                            // GetIssueCategoryByIssueCodeId looks the categories up by that code;
                            // reversing the two assignments would look up whatever code the detail
                            // held before.
                            issueDetail.IssueCodeId = "UnsupportedOs";
                            issueDetail.Probability = 98;
                            issueDetail.Score = 97;
                            issueDetail.Severity = 95;
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S55", "Unsupported operating systems");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(category, "S58", "Computers found using an operating system that is no longer supported. Unsupported operating systems no longer receive vital security patches and present an inherent risk.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S59", "Upgrade or replace computers with operating systems that are no longer supported.");

                            // Each unsupported computer gives one extra-information line through
                            // the Computer overload of AddExtraInformation, in the order the
                            // database returns them.
                            List<Computer> unsupportedOsComputers = data.GetUnsupportedOsComputers();
                            List<string> computerOSDetails = new List<string>();

                            foreach (Computer computer in unsupportedOsComputers)
                            {
                                AddExtraInformation(issueDetail, computer);
                                // The 'name / addresses / OS' string built here is not shown in
                                // the report; it only forms the list of current findings that
                                // previous lines are compared against.
                                computerOSDetails.Add(computer.Name + " / " + computer.IpAddresses + " / " + computer.osBestValue);
                            }

                            // A previous line is re-added only when ContainsIssueDetailNewLogic
                            // finds no counterpart for it among the current lines, and it is
                            // passed with the third argument true, unlike fresh findings, so a
                            // line already reported again is not listed twice.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(computerOSDetails, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are logged and the case ends, but fields assigned before the
                        // failure stay assigned: if the computer list throws after Score became
                        // 97, HasIssue still returns true with no computer lines.
                        ReportLogger.Log(ex);
                    }
                    break;
                // Decided by the on-site survey answer to OSS_FW1000 alone; the issue has no
                // per-item lines and no previous lines are carried over.
                case HipaaIssueType.NoExternalFirewall:
                    try
                    {
                        // The answer is upper-cased before comparison, so 'No', 'no' and 'NO' all
                        // raise the issue, while 'Yes' or an empty answer leaves the detail
                        // untouched unless DEBUG is on.
                        if (Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1000").ToUpper() == "NO" || DEBUG)
                        {
                            issueDetail.IssueCodeId = "NoExternalFirewall";
                            issueDetail.Probability = 98;
                            issueDetail.Score = 95;
                            issueDetail.Severity = 95;
                            issueDetail.Cfr = "§164.308(a)(4)(ii)(B): " + IL8NHelper._getstring(category, "S126", "Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S127", "No External Firewall");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S128", "No external firewall was noted during this assessment. Firewalls provide the first line of defense against external malicious attacks.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S129", "Implement external perimeter protection through the use of an external firewall or alternative method.");

                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                case HipaaIssueType.FirewallDisabled:
					break;


                // Uses the users returned by UserNotLoggedIn30Days; each returned string becomes
                // one line, and an empty list raises nothing unless DEBUG is on.
                case HipaaIssueType.UserNotLoggedIn30Days:
                    try
                    {
                        List<string> usersNotLoggedInThirtyDays = Util.Issues.General.UserNotLoggedIn30Days(data);

                        if (usersNotLoggedInThirtyDays.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "UserNotLoggedIn30Days";
                            issueDetail.Probability = 10;
                            issueDetail.Score = 13;
                            issueDetail.Severity = 15;
                            issueDetail.Cfr = "§164.308(A)(3)(ii)(C): - " + IL8NHelper._getstring(category, "S130", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of, or other arrangement with, a workforce member ends or as required by determinations made as specified in a)(3)(ii)(B) of this section.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S60", "User has not logged on to domain in 30 days");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            // The issue text is joined from two separately keyed sentences with a
                            // space between them, so each sentence is looked up on its own in
                            // IL8NHelper._getstring.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S61", "Users have not logged on to domain in 30 days.") + " " + IL8NHelper._getstring(category, "S62", "A user that has not logged in for an extended period of time could be a former employee or vendor.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S63", "Disable or remove user accounts for users that have not logged on to active directory in 30 days.");

                            // oldLines repeats exactly what was added to the detail, giving the
                            // carry-over loop the current findings to compare each previous line
                            // against.
                            List<string> oldLines = new List<string>();
                            foreach (var i in usersNotLoggedInThirtyDays)
                            {
                                AddExtraInformation(issueDetail, i);
                                oldLines.Add(i);
                            }

                            // A previous user line stays in the report only when none of the
                            // current user lines is judged to match it by
                            // ContainsIssueDetailNewLogic.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                // Builds the list of worksheet accounts classified 'Service Account' whose
                // directory type is USER, then asks PasswordSetToNeverExpire for affected users
                // using those ids.
                case HipaaIssueType.PasswordExpiration:
                    try
                    {
                        List<int> usersWithServiceAccount = new List<int>();
                        // It is a service account, and its type is user
                        foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                        {
                            // Account Type is of type Service Account
                            if (t.Response == "Service Account" && t.Tags.Count > 0)
                            {
                                // Tag 0 carries the user id as text; a non-numeric value makes
                                // Convert.ToInt32 throw, which the outer catch logs, abandoning
                                // the whole case before any field is set.
                                int userid = Convert.ToInt32(t.Tags[0]);

                                // it is of type user
                                if (t.Tags[2] == "USER")
                                {
                                    // The same account can appear in more than one topic; this
                                    // check keeps each id once, so two topics tagged 42 leave 42
                                    // in the list a single time.
                                    if (usersWithServiceAccount.Contains(userid) == false)
                                    {
                                        usersWithServiceAccount.Add(userid);
                                    }
                                }
                            }
                        }

                        // The collected ids travel with the database to the helper, whose returned
                        // strings both decide the issue and become its lines.
                        List<string> userWithPasswordSetToNeverExpire = Util.Issues.General.PasswordSetToNeverExpire(data, usersWithServiceAccount);

                        if (userWithPasswordSetToNeverExpire.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "PasswordExpiration";
                            issueDetail.Probability = 30;
                            issueDetail.Score = 30;
                            issueDetail.Severity = 30;
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(D): " + IL8NHelper._getstring(category, "S131", "Password Management - Procedures for creating, changing, and safeguarding passwords.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S64", "User password set to never expire");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(category, "S65", "User accounts with passwords set to never expire present a risk of") + " " + IL8NHelper._getstring(category, "S66", "use by unauthorized users. They are more easily compromised than passwords that are") + " " + IL8NHelper._getstring(category, "S67", "routinely changed.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S68", "Investigate all accounts with passwords set to never expire and configure them to expire regularly.");

                            List<string> oldLines = new List<string>();
                            foreach (string user in userWithPasswordSetToNeverExpire)
                            {
                                AddExtraInformation(issueDetail, user);
                                oldLines.Add(user);
                            }

                            // Previous password lines are re-added only when no current line
                            // matches them under ContainsIssueDetailNewLogic, flagged with true.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                case HipaaIssueType.UserAddRemoveAuditing:
                    {
                        Dictionary<string, List<PolicySettingRow>> auditPolicyRows = sa.GetAuditPolicyRows();
                        Dictionary<string, List<PolicySettingRow>> securityOptionsRows = sa.GetSecurityOptionsRows();
                        Dictionary<string, List<PolicySettingRow>> userRightsAssignmentRows = sa.GetUserRightsAssignmentRows();
                        break;
                    }

                // Chains four helpers: service accounts typed USER from the worksheet, the
                // matching generic User records, names of computers classified 'Has ePHI', and
                // finally the share lines that tie those users to those computers. Only the last
                // list decides the issue, so an empty user or computer list ends in no issue
                // unless DEBUG is on.
                case HipaaIssueType.GenericLoginEphiShare:
                    try
                    {
                        List<int> userWithServiceAccount = Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Service Account", "USER");
                        List<User> userWithMatchingServiceAccount = Util.Issues.HIPAA.HipaaGeneral.GetGenericUsers(data, userWithServiceAccount);
                        List<string> computerWithePHI = Util.Issues.HIPAA.HipaaGeneral.GetComputerWithePHIComputerName(computerIdentificationWorksheet, data, "Has ePHI");
                        List<string> computerWithShares = Util.Issues.HIPAA.HipaaGeneral.GetComputerWithShares(userWithMatchingServiceAccount, computerWithePHI, data);

                        if (computerWithShares.Count > 0 || DEBUG)
                        {

                            issueDetail.IssueCodeId = "GenericLoginEphiShare";
                            issueDetail.Probability = 98;
                            issueDetail.Score = 85;
                            issueDetail.Severity = 98;
                            issueDetail.Cfr = "§164.308(A)(3) " + IL8NHelper._getstring(category, "S132", "Standard Workforce security - Implement policies and procedures to ensure that all members of its workforce have appropriate access to electronic protected health information, as provided under paragraph (a)(4) of this section, and to prevent those workforce members who do not have access under paragraph (a)(4) of this section from obtaining access to electronic protected health information.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S133", "Non-administrative generic logons have access to Network Share on system with ePHI");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S134", "Generic accounts which could be in use by multiple people cannot be properly restricted and should not have access to network shares with ePHI.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S135", "Remove access to Network Shares on systems with ePHI.");

                            // Shares are listed in the order the helper returned them, and each is
                            // also kept in oldLines for the carry-over comparison below.
                            List<string> oldLines = new List<string>();
                            foreach (String share in computerWithShares)
                            {
                                oldLines.Add(share);
                                AddExtraInformation(issueDetail, share);
                            }

                            // A previous share line is kept only when ContainsIssueDetailNewLogic
                            // finds no current share line for it.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                case HipaaIssueType.GenericLoginShare:
                    // Handled in GenericLoginEphiShare
                    break;
                #endregion

                // Raised when PasswordComplexity returns any message for the security assessment;
                // each message is shown as a line.
                case HipaaIssueType.PasswordComplexityNotEnabled:
                    try
                    {
                        List<string> messagesPasswordComplexity = Util.Issues.General.PasswordComplexity(sa);

                        if (messagesPasswordComplexity.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "PasswordComplexityNotEnabled";
                            issueDetail.Cfr = "§164.308(a)(5)(ii)(D): " + IL8NHelper._getstring(category, "S131", "Implementation Specifications: Password Management - Procedures for creating, changing, and safeguarding passwords.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S15", "Password complexity not enabled");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(category, "S16", "Enforcing password complexity limits the ability of an attacker to acquire a password through brute force.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S17", "Enable password complexity to assure that network user account passwords are secure.");
                            issueDetail.Probability = 90;
                            issueDetail.Score = 75;
                            issueDetail.Severity = 79;

                            List<string> oldLines = new List<string>();
                            foreach (string s in messagesPasswordComplexity)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            // Previous lines here are compared with List.Contains, which is exact
                            // and case-sensitive, unlike ContainsIssueDetailNewLogic used by most
                            // cases: a stored 'pc01' and a current 'PC01' count as different, so
                            // the old one is carried over as well.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!oldLines.Contains(oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // Lists the computers that GetComputerWithScreenLockoutTurnedOff returns from the
                // security assessment, one line per computer name.
                case HipaaIssueType.ScreenLockoutTurnedOff:
                    try
                    {
                        List<string> computersWithScreenLockoutOff = Util.Issues.General.GetComputerWithScreenLockoutTurnedOff(sa);

                        if (computersWithScreenLockoutOff.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "ScreenLockoutTurnedOff";
                            issueDetail.Cfr = "§164.312(a)(1) " + IL8NHelper._getstring(category, "S136", "Access Control - Implement technical policies and procedures for electronic information systems that maintain electronic protected health information to allow access only to those persons or software programs that have been granted access rights as specified in") + " §164.308(a)(4).";
                            issueDetail.Title = IL8NHelper._getstring(category, "S18", "Automatic screen lock not turned on.");
                            // The builder receives a single sentence, so Recommendation ends up
                            // equal to that localized text.
                            var sb = new StringBuilder();
                            sb.Append(IL8NHelper._getstring(category, "S137", "Enable automatic screen lock on the specified computers."));
                            issueDetail.Recommendation = sb.ToString();
                            issueDetail.Issue = IL8NHelper._getstring(category, "S20", "Automatic screen lock prevents unauthorized access when users leave their computers.");
                            issueDetail.Probability = 99;
                            issueDetail.Score = 94;
                            issueDetail.Severity = 99;

                            List<string> oldLines = new List<string>();
                            foreach (string computerName in computersWithScreenLockoutOff)
                            {
                                AddExtraInformation(issueDetail, computerName);
                                oldLines.Add(computerName);
                            }

                            // A previous computer line is re-added only when
                            // ContainsIssueDetailNewLogic finds no current computer name for it.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;


                // Flags computers whose password-protected screen saver waits longer than 900
                // seconds. The outer loop only decides whether any computer qualifies; the inner
                // loop then lists all qualifying computers. No previous lines are carried over for
                // this issue.
                case HipaaIssueType.ScreenLockoutTooLong:
                    try
                    {
                        foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                        {
                            // 15 minutes = 60 seconds * 15
                            if ((csa.isScreenSaverSecure && csa.screenSaverTimeout > 900) || DEBUG)
                            {
                                // A timeout of 1200 seconds (20 minutes) qualifies; exactly 900
                                // does not, since the test is strictly greater, and a computer
                                // without a secure screen saver is not listed. Under DEBUG the
                                // first computer triggers the issue even if none exceeds the
                                // limit, and the inner loop may then add no lines.
                                issueDetail.IssueCodeId = "ScreenLockoutTooLong";
                                issueDetail.Cfr = "§164.312(a)(1) " + IL8NHelper._getstring(category, "S136", "Access Control - Implement technical policies and procedures for electronic information systems that maintain electronic protected health information to allow access only to those persons or software programs that have been granted access rights as specified in") + " §164.308(a)(4).";
                                issueDetail.Title = IL8NHelper._getstring(category, "S138", "Lockout time is > 15 minutes");
                                var sb = new StringBuilder();
                                // Recommendation becomes the localized sentence followed by ': ';
                                // the computer lines go to the extra information, not into this
                                // builder.
                                sb.Append(IL8NHelper._getstring(category, "S139", "Reduce screen lockout to 15 minutes or less on the following computers (significantly less for computers in guest areas)") + ": ");
                                foreach (ComputerSecurityAssessment csa2 in sa.ComputerList)
                                {
                                    if ((csa2.isScreenSaverSecure && csa2.screenSaverTimeout > 900))
                                    {
                                        AddExtraInformation(issueDetail, csa2.computerName + " / " + csa2.ipAddresses + " / " + csa2.os);
                                    }
                                }
                                issueDetail.Recommendation = sb.ToString();
                                issueDetail.Issue = IL8NHelper._getstring(category, "S23", "Even though screen lockout has been activated, extensive lockout times may lead to authorized access when users leave their computers.");
                                issueDetail.Probability = 90;
                                issueDetail.Score = 87;
                                issueDetail.Severity = 88;

                                // This break leaves the outer foreach, not the switch, so the
                                // fields are set once no matter how many computers qualify.
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // Combines two sources of generic accounts: domain users from the worksheet's
                // Generic and Service Account entries typed USER, and local accounts from the same
                // two classifications typed LOCAL.
                case HipaaIssueType.GenericLogins:
                    try
                    {
                        List<int> doNotExcludeServiceAccounts = Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Service Account", "USER");
                        List<int> doExcludeServiceAccounts = Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Service Account", "LOCAL");
                        List<int> doNotExcludeGenericAccounts = Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Generic Account", "USER");
                        List<int> doExcludeGenericAccounts = Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Generic Account", "LOCAL");
                        // Both result lists go into one list, domain entries first and local
                        // entries after, and either alone is enough to raise the issue.
                        List<string> genericUsers = new List<string>();
                        genericUsers.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetGenericUsers(data, doNotExcludeGenericAccounts, doNotExcludeServiceAccounts));
                        genericUsers.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetGenericLocalAccounts(data, doExcludeGenericAccounts, doExcludeServiceAccounts));

                        if (genericUsers.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "GenericLogins";
                            issueDetail.Cfr = "§164.308(a)(1)(ii)(D): " + IL8NHelper._getstring(category, "S140", "Information System Activity Review - Implement procedures to regularly review records of information system activity, such as audit logs, access reports and security tracking reports.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S141", "Use of generic logins");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S142", "Evaluate the necessity of generic logins and reduce their use when possible.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S143", "While not inherently a risk, the use of generic logins (logins used by more than one person or anonymous individuals) should be discouraged.");
                            // All three values are 1, the lowest non-zero weight; the issue ranks
                            // at the bottom yet still makes HasIssue return true because Score is
                            // above zero.
                            issueDetail.Probability = 1;
                            issueDetail.Score = 1;
                            issueDetail.Severity = 1;

                            List<string> oldLines = new List<string>();
                            foreach (String users in genericUsers)
                            {
                                AddExtraInformation(issueDetail, users);
                                oldLines.Add(users);
                            }

                            // A previous generic-login line survives only when none of the current
                            // lines matches it under ContainsIssueDetailNewLogic.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;


                // Reports ePHI computers whose 'Audit Object Access' policy is off. Outside the
                // snapshot report the ePHI set is built from the computer worksheet; in the
                // snapshot report every computer in the security assessment is checked.
                case HipaaIssueType.EphiComputerWithoutObjectLogging:
                    try
                    {
                        // Despite its name this list holds upper-cased computer names, the keys
                        // returned by GetComputers, because the filter further down compares it
                        // with csa.computerName.
                        List<string> computersIdsWithePHI = new List<string>();
                        List<string> computersWithAuditLogging = new List<string>();
                        bool atLeastOneComputerSet = true;
                        List<string> popupAdditionalLines = new List<string>();

                        if (forBrivolorSnapshotReport)
                        {
                            // we can ignore this since we will use sa
                        }
                        else
                        {
                            if (isComputerIdSurveyTabular)
                            {
                                // In table form the classification sits in column index 5, the
                                // sixth cell, so rows with five cells or fewer are ignored.
                                foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicsWithStyle(computerIdentificationWorksheet, Survey.Util.SurveyHelper.TopicStyle.Table))
                                {
                                    if (t.Table != null && t.Table.Rows != null)
                                    {
                                        foreach (Survey.Model.InformTableRow itr in t.Table.Rows)
                                        {
                                            if (itr.Cells != null && itr.Cells.Count > 5)
                                            {
                                                string cellValue = itr.Cells[5].Value.ToString();

                                                // Tag 0 carries the computer id; a row without tags
                                                // cannot be mapped to a computer and is passed over.
                                                if (itr.Tags.Count == 0)
                                                {
                                                    continue;
                                                }
                                                try
                                                {
                                                    if (cellValue != "Has ePHI")
                                                    {
                                                        continue;
                                                    }
                                                    int computerId = Convert.ToInt32(itr.Tags[0]);
                                                    // The id is written into the filter as an integer,
                                                    // and GetComputers returns the matching records
                                                    // keyed by computer name.
                                                    Dictionary<string, int> computerRecord = data.GetComputers(" id = " + computerId.ToString());
                                                    foreach (var key in computerRecord.Keys)
                                                    {
                                                        // Names are upper-cased and stored once, e.g. 'pc01'
                                                        // becomes 'PC01', so a security-assessment entry
                                                        // named 'Pc01' matches later.
                                                        if (!computersIdsWithePHI.Contains(key.ToUpper()))
                                                        {
                                                            computersIdsWithePHI.Add(key.ToUpper());
                                                        }
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    // Gracefully
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // In topic form each CI_1000 topic stands for one computer: its
                                // selected choice holds the classification and tag 0 the id,
                                // handled the same way as a table row.
                                foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicWithId(computerIdentificationWorksheet, "CI_1000"))
                                {
                                    if (t.Tags.Count == 0)
                                    {
                                        continue;
                                    }
                                    try
                                    {
                                        if (t.GetSelectedChoice() != "Has ePHI")
                                        {
                                            continue;
                                        }
                                        int computerId = Convert.ToInt32(t.Tags[0]);
                                        Dictionary<string, int> computerRecord = data.GetComputers(" id = " + computerId.ToString());
                                        foreach (var key in computerRecord.Keys)
                                        {
                                            if (!computersIdsWithePHI.Contains(key.ToUpper()))
                                            {
                                                computersIdsWithePHI.Add(key.ToUpper());
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // Gracefully
                                    }
                                }
                            }
                        }

                        // Use SecurityAssesment for all computer list
                        foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                        {
                            // skip computers that are not in the ePHI list
                            if (forBrivolorSnapshotReport == false && !computersIdsWithePHI.Contains(csa.computerName.ToUpper()))
                            {
                                // Outside the snapshot report, computers whose upper-cased name is
                                // not in the ePHI set are skipped; a computer named 'pc01' matches
                                // the stored 'PC01'.
                                continue;
                            }
                            // GetPolicySettingRows fills this map by reference, keyed by policy
                            // name, with the rows for that policy as its value.
                            Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
                            if (csa != null)
                            {
                                // When raw auditpolOutput text exists it is passed as an extra
                                // argument; otherwise only the stored auditPolicy is used to build
                                // the rows.
                                if (String.IsNullOrEmpty(csa.auditpolOutput))
                                {
                                    sa.GetPolicySettingRows(csa.computerName, csa.auditPolicy, ref rows);
                                }
                                else
                                {
                                    sa.GetPolicySettingRows(csa.computerName, csa.auditPolicy, ref rows, csa.auditpolOutput);
                                }
                            }

                            foreach (string key in rows.Keys)
                            {
                                List<PolicySettingRow> policySettings = rows[key];

                                foreach (PolicySettingRow psr in policySettings)
                                {
                                    // Audit Object Access
                                    if (key.ToUpper() == "AUDIT OBJECT ACCESS")
                                    {
                                        // Settings are compared upper-cased, so 'No Auditing' and
                                        // 'Not Enabled' both mean object access is not audited on
                                        // this computer.
                                        if (psr.setting.ToUpper() == "NO AUDITING" || psr.setting.ToUpper() == "NOT ENABLED")
                                        {
                                            // The computer is looked up again in the database by
                                            // name; single quotes are doubled so a name such as
                                            // LAB'S-PC stays inside the quoted SQL literal as
                                            // LAB''S-PC.
                                            Dictionary<string, int> computerRecord = data.GetComputers(" name like '" + csa.computerName.Replace("'", "''") + "' ");

                                            foreach (var key2 in computerRecord.Values)
                                            {
                                                // Each database id found is expanded to its base
                                                // details and shown as 'name / addresses / OS
                                                // without version'.
                                                Computer c = data.GetComputerDetails(key2, AssessmentData.ComputerParts.Base);
                                                string l = c.Name + " / " + c.IpAddresses + " / " + c.osBestValueNoOsVersion;
                                                computersWithAuditLogging.Add(l);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The lines gathered above, not the ePHI set itself, decide the issue:
                        // ePHI computers that do audit object access contribute nothing.
                        if (computersWithAuditLogging.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "EphiComputerWithoutObjectLogging";
                            issueDetail.Cfr = "§164.312(b) " + IL8NHelper._getstring(category, "S144", "Audit controls. Implement hardware, software, and/or procedural mechanisms that record and examine activity in information systems that contain or use electronic protected health information.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S145", "Computer with ePHI does not have object level auditing on");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S146", "Evaluate the pros and cons of enabling object level access or ensure alternative methods for breach identification are in place.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S147", "Object level auditing helps identify users who have accessed files and other system resources. Object level auditing may impose an unacceptable performance impact") + " " + IL8NHelper._getstring(category, "S148", "and should be considered for use on high risk computers or environments.");
                            issueDetail.Probability = 10;
                            issueDetail.Score = 11;
                            issueDetail.Severity = 10;

                            List<string> oldLines = new List<string>();
                            foreach (string s in computersWithAuditLogging)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            // A previous line is carried over only when
                            // ContainsIssueDetailNewLogic finds no current line for it.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;


                // The values 10 and 30 are handed straight to TooManyDomainAdmins. The S70 and S71
                // texts state 30% in words, so changing the 30 here without them would leave the
                // report quoting the old figure.
                case HipaaIssueType.TooManyDomainAdmins:
                    try
                    {
                        List<string> adminsAndComputers = Util.Issues.General.TooManyDomainAdmins(data, 10, 30);

                        if (adminsAndComputers.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "TooManyDomainAdmins";
                            issueDetail.Cfr = "45 CFR §164.308(A)(3) - " + IL8NHelper._getstring(category, "S132", "Implement policies and procedures to ensure that all members of its workforce have appropriate access to electronic protected health information, as provided under paragraph (a)(4) of this section, and to prevent those workforce members who do not have access under paragraph (a)(4) of this section from obtaining access to electronic protected health information.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S69", "Significantly high number of Domain Administrators");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S70", "Evaluate the need to have more than 30% of users in the Domain Administrator group and limit administrative access to the minimum necessary.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S71", "More than 30% of the users are in the Domain Administrator group and have unfettered access to files and system resources.") + " " + IL8NHelper._getstring(category, "S72", "Compromised Domain Administrator accounts pose a higher threat than typical users and may lead to a breach.");
                            issueDetail.Probability = 60;
                            issueDetail.Score = 35;
                            issueDetail.Severity = 15;

                            List<string> oldLines = new List<string>();
                            foreach (string s in adminsAndComputers)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            // Previous administrator lines return only when no current line
                            // matches them under ContainsIssueDetailNewLogic.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike most cases, the log entry is prefixed with 'Error determining
                        // issue: ' and the exception is turned into text by concatenation.
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;


                // Raised when isWorkgroup reports a workgroup environment; the issue has no
                // per-item lines and carries no previous lines over.
                case HipaaIssueType.WorkstationComputers:
                    try
                    {
                        if (Util.Issues.General.isWorkgroup(data) || DEBUG)
                        {
                            issueDetail.IssueCodeId = "WorkstationComputers";
                            issueDetail.Cfr = "§164.312(b) " + IL8NHelper._getstring(category, "S149", "Audit Controls - Implement hardware, software, and/or procedural mechanisms that record and examine activity in information systems that contain or use electronic protected health information.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S150", "Computers are in Workgroup Environment");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S151", "Migrate computers into a Domain environment.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S152", "Isolated computers and computers in a workgroup environment cannot take advantage of auditing and access controls provided by a domain.") + " " + IL8NHelper._getstring(category, "S153", "They inherently increase the risk of breach and should be discouraged. Alternative means of protection must be employed to ensure computers in a workgroup are properly protected.");
                            issueDetail.Probability = 30;
                            issueDetail.Score = 39;
                            issueDetail.Severity = 39;
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // Lists what EnforcePasswordHistory returns for the security assessment; like the
                // other password-policy cases below, previous lines are matched with exact
                // List.Contains.
                case HipaaIssueType.PasswordHistoryNotEnforced:
                    try
                    {
                        List<string> enforcePasswordHistoryOn = Util.Issues.General.EnforcePasswordHistory(sa);

                        if (enforcePasswordHistoryOn.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "PasswordHistoryNotEnforced";
                            issueDetail.Cfr = "§164.308(a)(5)(ii)(D): " + IL8NHelper._getstring(category, "S131", "Password Management - Procedures for creating, changing, and safeguarding passwords.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S24", "Password history not enforced");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S25", "Enabling password history enforcement to assure that users do not reuse at least the past 6 passwords.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S26", "The reuse of previous passwords increases the likelihood of breach by an attacker. Enabling password history enforcement in a domain will prevent users from using old passwords.");
                            issueDetail.Probability = 85;
                            issueDetail.Score = 79;
                            issueDetail.Severity = 79;

                            List<string> oldLines = new List<string>();
                            foreach (string s in enforcePasswordHistoryOn)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            // An old line reappears only if no current line is equal to it
                            // character for character, letter case included.
                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!oldLines.Contains(oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // The 6 passed to PasswordHistory is also written out as 'six passwords' in the
                // S27 and S28 texts, so a change to one needs the others.
                case HipaaIssueType.PasswordHistorySixPasswords:
                    try
                    {
                        List<string> enforcedPasswordHistorySixPasswords = Util.Issues.General.PasswordHistory(sa, 6);

                        if (enforcedPasswordHistorySixPasswords.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "PasswordHistorySixPasswords";
                            issueDetail.Cfr = "§164.308(a)(5)(ii)(d): " + IL8NHelper._getstring(category, "S131", "Password Management - Procedures for creating, changing, and safeguarding passwords.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S27", "Password history not remembered for at least six passwords");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S28", "Increase password history to remember at least six passwords.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S29", "Short password histories allow users to rotate through a known set of passwords, thus reducing the effectiveness of a good password management policy.");
                            issueDetail.Probability = 85;
                            issueDetail.Score = 72;
                            issueDetail.Severity = 79;


                            List<string> oldLines = new List<string>();
                            foreach (string s in enforcedPasswordHistorySixPasswords)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Exact, case-sensitive comparison decides which previous lines
                                // are carried over, as in the other password-policy cases.
                                if (!oldLines.Contains(oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // The 8 passed to MinimunPasswordLength is repeated in the S30, S31 and S32 texts;
                // changing one without the others would misreport the limit.
                case HipaaIssueType.PasswordLength:
                    try
                    {
                        List<string> computersWithPasswordsLessThanXChars = Util.Issues.General.MinimunPasswordLength(sa, 8);

                        if (computersWithPasswordsLessThanXChars.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "PasswordLength";
                            issueDetail.Cfr = "§164.308(a)(5)(ii)(d): " + IL8NHelper._getstring(category, "S131", "Password Management - Procedures for creating, changing, and safeguarding passwords.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S30", "Passwords less than 8 characters allowed");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S31", "Enable enforcement of password length to 8 or more characters.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S32", "Passwords are not required to be 8 or more characters, allowing users to pick extremely short passwords which are vulnerable to brute force attacks.");
                            issueDetail.Probability = 60;
                            issueDetail.Score = 75;
                            issueDetail.Severity = 79;

                            List<string> oldLines = new List<string>();
                            foreach (string s in computersWithPasswordsLessThanXChars)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Old lines are kept when no current line equals them exactly.
                                if (!oldLines.Contains(oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // The 90 passed to MaximunPasswordAge is also spelled out in the S33 and S154
                // texts.
                case HipaaIssueType.PasswordAge:
                    try
                    {
                        List<string> computersWithMaxPasswordAge = Util.Issues.General.MaximunPasswordAge(sa, 90);

                        if (computersWithMaxPasswordAge.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "PasswordAge";
                            issueDetail.Cfr = "§164.308(a)(5)(ii)(d): " + IL8NHelper._getstring(category, "S131", "Password Management - Procedures for creating, changing, and safeguarding passwords.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S33", "Maximum password age greater than 90 days");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S154", "Modify the maximum password age to be 90 days or less.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S35", "Passwords that are not changed regularly are more vulnerable to attack and unauthorized use. Minimizing the allowed password age greatly reduces the window of time that a lost or stolen password poses a threat.");
                            // Probability is 0 here, yet Score 70 is positive, so HasIssue still
                            // returns true; only Score decides the result.
                            issueDetail.Probability = 0;
                            issueDetail.Score = 70;
                            issueDetail.Severity = 79;

                            List<string> oldLines = new List<string>();
                            foreach (string s in computersWithMaxPasswordAge)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Old lines not exactly equal to a current line are carried over
                                // with the true flag.
                                if (!oldLines.Contains(oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // Lists what AccountLockoutDisabled returns for the security assessment, one line
                // per returned string.
                case HipaaIssueType.AccountLockoutDisabled:
                    try
                    {
                        List<string> dontEnforceAccountLockout = Util.Issues.General.AccountLockoutDisabled(sa);

                        if (dontEnforceAccountLockout.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "AccountLockoutDisabled";
                            issueDetail.Cfr = "§164.308(a)(5)(ii)(d): " + IL8NHelper._getstring(category, "S131", "Password Management - Procedures for creating, changing, and safeguarding passwords.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S36", "Account lockout disabled");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S37", "Enable account lockout for all users.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S38", "Account lockout (disabling an account after a number of failed attempts) significantly reduces the risk of an attacker acquiring a password through a brute force attack.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 77;
                            issueDetail.Severity = 79;


                            List<string> oldLines = new List<string>();
                            foreach (string s in dontEnforceAccountLockout)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Exact List.Contains decides which previous lockout lines return.
                                if (!oldLines.Contains(oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // Same walk as the object-access check, but over 'Audit Logon Events', with the
                // ePHI names taken from GetComputersWithEphi instead of being built from the
                // worksheet here.
                case HipaaIssueType.AuditUserLogin:
                    try
                    {
                        // The names returned are compared exactly against upper-cased
                        // security-assessment names, so only entries in upper case can match.
                        List<string> computerWithePHI = GetComputersWithEphi(data, computerIdentificationWorksheet);
                        List<string> computerWithAuditLogging = new List<string>();
                        bool atLeastOneComputerSet = true;
                        List<string> popupAdditionalLines = new List<string>();
                        // Use SecurityAssesment for all computer list
                        foreach (ComputerSecurityAssessment csa in sa.ComputerList)
                        {
                            // In the snapshot report this filter is bypassed and every computer in
                            // the security assessment is examined.
                            if (forBrivolorSnapshotReport == false && !computerWithePHI.Contains(csa.computerName.ToUpper()))
                            {
                                continue;
                            }
                            Dictionary<string, List<PolicySettingRow>> rows = new Dictionary<string, List<PolicySettingRow>>();
                            if (csa != null)
                            {
                                // Picks the GetPolicySettingRows form that also takes raw auditpol
                                // output whenever that output is non-empty.
                                if (String.IsNullOrEmpty(csa.auditpolOutput))
                                {
                                    sa.GetPolicySettingRows(csa.computerName, csa.auditPolicy, ref rows);
                                }
                                else
                                {
                                    sa.GetPolicySettingRows(csa.computerName, csa.auditPolicy, ref rows, csa.auditpolOutput);
                                }
                            }

                            foreach (string key in rows.Keys)
                            {
                                List<PolicySettingRow> policySettings = rows[key];

                                foreach (PolicySettingRow psr in policySettings)
                                {
                                    // Audit Logon Events (User logon)
                                    if (key.ToUpper() == "AUDIT LOGON EVENTS")
                                    {
                                        // 'NO AUDITING' or 'NOT ENABLED' after upper-casing means
                                        // logon auditing is off for this computer.
                                        if (psr.setting.ToUpper() == "NO AUDITING" || psr.setting.ToUpper() == "NOT ENABLED")
                                        {
                                            // Single quotes in the name are doubled before it is
                                            // placed in the LIKE filter, keeping the name inside
                                            // its quoted literal.
                                            Dictionary<string, int> computerRecord = data.GetComputers(" name like '" + csa.computerName.Replace("'", "''") + "' ");

                                            foreach (var key2 in computerRecord.Values)
                                            {
                                                Computer c = data.GetComputerDetails(key2, AssessmentData.ComputerParts.Base);
                                                string l = c.Name + " / " + c.IpAddresses + " / " + c.osBestValueNoOsVersion;
                                                computerWithAuditLogging.Add(l);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // computerWithAuditLogging holds the ePHI computers found without logon
                        // auditing; any entry raises the issue.
                        if (computerWithAuditLogging.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "AuditUserLogin";
                            issueDetail.Cfr = "§164.308(a)(1)(ii)(D): " + IL8NHelper._getstring(category, "S140", "Information System Activity Review - Implement procedures to regularly review records of information system activity, such as audit logs, access reports and security tracking reports.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S155", "Audit user login in not turned on");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S156", "Enable user login auditing.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S157", "Login auditing is required for proper identification of access to computers and resources. In the event of a breach, audit logs can be used to identify unauthorized access") + " " + IL8NHelper._getstring(category, "S158", "and the severity of the breach.");
                            issueDetail.Probability = 40;
                            issueDetail.Score = 30;
                            issueDetail.Severity = 35;

                            List<string> oldLines = new List<string>();
                            foreach (string s in computerWithAuditLogging)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // A previous computer line is carried over only when no current
                                // line matches it under ContainsIssueDetailNewLogic.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // Checks every computer with an id above zero; the helper receives savedServices
                // and fills idsWithInstalledApp by reference, while its returned strings decide
                // the issue and form the lines.
                case HipaaIssueType.AntiVirusNotInstalled:
                    try
                    {
                        List<int> computerIds = data.GetComputerIds("id > 0");
                        List<int> idsWithInstalledApp = new List<int>();
                        List<string> computersAntiVirusNotInstalled = Util.Issues.General.AntiVirusNotInstalled(data, computerIds, savedServices, ref idsWithInstalledApp);

                        if (computersAntiVirusNotInstalled.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "AntiVirusNotInstalled";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S73", "Anti-virus not installed");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S159", "Install a commercial grade anti-virus program on the computers indicated in the Endpoint Security section of the Evidence of HIPAA Compliance report.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S160", "Malware protection is required but not identified as being installed on computers in the network.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 94;
                            issueDetail.Severity = 99;

                            List<string> oldLines = new List<string>();
                            foreach (string s in computersAntiVirusNotInstalled)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Previous anti-virus lines return only when none of the current
                                // lines matches them.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                case HipaaIssueType.AntiVirusNotEnabled:
                    try
                    {
                        // Uses the same 'id > 0' computer set and savedServices as the
                        // not-installed check, but asks AntiVirusNotEnabled for its lines.
                        List<int> computerIds = data.GetComputerIds("id > 0");
                        List<int> idsWithInstalledApp = new List<int>();
                        List<string> computersAntiVirusNotEnabled = Util.Issues.General.AntiVirusNotEnabled(data, computerIds, savedServices, ref idsWithInstalledApp);

                        if (computersAntiVirusNotEnabled.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "AntiVirusNotEnabled";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S76", "Anti-virus not turned on");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S161", "Enable anti-virus program on the computers indicated in the Endpoint Security section of the Evidence of HIPAA Compliance report.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S162", "Malware protection is required but not identified as being enabled on computers in the network.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 92;
                            issueDetail.Severity = 99;

                            List<string> oldLines = new List<string>();
                            foreach (string s in computersAntiVirusNotEnabled)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                case HipaaIssueType.AntiVirusNotUpToDate:
                    try
                    {
                        // Unlike the installed and enabled checks, the computer set comes from the
                        // UpToDateEndpointGetComputerIdsQuery filter instead of 'id > 0'.
                        List<int> computerIds = data.GetComputerIds(UpToDateEndpointGetComputerIdsQuery);
                        List<int> idsWithInstalledApp = new List<int>();
                        List<string> computersAntiVirusNotUpToDate = Util.Issues.General.AntiVirusNotUpToDate(data, computerIds, savedServices, ref idsWithInstalledApp);

                        if (computersAntiVirusNotUpToDate.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "AntiVirusNotUpToDate";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S79", "Anti-virus not up to date");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S163", "Ensure anti-virus programs on the computers indicated in the Endpoint Security section of the Evidence of HIPAA Compliance report are up-to-date.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S164", "Out-of-date definitions may not properly protect a computer from attacks by malicious software.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 99;

                            List<string> oldLines = new List<string>();
                            foreach (string s in computersAntiVirusNotUpToDate)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Old lines absent from the current findings under
                                // ContainsIssueDetailNewLogic are added back with the true flag.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                // Here the reference collection holds Computer objects rather than ids; the
                // returned strings still decide the issue and supply the lines.
                case HipaaIssueType.AntiSpywareNotInstalled:
                    try
                    {
                        List<int> computerIds = data.GetComputerIds("id > 0");
                        List<Computer> computerIdsWithInstalledApp = new List<Computer>();
                        List<string> computersAntiSpywareNotInstalled = Util.Issues.General.AntiSpywareNotInstalled(data, computerIds, savedServices, ref computerIdsWithInstalledApp);

                        if (computersAntiSpywareNotInstalled.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "AntiSpywareNotInstalled";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S82", "Anti-spyware not installed");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S165", "Install a commercial grade anti-spyware program on the computers indicated in the Endpoint Security section of the Evidence of HIPAA Compliance report.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S160", "Malware protection is required but not identified as being installed on computers in the network.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 94;
                            issueDetail.Severity = 99;


                            List<string> oldLines = new List<string>();
                            foreach (string s in computersAntiSpywareNotInstalled)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                case HipaaIssueType.AntiSpywareNotUpToDate:
                    try
                    {
                        // Selects computers with the same UpToDateEndpointGetComputerIdsQuery
                        // filter as the anti-virus freshness check.
                        List<int> computerIds = data.GetComputerIds(UpToDateEndpointGetComputerIdsQuery);
                        List<Computer> computerIdsWithInstalledApp = new List<Computer>();
                        List<string> computersAntiSpywareNotUpToDate = Util.Issues.General.AntiSpywareNotUpToDate(data, computerIds, savedServices, ref computerIdsWithInstalledApp);

                        if (computersAntiSpywareNotUpToDate.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "AntiSpywareNotUpToDate";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S84", "Anti-spyware not up to date");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S166", "Ensure anti-spyware programs on the computers indicated in the Endpoint Security section of the Evidence of HIPAA Compliance report are up-to-date.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S164", "Out-of-date definitions may not properly protect a computer from attacks by malicious software.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 99;


                            List<string> oldLines = new List<string>();
                            foreach (string s in computersAntiSpywareNotUpToDate)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                case HipaaIssueType.AntiSpywareNotEnabled:
                    try
                    {
                        List<int> computerIds = data.GetComputerIds("id > 0");
                        List<Computer> computerIdsWithInstalledApp = new List<Computer>();
                        // The returned strings decide whether the issue fires, but the displayed
                        // lines come from the Computer objects placed in
                        // computerIdsWithInstalledApp.
                        List<string> computersAntiSpywareNotEnabled = Util.Issues.General.AntiSpywareNotEnabled(data, computerIds, savedServices, ref computerIdsWithInstalledApp);

                        if (computersAntiSpywareNotEnabled.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "AntiSpywareNotEnabled";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S87", "Anti-spyware not turned on");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S167", "Enable anti-spyware program on the computers indicated in the Endpoint Security section of the Evidence of HIPAA Compliance report.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S162", "Malware protection is required but not identified as being enabled on computers in the network.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 92;
                            issueDetail.Severity = 99;

                            List<string> oldLines = new List<string>();
                            foreach (Computer c in computerIdsWithInstalledApp)
                            {
                                AddExtraInformation(issueDetail, c);
                                // Each computer is shown through the Computer overload, while the
                                // comparison list uses GetExtraInformationNoOsVersion, so previous
                                // lines are matched against the version-free form.
                                oldLines.Add(GetExtraInformationNoOsVersion(c));
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                #region Usage of Unencrypted USB Drives
                // Lists removable drives that GetRemovableUnencryptedDrives reports, one line per
                // drive.
                case HipaaIssueType.UnencryptedUsbDrives:
                    try
                    {
                        List<EncryptedDrive> computerRemovableDrives = data.GetRemovableUnencryptedDrives();

                        if (computerRemovableDrives.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "UnencryptedUsbDrives";
                            issueDetail.Cfr = "§164.312(a)(2)(iv) " + IL8NHelper._getstring(category, "S168", "Encryption And Decryption - Implement a mechanism to encrypt and decrypt electronic protected heath information.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S169", "USB drives detected in use (unencrypted)");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S170", "Eliminate the use of unencrypted USB drives.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S171", "Theft is the most common form of data breach. Unencrypted USB drives in an environment with ePHI may allow data loss through theft.");
                            issueDetail.Probability = 99;
                            issueDetail.Score = 75;
                            issueDetail.Severity = 79;

                            List<string> oldLines = new List<string>();
                            foreach (EncryptedDrive cd in computerRemovableDrives)
                            {
                                // Example line: 'Computer: PC01  Drive: E:' with two spaces before
                                // 'Drive'; previous lines are compared against this text.
                                String computerInfo = "Computer: " + cd.Computer.Name + "  Drive: " + cd.Drive;
                                AddExtraInformation(issueDetail, computerInfo);
                                oldLines.Add(computerInfo);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                case HipaaIssueType.UsbDrives:
                    try
                    {
                        // Lists every disk GetPhysicalDisks(true) returns, one line per disk, with
                        // the owning computer resolved by id.
                        List<PhysicalDisk> computerUsbDrives = data.GetPhysicalDisks(true);

                        if (computerUsbDrives.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "UsbDrives";
                            issueDetail.Cfr = "§164.312(a)(2)(iv) " + IL8NHelper._getstring(category, "S168", "Implement a mechanism to encrypt and decrypt electronic protected health information.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S172", "USB drives detected in use");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S173", "Reduce or eliminate the use of USB drives in the environment.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S174", "The use of USB drives increases the chance of data loss through theft and should be discouraged to the extent possible.");
                            issueDetail.Probability = 99;
                            issueDetail.Score = 50;
                            issueDetail.Severity = 50;

                            List<string> oldLines = new List<string>();
                            foreach (PhysicalDisk pd in computerUsbDrives)
                            {
                                int computerid = pd.ComputerId;
                                // Only the last volume survives the loop: volumes D: and E: give
                                // 'E:'. With null or no volumes the line becomes 'PC01 -  ModelX',
                                // with two spaces.
                                string volumeResult = string.Empty;
                                if (pd.volumes != null)
                                {
                                    foreach (string volume in pd.volumes)
                                    {
                                        volumeResult = volume;
                                    }
                                }

                                // Details are fetched per disk, so two disks on the same computer
                                // fetch the same record twice and yield two lines.
                                Computer cDetails = data.GetComputerDetails(computerid, AssessmentData.ComputerParts.Base);
                                string line = cDetails.Name + " - " + volumeResult + " " + pd.model;

                                AddExtraInformation(issueDetail, line);
                                oldLines.Add(line);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                #endregion
                case HipaaIssueType.EphiNotBackedUp:
                    try
                    {
                        List<int> computerIDs = new List<int>();
                        // In the snapshot report every computer id is checked; otherwise only
                        // computers whose worksheet classification is 'Has ePHI' are handed to
                        // BackupNotEnabled.
                        if (forBrivolorSnapshotReport)
                        {
                            computerIDs = data.GetAllComputerIds();
                        }
                        else
                        {
                            computerIDs = Util.Issues.HIPAA.HipaaGeneral.GetComputerWithePHIComputerId(computerIdentificationWorksheet, data, "Has ePHI");
                        }
                        List<string> computersWithEPhiNoBackups = Util.Issues.General.BackupNotEnabled(data, computerIDs, savedServices);

                        if (computersWithEPhiNoBackups.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "EphiNotBackedUp";
                            // The citation joins two sections, each followed by its own localized
                            // sentence, into one string.
                            issueDetail.Cfr = "§164.308(A)(7)(ii)(A) - " + IL8NHelper._getstring(category, "S176", "Data Backup Plan - Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information.") + " §164.308(A)(7)(ii)(B) - " + IL8NHelper._getstring(category, "S175", "Disaster Recovery Plan - Establish (and implement as needed) procedure to restore any loss of data.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S177", "Workstations with ePHI not backed up");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S178", "Ensure that data is properly backed up on computers with ePHI. See the Endpoint Security section of the Evidence of HIPAA Compliance for a list of computers.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S179", "Security Center reports that computers identified as having ePHI are not backed up.");
                            issueDetail.Probability = 99;
                            issueDetail.Score = 78;
                            issueDetail.Severity = 75;

                        // Each computer line from BackupNotEnabled is shown and kept for
                        // comparison with the previous lines.
                        List<string> oldLines = new List<string>();
                            foreach(var i in computersWithEPhiNoBackups)
                            {
                                AddExtraInformation(issueDetail, i);
                                oldLines.Add(i);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;

                case HipaaIssueType.FirewallIps:
                    try
                    {
                        // Based only on the OSS_FW1001 survey answer; 'NO' after upper-casing
                        // raises the issue, and there are no per-item lines.
                        string firewallIps = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1001");

                        if (firewallIps.ToUpper() == "NO" || DEBUG)
                        {
                            issueDetail.IssueCodeId = "FirewallIps";
                            issueDetail.Cfr = "§164.308(a)(4)(ii)(B): " + IL8NHelper._getstring(category, "S126", "Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S180", "Firewall does not support IPS");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S181", "Enable IPS on firewalls or investigate putting in place a firewall with IPS capabilities.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S182", "Firewalls without an Intrusion Prevention System (IPS) may not adequately protect the environment against malicious external attacks.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 88;
                            issueDetail.Severity = 99;
                        }

                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log(ex);
                    }
                    break;
                case HipaaIssueType.FirewallMalwareFiltering:
                    {
                        // Reads OSS_FW1003; there is no try block around this case, so an
                        // exception from the survey lookup leaves HasIssue.
                        string firewallMalwareFiltering = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1003");
                        if (firewallMalwareFiltering.ToUpper() == "NO" || DEBUG)
                        {
                            issueDetail.IssueCodeId = "FirewallMalwareFiltering";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.") + " ";
                            issueDetail.Title = IL8NHelper._getstring(category, "S183", "Firewall does not have malware filtering");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S184", "Enable malware filtering on firewalls or investigate putting in place a firewall with malware filtering services.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S185", "Firewall malware filtering is recommended for increase protection against malicious software.");
                            issueDetail.Probability = 50;
                            issueDetail.Score = 14;
                            issueDetail.Severity = 15;
                        }
                    }
                    break;
                case HipaaIssueType.FirewallMalwareFilteringSubscription:
                    {
                        // Same shape as the malware-filtering case, reading OSS_FW1004 instead.
                        string firewallMalwareFilteringSubscription = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1004");
                        if (firewallMalwareFilteringSubscription.ToUpper() == "NO" || DEBUG)
                        {
                            issueDetail.IssueCodeId = "FirewallMalwareFilteringSubscription";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.") + " ";
                            issueDetail.Title = IL8NHelper._getstring(category, "S186", "Firewall malware filtering subscription not up-to-date");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S187", "Ensure malware filtering subscriptions are up-to-date.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S188", "Out-of-date malware filtering subscriptions may not protect the network against malicious software.");
                            issueDetail.Probability = 50;
                            issueDetail.Score = 12;
                            issueDetail.Severity = 15;
                        }
                    }
                    break;
                case HipaaIssueType.CloudServiceBA:
                    try
                    {
                        // Needs three things: at least one cloud service app in the database,
                        // 'Yes' to the EHR question OSS_EHR1002, and a business-associate answer
                        // to OSS_EHR1000BA that exists and is not 'Yes'.
                        List<string> extraInfo = Util.Issues.HIPAA.HipaaGeneral.GetCloudServiceApps(data);
                        bool presentIssue = false;
                        if (extraInfo.Count > 0)
                        {
                            // GetTopicOrFollowupTopicWithId can return several topics; only the
                            // first one's response is read.
                            List<Survey.Model.Topic> usesEHRTopics = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSurvey, "OSS_EHR1002");
                            if (usesEHRTopics.Count > 0)
                            {
                                // Equals is exact and case-sensitive: 'Yes' passes while 'yes' or
                                // 'YES' does not, unlike the upper-cased checks elsewhere.
                                if (usesEHRTopics[0].Response.Equals("Yes"))
                                {
                                    List<Survey.Model.Topic> businessAssociateTopics = Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSurvey, "OSS_EHR1000BA");
                                    // With no business-associate topic, presentIssue stays false;
                                    // any recorded answer other than 'Yes', including 'No' or an
                                    // empty string, raises the issue.
                                    if (businessAssociateTopics.Count > 0)
                                    {
                                        if (businessAssociateTopics[0].Response.Equals("Yes"))
                                        {
                                            //issue not raised
                                        }
                                        else
                                        {
                                            presentIssue = true;
                                        }
                                    }
                                }
                            }
                        }

                        // Under DEBUG the issue fires even with no apps found, and then extraInfo
                        // may contribute no lines.
                        if (presentIssue || DEBUG)
                        {
                            issueDetail.IssueCodeId = "CloudServiceBA";
                            issueDetail.Cfr = "§164.308(b)(1): " + IL8NHelper._getstring(category, "S190", "Business Associate Contracts and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in") + " §160.103. " + IL8NHelper._getstring(category, "S1900", "The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with") + " §164.314(a)(1) " + IL8NHelper._getstring(category, "S189", "standards.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S191", "Business Associate won't sign agreement for Cloud Service that could expose ePHI");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S192", "Acquire Business Associate agreements with Cloud Services in use by the company.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S193", "Cloud Services may advertently or inadvertently be used to transmit ePHI and should sign Busines Associate agreements.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;


                            List<string> oldLines = new List<string>();
                            foreach (string s in extraInfo)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Previous cloud-service lines are carried over only when
                                // ContainsIssueDetailNewLogic finds no current counterpart.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex) { }
                    break;
                case HipaaIssueType.DataCenterBA:
                    try
                    {
                        // Based on OSS_DC1001 alone; the local variable is named firewallIps but
                        // holds the data-center answer, and there are no per-item lines.
                        string firewallIps = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_DC1001");
                        if (firewallIps.ToUpper() == "NO" || DEBUG)
                        {
                            issueDetail.IssueCodeId = "DataCenterBA";
                            issueDetail.Cfr = "§164.308(b)(1): " + IL8NHelper._getstring(category, "S190", "Business Associate Contracts and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in") + " §160.103. " + IL8NHelper._getstring(category, "S1900", "The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with") + " §164.314(a)(1) " + IL8NHelper._getstring(category, "S189", "standards.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S194", "Business Associate won't sign agreement for Data Center that could expose ePHI");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S195", "Acquire Business Associate agreements with Data Centers in use by the company.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S196", "Business Associate agreements should be signed by Data Centers that host servers containing ePHI or connect to computers that contain ePHI.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                        }

                    }
                    catch (Exception ex) { }
                    break;
                case HipaaIssueType.SyncFolderBA:
                    try
                    {
                        // Any sync folder returned by GetCloudSyncFolder raises the issue and
                        // becomes a line; no survey answer is consulted.
                        List<string> scanfolders = Util.Issues.HIPAA.HipaaGeneral.GetCloudSyncFolder(data);
                        if (scanfolders.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "SyncFolderBA";
                            issueDetail.Cfr = "§164.308(b)(1): " + IL8NHelper._getstring(category, "S190", "Business Associate Contracts and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in") + " §160.103. " + IL8NHelper._getstring(category, "S1900", "The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with") + " §164.314(a)(1) " + IL8NHelper._getstring(category, "S189", "standards.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S197", "Business Associate won't sign agreement for Sync folder service");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S198", "Acquire Business Associate agreements with Sync folder services in use by the company.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S199", "Sync folder services may advertently or inadvertently be used to transmit ePHI and should sign Business Associate agreements.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;

                            List<string> oldLines = new List<string>();
                            foreach (string s in scanfolders)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // A previous sync-folder line is re-added only when no current
                                // line matches it.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex) { }
                    break;
                case HipaaIssueType.eFaxSendBA:
                    try
                    {
                        
                        // Only considered when OSS_FAX1000 is exactly 'Electronic Fax Service' or
                        // 'Paper and Electronic Fax Service'; the two business-associate answers
                        // then decide, and DEBUG does not bypass this first test.
                        string faxCount = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1000");
                        string faxBa = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1000BA_2");
                        string faxBAOther = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1000BA_4");
                        if (faxCount == "Electronic Fax Service" || faxCount == "Paper and Electronic Fax Service")
                        {
                            // && binds tighter than ||, so this reads (neither answer is 'Yes') or
                            // DEBUG. With faxBa 'Yes' and DEBUG off the case stops here; faxBa
                            // 'No' with faxBAOther empty raises the issue.
                            if (!(faxBa != "Yes" && faxBAOther != "Yes" || DEBUG))
                            {
                                // This break leaves the switch from inside the try, landing at the
                                // Score test with the detail untouched.
                                break;
                            }

                            issueDetail.IssueCodeId = "eFaxSendBA";
                            issueDetail.Cfr = "§164.308(b)(1): " + IL8NHelper._getstring(category, "S190", "Business Associate Contracts and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in") + " §160.103. " + IL8NHelper._getstring(category, "S1900", "The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with") + " §164.314(a)(1) " + IL8NHelper._getstring(category, "S189", "standards.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S1005", "Business Associate won't sign agreement for eFax Sending Service");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S997", "Acquire Business Associate agreement from the company providing the eFax Sending Service.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S998", "eFax sending services may advertently or inadvertently be used to transmit ePHI and should sign Business Associate agreements.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;

                        }
                    }
                    catch (Exception ex) { }
                    break;
                case HipaaIssueType.eFaxReceiveBA:
                    try
                    {
                        // Receiving-side twin of eFaxSendBA, reading OSS_FAX1001 and its two
                        // business-associate answers with the same precedence.
                        string faxCount = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1001");
                        string faxBa = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1001BA_2");
                        string faxBAOther = Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1001BA_4");
                        if (faxCount == "Electronic Fax Service" || faxCount == "Paper and Electronic Fax Service")
                        {
                            if (!(faxBa != "Yes" && faxBAOther != "Yes" || DEBUG))
                            {
                                break;
                            }
                            issueDetail.IssueCodeId = "eFaxReceiveBA";
                            issueDetail.Cfr = "§164.308(b)(1): " + IL8NHelper._getstring(category, "S190", "Business Associate Contracts and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in") + " §160.103. " + IL8NHelper._getstring(category, "S1900", "The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with") + " §164.314(a)(1) " + IL8NHelper._getstring(category, "S189", "standards.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S1004", "Business Associate won't sign agreement for eFax Receiving Service");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S999", "Acquire Business Associate agreement from the company providing the eFax Receiving Service.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1000", "eFax receiving services may advertently or inadvertently be used to transmit ePHI and should sign Busines Associate agreements.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 100;
                            issueDetail.Severity = 100;
                        }

                    }
                    catch (Exception ex) {}
                    break;



                case HipaaIssueType.InconsistentPasswordPolicy:
                    try
                    {
                        // InconsistentPassword returns a single bool for the security assessment,
                        // so this issue has no per-item lines.
                        if (Util.Issues.General.InconsistentPassword(sa) || DEBUG)
                        {
                            issueDetail.IssueCodeId = "InconsistentPasswordPolicy";
                            issueDetail.Cfr = "§164.308(a)(5)(ii)(D): " + IL8NHelper._getstring(category, "S131", "Password Management - Procedures for creating, changing, and safeguarding passwords.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S200", "Inconsistent password policy / Exceptions to password policy");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S40", "Eliminate inconsistencies and exceptions to the password policy.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S41", "Password policies are not consistently applied from one computer to the next. A consistently applied password policy ensures adherence to password best practices.");
                            issueDetail.Probability = 80;
                            issueDetail.Score = 68;
                            issueDetail.Severity = 79;
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;
                case HipaaIssueType.FreeHostedEmail:
                    {
                        bool ehr = false;
                        bool ba = false;

                        // Both answers are upper-cased before comparison; no try block guards
                        // these survey reads, so an exception here leaves HasIssue.
                        if (Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_EMAIL1000").ToUpper() == "YES") ehr = true;
                        if (Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_EMAIL1000BA").ToUpper() == "YES") ba = true;

                        // Reads as (ehr and not ba) or DEBUG: answers Yes then No raise the issue,
                        // Yes then Yes or No then anything do not.
                        if (ehr == true && ba == false || DEBUG)
                        {
                            issueDetail.IssueCodeId = "FreeHostedEmail";
                            issueDetail.Cfr = "§164.308(b)(1): " + IL8NHelper._getstring(category, "S190", "Business Associate Contracts and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in") + " §160.103. " + IL8NHelper._getstring(category, "S1900", "The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with") + " §164.314(a)(1) " + IL8NHelper._getstring(category, "S189", "standards.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S201", "Potential free hosted web-based email solution in use");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S202", "Identify the necessity of using the free hosted email services and discontinue their use.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S203", "The use of free hosted web-based email may allow transmission of ePHI outside of the company through entities that you may not have a signed Business Associate agreement.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 93;
                            issueDetail.Severity = 99;
                        }
                    }
                    break;
                case HipaaIssueType.InsecureWifi:
                    // Walks every network seen by every interface of every scan; no try block
                    // guards this case.
                    List<string> SSIDsFound = new List<string>();

                    foreach (WifiScan ws in wifiScans)
                    {
                        foreach (WifiInterface wi in ws.interfaceList)
                        {
                            foreach (WifiNetwork wn in wi.networkList)
                            {
                                // Encryption names are lower-cased and searched for 'open' or
                                // 'wep': 'WEP-104' and 'Open' match, 'WPA2-Personal' does not.
                                if (wn.encryptionType.ToLower().IndexOf("open") >= 0 || wn.encryptionType.ToLower().IndexOf("wep") >= 0)
                                {
                                    // An unnamed network is relabeled '<blank>' on the scan object
                                    // itself, so later readers of wifiScans see the new name, and
                                    // all unnamed networks collapse into one entry.
                                    if (String.IsNullOrEmpty(wn.ssid))
                                        wn.ssid = "<blank>";
                                    // A network seen by several scans or interfaces is listed
                                    // once, keyed by SSID.
                                    if (SSIDsFound.Contains(wn.ssid))
                                    {
                                        continue;
                                    }
                                    SSIDsFound.Add(wn.ssid);
                                }
                            }
                        }
                    }

                    if (SSIDsFound.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "InsecureWifi";
                        issueDetail.Cfr = "§164.308(a)(4)(ii)(B): " + IL8NHelper._getstring(category, "S126", "Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism.");
                        issueDetail.Title = IL8NHelper._getstring(category, "S204", "Company WiFi open or using insecure security (i.e., WEP)");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S205", "Enabled WiFi security and use a more secure protocol such as WPA2.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S44", "Open or insecure WiFi protocols may allow an attacker access to the company's network and resources.");
                        issueDetail.Probability = 100;
                        issueDetail.Score = 94;
                        issueDetail.Severity = 99;


                        List<string> oldLines = new List<string>();
                        foreach (String s in SSIDsFound)
                        {
                            // Lines read 'Insecure Wireless - ' plus the SSID, e.g. 'Insecure
                            // Wireless - <blank>', and previous lines are compared in that form.
                            String nLine = "Insecure Wireless - " + s;
                            AddExtraInformation(issueDetail, nLine);
                            oldLines.Add(nLine);
                        }

                        foreach (var oldAdd in oldIssueParts)
                        {
                            if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                            {
                                AddExtraInformation(issueDetail, oldAdd, true);
                            }
                        }
                    }
                    break;
                case HipaaIssueType.PotentialEphiLogin:
                    try
                    {

                        // Candidate users are the USER-typed worksheet entries in six
                        // classifications, from generic and service accounts to former employees
                        // and vendors.
                        List<int> potentialUserIds = new List<int>();
                        potentialUserIds.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Generic Account", "USER"));
                        potentialUserIds.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Service Account", "USER"));
                        potentialUserIds.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Employee - no ePHI authorization", "USER"));
                        potentialUserIds.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Vendor - no ePHI authorization", "USER"));
                        potentialUserIds.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Former Employee", "USER"));
                        potentialUserIds.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetUsersWithType(userIdentificationWorksheet, "Former Vendor", "USER"));

                        List<int> computerIdsWithePHI = Util.Issues.HIPAA.HipaaGeneral.GetComputerWithePHIComputerId(computerIdentificationWorksheet, data, "Has ePHI");
                        // The logon-event dictionary is built from the database for the 'Has ePHI'
                        // computer ids and passed with the candidate ids to GetPotentialUsers,
                        // whose strings decide the issue.
                        Dictionary<int, List<int>> userIdsWithLoginEvents = Util.Issues.HIPAA.HipaaGeneral.GetLogonEventDictionary(data, computerIdsWithePHI);
                        List<string> usersWithEphiLogin = Util.Issues.HIPAA.HipaaGeneral.GetPotentialUsers(userIdsWithLoginEvents, potentialUserIds, data);

                        if (usersWithEphiLogin.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "PotentialEphiLogin";
                            issueDetail.Cfr = "§164.308(A)(3) " + IL8NHelper._getstring(category, "S132", "Standard Workforce security - Implement policies and procedures to ensure that all members of its workforce have appropriate access to electronic protected health information, as provided under paragraph (a)(4) of this section, and to prevent those workforce members who do not have access under paragraph (a)(4) of this section from obtaining access to electronic protected health information.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S206", "User marked as not requiring ePHI login detected on computer containing ePHI");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S207", "Access by users marked as not requiring ePHI who have attempted to or successfully logged into a computer with ePHI should be investigated to see if a breach has occurred.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S208", "One more users who are marked as not requiring ePHI have been detected as attempting to or logging into a system that contains ePHI.");
                            issueDetail.Probability = 90;
                            issueDetail.Score = 87;
                            issueDetail.Severity = 85;


                            List<string> oldLines = new List<string>();
                            foreach (string s in usersWithEphiLogin)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Previous user lines come back only when
                                // ContainsIssueDetailNewLogic finds no current line for them.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;
                case HipaaIssueType.PotentialEphiShare:
                    // Works with user names rather than ids: employees and vendors without ePHI
                    // authorization are checked against shares marked ePHI in the network share
                    // survey. No try block guards this case.
                    List<string> potentialShareNotHavingEphi = new List<string>();
                    potentialShareNotHavingEphi.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetUsersWithTypeUsername(userIdentificationWorksheet, "Employee - no ePHI authorization", "USER"));
                    potentialShareNotHavingEphi.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetUsersWithTypeUsername(userIdentificationWorksheet, "Vendor - no ePHI authorization", "USER"));
                    List<string> ephiShares = Util.Issues.HIPAA.HipaaGeneral.GetEPHIShares(networkShareSurvey);
                    List<string> potentialEphiShare = Util.Issues.HIPAA.HipaaGeneral.ShareWithAccess(ephiShares, potentialShareNotHavingEphi, data);

                    if (potentialEphiShare.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "PotentialEphiShare";
                        issueDetail.Cfr = "§164.308(A)(3) " + IL8NHelper._getstring(category, "S132", "Standard Workforce security - Implement policies and procedures to ensure that all members of its workforce have appropriate access to electronic protected health information, as provided under paragraph (a)(4) of this section, and to prevent those workforce members who do not have access under paragraph (a)(4) of this section from obtaining access to electronic protected health information.");
                        issueDetail.Title = IL8NHelper._getstring(category, "S209", "User marked as not requiring ePHI has access to network share with ePHI");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S210", "Remove access to network shares identified as having ePHI from users marked as not requiring ePHI access.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S211", "Network shares that contain ePHI should not allow read or write permissions to users that are marked as not having ePHI access.");
                        issueDetail.Probability = 90;
                        issueDetail.Score = 85;
                        issueDetail.Severity = 85;

                        List<string> oldLines = new List<string>();
                        foreach (String s in potentialEphiShare)
                        {
                            AddExtraInformation(issueDetail, s);
                            oldLines.Add(s);
                        }

                        foreach (var oldAdd in oldIssueParts)
                        {
                            if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                            {
                                AddExtraInformation(issueDetail, oldAdd, true);
                            }
                        }
                    }
                    break;
                case HipaaIssueType.HomeEdition:
                    {
                        // Scans every computer id from 0 upward and checks its OS string; no try
                        // block guards the database calls.
                        List<int> computerIds = data.GetComputerIds("id >= 0 ");
                        List<string> computerNames = new List<string>();
                        foreach (int id in computerIds)
                        {
                            // The id is turned into text by concatenating it with an empty string
                            // because GetComputerOsById takes a string.
                            string os = data.GetComputerOsById(string.Empty + id);
                            if (!String.IsNullOrEmpty(os))
                            {
                                // Upper-casing makes 'Windows 10 Home' match 'HOME'; the '95' test
                                // is a plain substring, so any OS text containing 95 matches.
                                // Empty or null OS strings are skipped before this test, even
                                // under DEBUG.
                                if (os.ToUpper().Contains("HOME") || os.Contains("95") || DEBUG)
                                {
                                    // The fields are rewritten with the same values for each
                                    // matching computer, so the outcome does not depend on how
                                    // many match.
                                    issueDetail.IssueCodeId = "HomeEdition";
                                    issueDetail.Cfr = "§164.312(b) " + IL8NHelper._getstring(category, "S149", "Audit Controls - Implement hardware, software, and/or procedural mechanisms that record and examine activity in information systems that contain or use electronic protected health information.");
                                    issueDetail.Title = IL8NHelper._getstring(category, "S212", "Using Home (personal) edition of Windows");
                                    issueDetail.Recommendation = IL8NHelper._getstring(category, "S213", "Discontinue use of home (personal) editions of Windows.");
                                    issueDetail.Issue = IL8NHelper._getstring(category, "S214", "Home or personal edition operating systems lack certain safeguards and ability to restrict data access properly in most cases.");
                                    issueDetail.Probability = 95;
                                    issueDetail.Score = 93;
                                    issueDetail.Severity = 95;
                                    // Names are kept once, so two database ids sharing a computer
                                    // name give one line.
                                    if (!computerNames.Contains(data.GetComputerDetails(id, AssessmentData.ComputerParts.All).Name))
                                    {
                                        computerNames.Add(data.GetComputerDetails(id, AssessmentData.ComputerParts.All).Name);
                                    }
                                }
                            }
                        }

                        // Lines appear in alphabetical order of computer name, sorted with the
                        // default string comparer.
                        computerNames.Sort();

                        // Under DEBUG this block runs even when no names were found, adding only
                        // previous lines; the issue fields are set only if some computer had a
                        // non-empty OS.
                        if (computerNames.Count > 0 || DEBUG)
                        {
                            List<string> oldLines = new List<string>();
                            foreach (string upd in computerNames)
                            {
                                AddExtraInformation(issueDetail, upd);
                                oldLines.Add(upd);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    break;

                case HipaaIssueType.TerminatedEmployeeAccount:
                    try
                    {
                        // Looks for worksheet entries classified 'Former Employee' whose account
                        // tag says ENABLED. presentIssue turns true on the first such entry even
                        // if no name line can be built for it.
                        bool presentIssue = false;
                        List<String> usernamesWithExceptions = new List<String>();

                        if (isUserSurveyTabular)
                        {
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet, Survey.Util.SurveyHelper.TopicStyle.Table))
                            {
                                if (t.Table != null && t.Table.Rows != null)
                                {
                                    foreach (Survey.Model.InformTableRow itr in t.Table.Rows)
                                    {
                                        if (itr.Cells != null && itr.Cells.Count > 4)
                                        {
                                            // Column index 4 holds the classification; it is
                                            // compared upper-cased, so 'Former employee' matches
                                            // too.
                                            string cellValue = itr.Cells[4].Value.ToString();

                                            if (!String.IsNullOrEmpty(cellValue) && cellValue.ToUpper() == "FORMER EMPLOYEE")
                                            {
                                                if (itr.Tags.Count > 1) // Account enabled
                                                {
                                                    // Tag 1 holds the account state; only 'ENABLED' in
                                                    // any letter case counts.
                                                    string enabledString = itr.Tags[1].ToString();
                                                    if (enabledString.ToUpper() == "ENABLED")
                                                    {
                                                        presentIssue = true;
                                                        try
          {
                                                            if (itr.Tags.Count >= 2)
                                                            {
                                                                // Tag 2 holds the directory user type: USER or NO
                                                                // DOMAIN rows are shown as domain and name, LOCAL
                                                                // rows as the stored computer and user pair.
                                                                string activeDirectoryUserType = itr.Tags[2]?.ToString() ?? "";
                                                                if(activeDirectoryUserType.Equals("USER") || activeDirectoryUserType.Equals("NO DOMAIN"))
                                                                {
                                                                    string userName = itr.Cells[0].Value.ToString();
                                                                    string href = itr.Cells[1].Value.ToString();

                                                                    // Column 1 supplies the domain and column 0 the user
                                                                    // name, so 'CORP' and 'user1' give 'CORP \ user1'.
                                                                    string line = href + " \\ " + userName;

                                                                    if(!usernamesWithExceptions.Contains(line))
                                                                    {
                                                                        usernamesWithExceptions.Add(line);
                                                                    }
                                                                }



                                                                if (activeDirectoryUserType.Equals("LOCAL"))
                                                                {
                                                                    // Local names are stored as 'PC01/admin'; replacing
                                                                    // the slash gives 'PC01 \ admin', the same layout as
                                                                    // domain lines.
                                                                    string userName = itr.Cells[0].Value.ToString().Replace("/"," \\ ");
                                                                    if (!usernamesWithExceptions.Contains(userName))
                                                                    {
                                                                        usernamesWithExceptions.Add(userName);
                                                                    }
                                                                }

                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                            // swallow this only meant for 6000 and after.
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In topic form the classification is the topic response and the user
                            // name is the topic name.
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                            {
                                if (!String.IsNullOrEmpty(t.Response) && t.Response.ToUpper() == "FORMER EMPLOYEE")
                                {
                                    if (t.Tags.Count > 1) // Account enabled
                                    {
                                        // Tag 1 is read with as, so a tag that is not a string
                                        // becomes null and ToUpper throws, which the outer catch
                                        // logs and which ends the case.
                                        string enabledString = t.Tags[1] as string;
                                        if (enabledString.ToUpper() == "ENABLED")
                                        {
                                            presentIssue = true;
                                            try
                                            {
                                                if (t.Tags.Count >= 2)
                                                {
                                                    string activeDirectoryUserType = t.Tags[2] ?? "";
                                                    if (activeDirectoryUserType.Equals("USER") || activeDirectoryUserType.Equals("NO DOMAIN"))
                                                    {
                                                        string name = t.Name;
                                                        string domain = "";
                                                        string instructions = t.Instructions;
                                                        // The domain comes from the first instruction line
                                                        // containing 'Name: ', with that text removed, so
                                                        // 'Name: CORP' yields 'CORP'; without such a line
                                                        // the domain stays empty and the line starts with '
                                                        // \ '.
                                                        string[] instructionSplit = instructions.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                                                        foreach (string s in instructionSplit)
                                                        {
                                                            if (s.Contains("Name: "))
                                                            {
                                                                domain = s.Replace("Name: ", "");
                                                                break;
                                                            }
                                                        }

                                                        string line = domain + " \\ " + name;

                                                        if (!usernamesWithExceptions.Contains(line))
                                                        {
                                                            usernamesWithExceptions.Add(line);
                                                        }

                                                    }

                                                    if (activeDirectoryUserType.Equals("LOCAL"))
                                                    {
                                                        // Topic names for local accounts use a backslash,
                                                        // e.g. 'PC01\admin', which is padded to 'PC01 \
                                                        // admin'.
                                                        string userName = t.Name.Replace("\\"," \\ ");
                                                        if (!usernamesWithExceptions.Contains(userName))
                                                        {
                                                            usernamesWithExceptions.Add(userName);
                                                        }
                                                    }

                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // swallow this only meant for 6000 and after.
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Every collected name becomes a line; under DEBUG the texts are set even
                        // when no former employee was found.
                        if (presentIssue || DEBUG)
                        {
                            issueDetail.IssueCodeId = "TerminatedEmployeeAccount";
                            issueDetail.Cfr = "§164.308(A)(3)(ii)(C): - " + IL8NHelper._getstring(category, "S130", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of, or other arrangement with, a workforce member ends or as required by determinations made as specified in a)(3)(ii)(B) of this section.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S215", "Terminated employee account enabled");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S216", "Disable accounts for all terminated employees.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S217", "One or more accounts are still enabled for terminated employees. This poses a risk of unauthorized access.");
                            issueDetail.Probability = 95;
                            issueDetail.Score = 96;
                            issueDetail.Severity = 95;


                            List<string> oldLines = new List<string>();
                            foreach (String s in usernamesWithExceptions)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }



                            foreach (var oldAdd in oldIssueParts)
                            {
                                // A previous account line is carried over only when
                                // ContainsIssueDetailNewLogic finds no current line for it.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;

                case HipaaIssueType.TerminatedVendorAccount:
                    try
                    {
                        // Mirrors the terminated-employee check step for step, with 'FORMER
                        // VENDOR' as the classification and its own code and texts.
                        bool presentIssue = false;
                        List<String> usernamesWithExceptions = new List<String>();

                        if (isUserSurveyTabular)
                        {
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet, Survey.Util.SurveyHelper.TopicStyle.Table))
                            {
                                if (t.Table != null && t.Table.Rows != null)
                                {
                                    foreach (Survey.Model.InformTableRow itr in t.Table.Rows)
                                    {
                                        if (itr.Cells != null && itr.Cells.Count > 4)
                                        {
                                            // Column index 4 must read 'FORMER VENDOR' after
                                            // upper-casing for the row to be considered.
                                            string cellValue = itr.Cells[4].Value.ToString();

                                            if (!String.IsNullOrEmpty(cellValue) && cellValue.ToUpper() == "FORMER VENDOR")
                                            {
                                                if (itr.Tags.Count > 1) // Account enabled
                                                {
                                                    string enabledString = itr.Tags[1].ToString();
                                                    if (enabledString.ToUpper() == "ENABLED")
                                                    {
                                                        presentIssue = true;
                                                        try
                                                        {
                                                            if (itr.Tags.Count >= 2)
                                                            {
                                                                string activeDirectoryUserType = itr.Tags[2]?.ToString() ?? "";
                                                                if (activeDirectoryUserType.Equals("USER") || activeDirectoryUserType.Equals("NO DOMAIN"))
                                                                {
                                                                    string userName = itr.Cells[0].Value.ToString();
                                                                    string href = itr.Cells[1].Value.ToString();

                                                                    // Domain rows are shown as domain from column 1, a
                                                                    // padded backslash, then the user from column 0,
                                                                    // e.g. 'CORP \ vendor1'.
                                                                    string line = href + " \\ " + userName;

                                                                    if (!usernamesWithExceptions.Contains(line))
                                                                    {
                                                                        usernamesWithExceptions.Add(line);
                                                                    }
                                                                }



                                                                if (activeDirectoryUserType.Equals("LOCAL"))
                                                                {
                                                                    // A stored 'PC01/svc' becomes 'PC01 \ svc' so local
                                                                    // and domain lines share one layout.
                                                                    string userName = itr.Cells[0].Value.ToString().Replace("/", " \\ ");
                                                                    if (!usernamesWithExceptions.Contains(userName))
                                                                    {
                                                                        usernamesWithExceptions.Add(userName);
                                                                    }
                                                                }

                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                            // swallow this only meant for 6000 and after.
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                            {
                                if (!String.IsNullOrEmpty(t.Response) && t.Response.ToUpper() == "FORMER VENDOR")
                                {
                                    if (t.Tags.Count > 1) // Account enabled
                                    {
                                        string enabledString = t.Tags[1] as string;
                                        if (enabledString.ToUpper() == "ENABLED")
                                        {
                                            presentIssue = true;
                                            try
                                            {
                                                if (t.Tags.Count >= 2)
                                                {
                                                    // Tag 2 selects how the name line is built: USER and
                                                    // NO DOMAIN use the instruction text for the domain,
                                                    // LOCAL uses the topic name.
                                                    string activeDirectoryUserType = t.Tags[2] ?? "";
                                                    if (activeDirectoryUserType.Equals("USER") || activeDirectoryUserType.Equals("NO DOMAIN"))
                                                    {
                                                        string name = t.Name;
                                                        string domain = "";
                                                        string instructions = t.Instructions;
                                                        string[] instructionSplit = instructions.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                                                        foreach (string s in instructionSplit)
                                                        {
                                                            if (s.Contains("Name: "))
                                                            {
                                                                domain = s.Replace("Name: ", "");
                                                                break;
                                                            }
                                                        }

                                                        // An instruction line 'Name: CORP' with topic name
                                                        // 'vendor1' gives 'CORP \ vendor1'; duplicates are
                                                        // dropped.
                                                        string line = domain + " \\ " + name;

                                                        if (!usernamesWithExceptions.Contains(line))
                                                        {
                                                            usernamesWithExceptions.Add(line);
                                                        }

                                                    }

                                                    if (activeDirectoryUserType.Equals("LOCAL"))
                                                    {
                                                        // The backslash in the topic name is padded with
                                                        // spaces, matching the table-form layout.
                                                        string userName = t.Name.Replace("\\", " \\ ");
                                                        if (!usernamesWithExceptions.Contains(userName))
                                                        {
                                                            usernamesWithExceptions.Add(userName);
                                                        }
                                                    }

                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // swallow this only meant for 6000 and after.
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (presentIssue || DEBUG)
                        {
                            issueDetail.IssueCodeId = "TerminatedVendorAccount";
                            issueDetail.Cfr = "§164.308(A)(3)(ii)(c): - " + IL8NHelper._getstring(category, "S130", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of, or other arrangement with, a workforce member ends or as required by determinations made as specified in a)(3)(ii)(B) of this section.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S218", "Terminated vendor account enabled");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S219", "Disable accounts for all terminated vendors.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S220", "One or more accounts are still enabled for terminated vendors. This poses a risk of unauthorized access.");
                            issueDetail.Probability = 95;
                            issueDetail.Score = 96;
                            issueDetail.Severity = 95;

                            List<string> oldLines = new List<string>();

                            foreach (String s in usernamesWithExceptions)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Previous vendor lines come back only when no current line
                                // matches them.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;

                case HipaaIssueType.TerminatedLoginAttempt:
                    // Gathers login attempts by any user whose classification contains 'FORMER',
                    // so former employees and former vendors alike, whatever the account state.
                    // The data methods append to attempts by reference, and no try block guards
                    // this case.
                    List<String> attempts = new List<String>();

                    if (isUserSurveyTabular)
                    {
                        foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet, Survey.Util.SurveyHelper.TopicStyle.Table))
                        {
                            if (t.Table != null && t.Table.Rows != null)
                            {
                                foreach (Survey.Model.InformTableRow itr in t.Table.Rows)
                                {
                                    if (itr.Cells != null && itr.Cells.Count > 4)
                                    {
                                        string cellValue = itr.Cells[4].Value.ToString();

                                        // && binds before ||, so under DEBUG every row with enough
                                        // cells is processed regardless of its classification.
                                        if (!String.IsNullOrEmpty(cellValue) && cellValue.ToUpper().Contains("FORMER") || DEBUG)
                                        {
                                            if (itr.Tags.Count >= 4)
                                            {
                                                string activeDirectoryUserType = itr.Tags[2]?.ToString() ?? "";
                                                if (activeDirectoryUserType.Equals("USER") || activeDirectoryUserType.Equals("NO DOMAIN"))
                                                {
                                                    string userName = itr.Cells[0].Value.ToString();
                                                    string domain = itr.Cells[1].Value.ToString();
                                                    // Tag 4 is passed to the domain lookup as its hash
                                                    // argument.
                                                    string hash = itr.Tags[4].ToString();
                                                    // The label is user then domain, e.g. 'user1/CORP';
                                                    // with an empty domain it is just 'user1'.
                                                    string username = userName;
                                                    if (!String.IsNullOrEmpty(domain))
                                                    {
                                                        username += "/" + domain;
                                                    }

                                                    data.AddLineItemsTerminatedLoginAttemptDomain(ref attempts, userName, hash, username);
                                                }

                                                if (activeDirectoryUserType.Equals("LOCAL"))
                                                {
                                                    string userName = itr.Cells[0].Value.ToString();
                                                    string domain = "";
                                                    string user = "";
                                                    // Local names are stored as 'PC01/admin'; splitting
                                                    // on '/' gives domain 'PC01' and user 'admin', and
                                                    // both must be non-empty, so a bare 'admin' is
                                                    // skipped.
                                                    if(userName.Contains("/"))
                                                    {
                                                        string[] userNameSplit = userName.Split('/');
                                                        if(userNameSplit.Length > 0)
                                                        {
                                                            domain = userNameSplit[0];
                                                        }
                                                        if (userNameSplit.Length > 1)
                                                        {
                                                            user = userNameSplit[1];
                                                        }
                                                    }
                                                    
                                                    if(!String.IsNullOrEmpty(domain) && !String.IsNullOrEmpty(user))
                                                    {
                                                        // The label is rebuilt as computer then user,
                                                        // 'PC01/admin', and passed with the parts to the
                                                        // local lookup.
                                                        string username = domain;
                                                        if(!String.IsNullOrEmpty(user))
                                                        {
                                                            username += "/" + user;
                                                        }

                                                        data.AddLineItemsTerminatedLoginAttemptLocal(ref attempts, user, domain, username);
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                        {
                            if (!String.IsNullOrEmpty(t.Response) && t.Response.ToUpper().Contains("FORMER") || DEBUG)
                            {
                                // Topic form requires more than four tags so that tag 4 can be
                                // read as the hash.
                                if (t.Tags.Count > 4)
                                {
                                    string activeDirectoryUserType = t.Tags[2]?.ToString() ?? "";
                                    if (activeDirectoryUserType.Equals("USER") || activeDirectoryUserType.Equals("NO DOMAIN"))
                                    {
                                        string name = t.Name;
                                        string domain = "";
                                        string hash = t.Tags[4].ToString();
                                        string instructions = t.Instructions;
                                        // The domain is read from the instruction line containing
                                        // 'Name: ', as in the terminated-account checks, and
                                        // appended after the user name.
                                        string[] instructionSplit = instructions.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                                        foreach (string s in instructionSplit)
                                        {
                                            if (s.Contains("Name: "))
                                            {
                                                domain = s.Replace("Name: ", "");
                                                break;
                                            }
                                        }

                                        string username = name;
                                        if (!String.IsNullOrEmpty(domain))
                                        {
                                            username += "/" + domain;
                                        }

                                        data.AddLineItemsTerminatedLoginAttemptDomain(ref attempts, name, hash, username);
                                    }

                                    if (activeDirectoryUserType.Equals("LOCAL"))
                                    {
                                        string userName = t.Name;
                                        string domain = "";
                                        string user = "";
                                        // Topic names for local accounts use a backslash, so
                                        // 'PC01\admin' splits into domain 'PC01' and user 'admin'.
                                        if (userName.Contains("\\"))
                                        {
                                            string[] userNameSplit = userName.Split('\\');
                                            if (userNameSplit.Length > 0)
                                            {
                                                domain = userNameSplit[0];
                                            }
                                            if (userNameSplit.Length > 1)
                                            {
                                                user = userNameSplit[1];
                                            }
                                        }

                                        if (!String.IsNullOrEmpty(domain) && !String.IsNullOrEmpty(user))
                                        {
                                            string username = domain;
                                            if (!String.IsNullOrEmpty(user))
                                            {
                                                username += "/" + user;
                                            }

                                            data.AddLineItemsTerminatedLoginAttemptLocal(ref attempts, user, domain, username);
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // Any attempt line raises the issue; each becomes a line and previous lines
                    // are merged the usual way.
                    if (attempts.Count > 0 || DEBUG)
                    {
                        issueDetail.IssueCodeId = "TerminatedLoginAttempt";
                        issueDetail.Cfr = "§164.308(A)(3)(ii)(C): - " + IL8NHelper._getstring(category, "S130", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of, or other arrangement with, a workforce member ends or as required by determinations made as specified in a)(3)(ii)(B) of this section.");
                        issueDetail.Title = IL8NHelper._getstring(category, "S221", "Terminated employee/vendor attempting to login (even if disabled)");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S222", "Investigate the login attempt and disable the account for terminated employee/vendor.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S223", "A login attempt was found by a employee/vendor marked as terminated.");
                        issueDetail.Probability = 90;
                        issueDetail.Score = 65;
                        issueDetail.Severity = 90;


                        List<string> oldLines = new List<string>();
                        foreach (string s in attempts)
                        {
                            AddExtraInformation(issueDetail, s);
                            oldLines.Add(s);
                        }

                        foreach (var oldAdd in oldIssueParts)
                        {
                            if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                            {
                                AddExtraInformation(issueDetail, oldAdd, true);
                            }
                        }
                    }
                    break;
                case HipaaIssueType.UserNotLoggedIn90Days:
                    try
                    {
                        // Lists users returned by UserNotLoggedIn90Days, a separate window from
                        // the 30-day case with its own weights and texts.
                        List<string> usersNotLoggedIn90Days = Util.Issues.General.UserNotLoggedIn90Days(data);

                        if (usersNotLoggedIn90Days.Count > 0 || DEBUG)
                        {

                            issueDetail.IssueCodeId = "UserNotLoggedIn90Days";
                            issueDetail.Cfr = "§164.308(a)(3)(ii)(C): - " + IL8NHelper._getstring(category, "S130", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of, or other arrangement with, a workforce member ends or as required by determinations made as specified in a)(3)(ii)(B) of this section.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S224", "User not logged in in 90 days (not terminated)");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1003", "Disable or remove user accounts for users that have not logged on to active directory in 90 days.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S226", "Inactive user accounts were found that could potentially indicate terminated employees or vendors.");
                            issueDetail.Probability = 10;
                            issueDetail.Score = 25;
                            issueDetail.Severity = 20;

                            List<string> oldLines = new List<string>();
                            foreach (string i in usersNotLoggedIn90Days)
                            {
                                AddExtraInformation(issueDetail, i);
                                oldLines.Add(i);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Old inactivity lines are re-added only when no current line
                                // matches them.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;
                case HipaaIssueType.UnrestrictedNetworkShareWithEphi:
                    // Looks for shares classified 'Has ePHI' whose tags grant FULLCONTROL to a
                    // principal containing EVERYONE. No try block guards this case.
                    bool presentUnrestrictedShareIssue = false;

                    List<String> unrestrictedNetworkShares = new List<String>();

                    if (isNetworkShareSurveyTabular)
                    {
                        foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicsWithStyle(networkShareSurvey, Survey.Util.SurveyHelper.TopicStyle.Table))
                        {
                            if (t.Table != null && t.Table.Rows != null)
                            {
                                foreach (Survey.Model.InformTableRow itr in t.Table.Rows)
                                {
                                    if (itr.Cells != null && itr.Cells.Count > 2)
                                    {
                                        // Column index 2 holds the classification and must equal
                                        // 'Has ePHI' exactly, letter case included.
                                        string cellValue = itr.Cells[2].Value.ToString();

                                        if (!String.IsNullOrEmpty(cellValue) && cellValue == "Has ePHI")
                                        {
                                            if (itr.Tags.Count > 1)
                                            {
                                                // Tag 0 is the principal name and tag 1 the access
                                                // type; both are matched as upper-cased substrings,
                                                // so 'Everyone' with 'FullControl' matches while
                                                // 'Everyone' with 'Read' does not.
                                                string sidName = itr.Tags[0].ToString();
                                                string accessType = itr.Tags[1].ToString();

                                                if (sidName.ToUpper().Contains("EVERYONE") && accessType.ToUpper().Contains("FULLCONTROL"))
                                                {
                                                    presentUnrestrictedShareIssue = true;
                                                    // The topic's name, not the row, identifies the
                                                    // share, so several matching rows in one table give
                                                    // one line.
                                                    if (!unrestrictedNetworkShares.Contains(t.Name))
                                                    {
                                                        unrestrictedNetworkShares.Add(t.Name);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // In topic form each SHARE topic carries the classification as its
                        // response and the same two tags.
                        foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicWithId(networkShareSurvey, "SHARE"))
                        {
                            if (!String.IsNullOrEmpty(t.Response) && t.Response == "Has ePHI")
                            {
                                if (t.Tags.Count > 1)
                                {
                                    string sidName = t.Tags[0] as string;
                                    string accessType = t.Tags[1] as string;

                                    if (sidName.ToUpper().Contains("EVERYONE") && accessType.ToUpper().Contains("FULLCONTROL"))
                                    {
                                        presentUnrestrictedShareIssue = true;
                                        if (!unrestrictedNetworkShares.Contains(t.Name))
                                        {
                                            unrestrictedNetworkShares.Add(t.Name);
                                        }
                                    }
                                }
                            }
                        }
                    }


                    if (presentUnrestrictedShareIssue || DEBUG)
                    {
                        issueDetail.IssueCodeId = "UnrestrictedNetworkShareWithEphi";
                        issueDetail.Cfr = "§164.308(a)(4) " + IL8NHelper._getstring(category, "S227", "Information Access Management - Implement policies and procedures for authorizing access to electronic protected health information.");
                        issueDetail.Title = IL8NHelper._getstring(category, "S228", "Unrestricted network share with ePHI");
                        issueDetail.Recommendation = IL8NHelper._getstring(category, "S229", "Investigate the network shares containing ePHI with unrestricted access. Limit access to the minimum necessary.");
                        issueDetail.Issue = IL8NHelper._getstring(category, "S230", "Network shares containing ePHI were found as completely unrestricted (granting access to 'Everyone').");
                        issueDetail.Probability = 95;
                        issueDetail.Score = 80;
                        issueDetail.Severity = 89;

                        List<string> oldLines = new List<string>();
                        foreach (string s in unrestrictedNetworkShares)
                        {
                            AddExtraInformation(issueDetail, s);
                            oldLines.Add(s);
                        }

                        foreach (var oldAdd in oldIssueParts)
                        {
                            // A previous share line returns only when no current share name
                            // matches it.
                            if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                            {
                                AddExtraInformation(issueDetail, oldAdd, true);
                            }
                        }
                    }
                    break;
                case HipaaIssueType.FewSecurityPatches:
                    {
                        // Counts computers that both appear in
                        // GetComputersIdsMissingCriticalPatches and have any non-empty
                        // classification on the computer worksheet. No try block guards the
                        // database calls, though bad tags are skipped row by row.
                        List<int> ids = data.GetComputersIdsMissingCriticalPatches(0, Int32.MaxValue);
                        List<int> missingFix = new List<int>();

                        if (isComputerIdSurveyTabular)
                        {
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicsWithStyle(computerIdentificationWorksheet, Survey.Util.SurveyHelper.TopicStyle.Table))
                            {
                                // GetRowsWithResponse reads column index 5, the classification
                                // column; any non-empty response counts, not only 'Has ePHI'.
                                foreach (Survey.Util.RowResponse rr in Survey.Util.SurveyHelper.GetRowsWithResponse(t, 5))
                                {
                                    if (!String.IsNullOrEmpty(rr.Response))
                                    {
                                        if (rr.Row.Tags.Count > 0)
                                        {
                                            try
                                            {
                                                // A tag that is not a number throws here and only
                                                // that row is skipped by the empty catch.
                                                int computerId = Convert.ToInt32(rr.Row.Tags[0]);
                                                if (ids.Contains(computerId))
                                                {
                                                    if (!missingFix.Contains(computerId))
                                                    {
                                                        missingFix.Add(computerId);
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // Gracefully
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicWithId(computerIdentificationWorksheet, "CI_1000"))
                            {
                                if (!String.IsNullOrEmpty(t.Response))
                                {
                                    if (t.Tags.Count > 0)
                                    {
                                        try
                                        {
                                            int computerId = Convert.ToInt32(t.Tags[0]);
                                            if (ids.Contains(computerId))
                                            {
                                                if (!missingFix.Contains(computerId))
                                                {
                                                    missingFix.Add(computerId);
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Gracefully
                                        }
                                    }
                                }
                            }
                        }

                        // In the snapshot report the worksheet result is thrown away and every
                        // computer the database lists as lacking critical patches is used instead.
                        if (forBrivolorSnapshotReport)
                        {
                            // use the sqlite table WindowsUpdate data
                            missingFix = data.GetComputersIdsMissingCriticalPatches(0, Int32.MaxValue);
                        }

                        // The count is of distinct computers: 0 gives nothing, 1 to 3 give this
                        // issue, 4 or more fall to LotsSecurityPatches. Precedence makes it (1 to
                        // 3) or DEBUG.
                        if (missingFix.Count <= 3 && missingFix.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "FewSecurityPatches";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S90", "Few Security patches missing on computers with ePHI");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S558", "Address patching on computers missing 1-3 security patches.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S231", "Security patches are missing on computers designated as having ePHI. Maintaining proper security patch levels is required by HIPAA to prevent unauthorized access and the spread of malicious software.") + " " + IL8NHelper._getstring(category, "S232", "Few is defined as missing 3 or less patches.");
                            issueDetail.Probability = 90;
                            issueDetail.Score = 75;
                            issueDetail.Severity = 70;

                            // Computers are listed through the Computer overload; no previous
                            // lines are carried over here.
                            foreach (var computerId in missingFix)
                            {
                                Computer c = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                                AddExtraInformation(issueDetail, c);
                            }
                        }
                    }
                    break;

                case HipaaIssueType.LotsSecurityPatches:
                    {
                        // Same selection as FewSecurityPatches, step for step; only the final
                        // count test differs.
                        List<int> ids = data.GetComputersIdsMissingCriticalPatches(0, Int32.MaxValue);
                        List<int> missingFix = new List<int>();

                        if (isComputerIdSurveyTabular)
                        {
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicsWithStyle(computerIdentificationWorksheet, Survey.Util.SurveyHelper.TopicStyle.Table))
                            {
                                foreach (Survey.Util.RowResponse rr in Survey.Util.SurveyHelper.GetRowsWithResponse(t, 5))
                                {
                                    if (!String.IsNullOrEmpty(rr.Response))
                                    {
                                        if (rr.Row.Tags.Count > 0)
                                        {
                                            try
                                            {
                                                int computerId = Convert.ToInt32(rr.Row.Tags[0]);
                                                if (ids.Contains(computerId))
                                                {
                                                    if (!missingFix.Contains(computerId))
                                                    {
                                                        missingFix.Add(computerId);
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // Gracefully
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicWithId(computerIdentificationWorksheet, "CI_1000"))
                            {
                                if (!String.IsNullOrEmpty(t.Response))
                                {
                                    if (t.Tags.Count > 0)
                                    {
                                        try
                                        {
                                            int computerId = Convert.ToInt32(t.Tags[0]);
                                            if (ids.Contains(computerId))
                                            {
                                                if (!missingFix.Contains(computerId))
                                                {
                                                    missingFix.Add(computerId);
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Gracefully
                                        }
                                    }
                                }
                            }
                        }

                        if (forBrivolorSnapshotReport)
                        {
                            // use the sqlite table WindowsUpdate data
                            missingFix = data.GetComputersIdsMissingCriticalPatches(0, Int32.MaxValue);
                        }

                        // More than three computers, e.g. 4, raise this issue, so the few and lots
                        // cases never both fire for one count unless DEBUG is on.
                        if (missingFix.Count > 3 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "LotsSecurityPatches";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S233", "LOTS of Security patches missing on computers");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S563", "Address patching on computers missing 4+ security patches.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S231", "Security patches are missing, maintaining proper security patch levels is required by HIPAA to prevent unauthorized access and the spread of malicious software.") + " " + IL8NHelper._getstring(category, "S234", "Lots is defined as missing 3 or more patches and may be an indicator of issues with the patching system.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 90;
                            issueDetail.Severity = 99;

                            foreach (var computerId in missingFix)
                            {
                                Computer c = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                                AddExtraInformation(issueDetail, c);
                            }
                        }
                    }
                    break;

                case HipaaIssueType.DecommissionedComputers:
                    // Lists computers that the inactive-computer worksheet marks exactly 'Verified
                    // Inactive'; no try block guards the database lookups.
                    List<int> inactiveComputerIds = new List<int>();

                    // Without that worksheet nothing happens, not even under DEBUG, because the
                    // whole check sits inside this null test.
                    if (inactiveComputerIdentificationWorksheet != null)
                    {
                        if (isInactiveComputerSurveyTabular)
                        {
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicsWithStyle(inactiveComputerIdentificationWorksheet, Survey.Util.SurveyHelper.TopicStyle.Table))
                            {
                                // Column index 5 carries the verification answer; 'verified
                                // inactive' in other letter case does not count.
                                foreach (Survey.Util.RowResponse rr in Survey.Util.SurveyHelper.GetRowsWithResponse(t, 5))
                                {
                                    if (!String.IsNullOrEmpty(rr.Response) && rr.Response == "Verified Inactive")
                                    {
                                        if (rr.Row.Tags.Count > 0)
                                        {
                                            try
                                            {
                                                int computerId = Convert.ToInt32(rr.Row.Tags[0]);
                                                if (!inactiveComputerIds.Contains(computerId))
                                                {
                                                    inactiveComputerIds.Add(computerId);
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                // Gracefully
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In topic form each ICI_1000 topic is one computer, its response the
                            // answer and tag 0 the id.
                            foreach (Survey.Model.Topic t in Survey.Util.SurveyHelper.GetTopicWithId(inactiveComputerIdentificationWorksheet, "ICI_1000"))
                            {
                                if (!String.IsNullOrEmpty(t.Response) && t.Response == "Verified Inactive")
                                {
                                    if (t.Tags.Count > 0)
                                    {
                                        try
                                        {
                                            int computerId = Convert.ToInt32(t.Tags[0]);
                                            if (!inactiveComputerIds.Contains(computerId))
                                            {
                                                inactiveComputerIds.Add(computerId);
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            // Gracefully
                                        }
                                    }
                                }
                            }
                        }

                        if (inactiveComputerIds.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "DecommissionedComputers";
                            // Title and Issue share key S908, so both show the same sentence.
                            issueDetail.Title = IL8NHelper._getstring(category, "S908", "Active Directory contains computers verified as inactive/decommissioned.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S909", "Properly maintain Active Directory by removing inactive/decommissioned computers.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S908", "Active Directory contains computers verified as inactive/decommissioned.");
                            issueDetail.Cfr = "§164.306(a)(2): " + IL8NHelper._getstring(category, "S907", "Security Standards - General Requirements - Protect against any reasonably anticipated threats or hazards to the security or integrity of such information.");
                            issueDetail.Probability = 100;
                            issueDetail.Score = 10;
                            issueDetail.Severity = 10;

                            foreach (var computerId in inactiveComputerIds)
                            {
                                Computer c = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                                AddExtraInformation(issueDetail, c);
                            }
                        }
                    }
                    break;

                case HipaaIssueType.CloudServicesEphi:
                    try
                    {
                        // Checks for remote-access cloud apps on computers classified 'Has ePHI'
                        // or 'Access Gateway to ePHI', or on every computer in the snapshot
                        // report.
                        List<int> doesExcludeApplications = new List<int>();

                        if (forBrivolorSnapshotReport)
                        {
                            // will just scan all computers
                            doesExcludeApplications = data.GetAllComputerIds();
                        }
                        else
                        {
                            doesExcludeApplications.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetComputerWithePHIComputerId(computerIdentificationWorksheet, data, "Has ePHI"));
                            doesExcludeApplications.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetComputerWithePHIComputerId(computerIdentificationWorksheet, data, "Access Gateway to ePHI"));
                        }

                        // The helper's returned strings decide the issue and become the lines, one
                        // per string.
                        List<string> cloudServiceFoundOnComputers = Util.Issues.HIPAA.HipaaGeneral.GetComputersWithCloudServiceApp(data, doesExcludeApplications);

                        if (cloudServiceFoundOnComputers.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "CloudServicesEphi";
                            issueDetail.Cfr = "§164.308(a)(4)(ii)(B): " + IL8NHelper._getstring(category, "S126", "Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S893", "Remote Access Cloud Services could potentially expose ePHI either visually or through data transmission.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S894", "It is recommended to not use third-party remote access services on systems that could potentially display or access ePHI.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S895", "Remote Access Cloud Services are in use and may pose potential ePHI risk.");
                            issueDetail.Probability = 50;
                            issueDetail.Score = 65;
                            issueDetail.Severity = 70;


                            List<string> oldLines = new List<string>();
                            foreach (String s in cloudServiceFoundOnComputers)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Old lines are re-added only when ContainsIssueDetailNewLogic
                                // finds no current counterpart.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;
                case HipaaIssueType.SyncFoldersEphi:
                    try
                    {
                        // Same computer selection as CloudServicesEphi, but the helper looks for
                        // sync-folder apps instead.
                        List<int> doesExcludeApplications = new List<int>();

                        if (forBrivolorSnapshotReport)
                        {
                            // will just scan all computers
                            doesExcludeApplications = data.GetAllComputerIds();
                        }
                        else
                        {
                            doesExcludeApplications.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetComputerWithePHIComputerId(computerIdentificationWorksheet, data, "Has ePHI"));
                            doesExcludeApplications.AddRange(Util.Issues.HIPAA.HipaaGeneral.GetComputerWithePHIComputerId(computerIdentificationWorksheet, data, "Access Gateway to ePHI"));
                        }

                        List<string> cloudSyncFoldersFoundOnComputers = Util.Issues.HIPAA.HipaaGeneral.GetComputersWithSyncFoldersApp(data, doesExcludeApplications);

                        if (cloudSyncFoldersFoundOnComputers.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "SyncFoldersEphi";
                            issueDetail.Cfr = "§164.308(a)(4)(ii)(B): " + IL8NHelper._getstring(category, "S12600", "Implement policies and procedures to prevent the unauthorized use of Remote Access Sync folder services to enable access, transmission, or storage of ePHI.");
                            issueDetail.Title = IL8NHelper._getstring(category, "S1001", "Remote Access Sync folder services could potentially expose ePHI either visually or through data transmission");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S89400", "It is recommended to not use third-party Remote Access Sync folder services that could potentially expose ePHI to unauthorized access during data transmission or storage.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1002", "Remote Access Sync folder Services are in use and may pose potential ePHI risk.");
                            issueDetail.Probability = 50;
                            issueDetail.Score = 65;
                            issueDetail.Severity = 70;


                            List<string> oldLines = new List<string>();
                            foreach (String s in cloudSyncFoldersFoundOnComputers)
                            {
                                AddExtraInformation(issueDetail, s);
                                oldLines.Add(s);
                            }

                            foreach (var oldAdd in oldIssueParts)
                            {
                                // Previous sync-folder lines return only when no current line
                                // matches them.
                                if (!Reports.Util.IssueUtil.ContainsIssueDetailNewLogic(oldLines, oldAdd))
                                {
                                    AddExtraInformation(issueDetail, oldAdd, true);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;

                case HipaaIssueType.ExternalVulCritical:
                    try
                    {
                        // Collects high-severity findings from the external scans into a set, so
                        // an entry added twice is listed once. externalScansList is cast to
                        // OpenVas7Builder; any other builder type throws InvalidCastException,
                        // which is logged and ends the case.
                        HashSet<string> externalNvt = new HashSet<string>();
                        foreach (Openvas.OpenVas7.OpenVas7Scan os in ((Openvas.OpenVas7Builder)externalScansList).GetScans())
                        {
                            // Scans with no high issues are skipped before their vulnerability
                            // lists are read.
                            if (os.totalIssuesHigh > 0)
                            {
                                foreach (Openvas.OpenVas7.OpenVas7Nvt ot in os.nvtList)
                                {
                                    if (ot.issuesHigh > 0)
                                    {
                                        // ID:  nvtname + Cvss + IP (for uniqueness)
                                        IfNotInHashSetAddNvtNameCvssIp(ref externalNvt, ot, os);
                                    }
                                }
                            }
                                
                        }

                        // DEMO_MODE, not DEBUG, forces this issue; lines come straight from the
                        // set in its enumeration order, which HashSet does not define, and no
                        // previous lines are carried over.
                        if (externalNvt.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = "ExternalVulCritical";
                            issueDetail.Title = IL8NHelper._getstring(category, "S45", "Critical External Vulnerabilities Detected");
                            issueDetail.Issue = IL8NHelper._getstring(category,"S842", "Critical external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "We recommend assessing the risk of each vulnerability and remediating all external vulnerabilities as prescribed") + ".";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Probability = 95;
                            issueDetail.Severity = 95;
                            issueDetail.Score = 95;
                            foreach (string nvt in externalNvt)
                            {
                                AddExtraInformation(issueDetail, nvt);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;

                case HipaaIssueType.ExternalVulMedium:
                    try
                    {
                        // Medium-severity twin of the critical check, filtering on
                        // totalIssuesMedium and issuesMedium with the same cast and set.
                        HashSet<string> externalNvt = new HashSet<string>();
                        foreach (Openvas.OpenVas7.OpenVas7Scan os in ((Openvas.OpenVas7Builder)externalScansList).GetScans())
                        {
                            if (os.totalIssuesMedium > 0)
                            {
                                foreach (Openvas.OpenVas7.OpenVas7Nvt ot in os.nvtList)
                                {
                                    if (ot.issuesMedium > 0)
                                    {
                                        // ID:  nvtname + Cvss + IP (for uniqueness)
                                        IfNotInHashSetAddNvtNameCvssIp(ref externalNvt, ot, os);
                                    }
                                }
                            }

                        }

                        // DEMO_MODE forces the issue here as well, and the set's entries become
                        // the lines with no carry-over.
                        if (externalNvt.Count > 0 || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = "ExternalVulMedium";
                            issueDetail.Title = IL8NHelper._getstring(category, "S48", "Medium External Vulnerabilities Detected");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S844", "Medium severity external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "Assess the risk of each vulnerability and remediate all external vulnerabilities as prescribed") + ".";
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S125", "Protection From Malicious Software - Procedures for guarding against, detecting, and reporting malicious software.");
                            issueDetail.Probability = 75;
                            issueDetail.Severity = 75;
                            issueDetail.Score = 70;
                            foreach (string nvt in externalNvt)
                            {
                                AddExtraInformation(issueDetail, nvt);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;

#region Unsupported Office Applications (FOX-18)
                case HipaaIssueType.UnsupportedOfficeApplications:
                    try
                    {
                        // Lists Office installs that GetUnsupportedOfficeIssueLineItems reports
                        // for the computers included by run date; the id list is filled by
                        // reference.
                        List<string> unsupportedOfficeVersions = new List<string>();
                        List<int> computerIdsWithUnsupportedOfficeVersions = new List<int>();
                        List<Computer> computers = data.GetComputersIncludedByRunDatePartsBase();

                        // Pull out unsupported office instances from "InstalledApplication" SQLite table.
                        unsupportedOfficeVersions = data.GetUnsupportedOfficeIssueLineItems(ref computerIdsWithUnsupportedOfficeVersions, computers);

                        if (unsupportedOfficeVersions.Count > 0 || DEBUG)
                        {
                            issueDetail.IssueCodeId = "HipaaIssueType.UnsupportedOfficeApplications"; // -- Must be unique from other Microsoft Office Issues.
                            issueDetail.Probability = 98;
                            issueDetail.Score = 97;
                            issueDetail.Severity = 95;
                            issueDetail.Title = IL8NHelper._getstring(category, "S1412", "Unsupported Microsoft Office Applications");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1413", "Detected Microsoft Office Applications that are no longer supported by Microsoft. Unsupported software no longer receives vital security patches and present an inherent risk.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S1414", "Upgrade Microsoft Office versions that are no longer supported.");
                            issueDetail.Cfr = "§164.308(A)(5)(ii)(B): " + IL8NHelper._getstring(category, "S1415", "Security Awareness and Training - Procedures for guarding against, detecting, and reporting malicious software.");

                            List<string> oldLines = new List<string>();
                            foreach (string f in unsupportedOfficeVersions)
                            {
                                AddExtraInformation(issueDetail, f);
                                oldLines.Add(f);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error determining issue: " + ex);
                    }
                    break;
#endregion
            }

            // The result ignores which case ran: any positive Score, whether set by a case above
            // or already present on entry, counts as an issue.
            bool hasIssue = false;

            if (issueDetail.Score > 0)
            {
                hasIssue = true;
            }

            return hasIssue;
        }
    }
}
#endregion
