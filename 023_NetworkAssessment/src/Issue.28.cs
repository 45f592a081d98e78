/*
 * Builds the wording of report findings as lists of Word runs, so one sentence can be put together
 * from localized phrases and live counts. Each GetIssueRuns overload switches on the issue type,
 * asks its data source for counts or name lists, and appends runs in reading order, choosing
 * singular or plural phrases and separators from those counts. Each phrase is fetched from
 * IL8NHelper._getstring with a string key and the English wording, together with the shared
 * category value. Issue types that a given overload does not handle fall to its default branch and
 * yield an empty list. The last four overloads only forward to a wider overload, passing null for
 * the sources they do not take.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using MindFusion.Drawing;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using Utility;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Covers the security assessment issues: external scan results, outbound protocol leakage,
        /// unrestricted control ports, web categories, insecure Wi-Fi, policy consistency and
        /// password policy. Runs are only collected, and the caller decides where the list goes in
        /// the document.
        /// </summary>
        public static List<Run> GetIssueRuns(IssueType issueType, SecurityAssessment data, OpenVas5Scan[] scans, Dictionary<string, WifiNetwork> wifiScans)
        {
            // Callers receive this list even when nothing matched, so an unhandled issue type
            // gives an empty list rather than null.
            List<Run> runs = new List<Run>();

            switch (issueType)
            {
                case IssueType.SecurityExternalVulnerabilities:
                    // The three counters start at zero and are filled in through ref parameters by
                    // the scan helper.
                    int highCount = 0, medCount = 0, lowCount = 0;
                    OpenVas5Scan.GetScanCategoryCount(ref highCount, ref medCount, ref lowCount, scans);

                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S235", "From an external vulnerability scan, we discovered") + " ", false, false, false));
                    // Counts of zero are left out of the sentence entirely. For example, high 2,
                    // medium 3, low 0 reads "2 high risk and 3 medium risk vulnerabilities. ",
                    // while high 2, medium 3, low 1 reads "2 high risk, 3 medium risk and 1 low
                    // risk vulnerabilities. ".
                    if (highCount > 0)
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + highCount.ToString() + " " + IL8NHelper._getstring(category, "S236", "high risk"), false, false, false));
                    }

                    if (medCount > 0)
                    {
                        // A comma is used only when a low count will follow, because the low block
                        // then supplies the final "and". Otherwise this "and" joins the high and
                        // medium counts.
                        if (highCount > 0)
                        {
                            if (lowCount > 0)
                                runs.Add(OfficeWordAPIUtil.CreateRun(", ", false, false, false));
                            else
                                runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S237", "and") + " ", false, false, false));
                        }
                        runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + medCount.ToString() + " " + IL8NHelper._getstring(category, "S238", "medium risk"), false, false, false));
                    }
                    if (lowCount > 0)
                    {
                        // The low count gets a leading "and" whenever any earlier count was
                        // written, which keeps the serial joining consistent with the medium
                        // block.
                        if (highCount > 0 || medCount > 0)
                            runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S237", "and") + " ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + lowCount.ToString() + " " + IL8NHelper._getstring(category, "S239", "low risk"), false, false, false));
                    }
                    // The singular noun is used only when the three counts add up to exactly one.
                    // A total of zero also takes the plural form.
                    if ((highCount + medCount + lowCount) == 1)
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S240", "vulnerability") + ". ", false, false, false));
                    else
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S241", "vulnerabilities") + ". ", false, false, false));
                    break;
                case IssueType.Leakage:
                    List<String> protocolLeakList = data.GetProtocolsFromProtocolLeakagePortList();
                    // The denominator is the size of the whole computer list. The numerator comes
                    // from a separate summary field, so the two are not checked against each other
                    // here.
                    int computerCount = data.ComputerList.Count;

                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S242", "System protocols were allowed to be sent outbound on") + " ", false, false, false));
                    // The result reads as "N out of M", with the trailing word "computers"
                    // supplied by the next run.
                    runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + data.summaryEndPointsWithProtocolLeaks.ToString() + " " + IL8NHelper._getstring(category, "S243", "out of") + " " + computerCount.ToString(), false, false, false));
                    runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S244", "computers. The protocols include") + " ", false, false, false));
                    // The leaked protocol names are expanded into runs by the shared list helper,
                    // and a period is added after the list.
                    runs.AddRange(OfficeWordAPIUtil.GetRunsForItems(protocolLeakList, true));

                    runs.Add(OfficeWordAPIUtil.CreateRun(". ", false, false, false));
                    break;
                case IssueType.SystemControls:
                    List<String> unrestrictedProtocols = data.GetProtocolsFromControlPortList();

                    // Singular wording is chosen only for a count of exactly one, so a count of
                    // zero reads "0 protocols".
                    if (data.unrestrictedSystemControlPortList.Count == 1)
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + data.unrestrictedSystemControlPortList.Count.ToString() + " " + IL8NHelper._getstring(category, "S245", "protocol"), false, false, false));
                    }
                    else
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + data.unrestrictedSystemControlPortList.Count.ToString() + " " + IL8NHelper._getstring(category, "S246", "protocols"), false, false, false));
                    }

                    runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S247", "which should be limited to only being allowed externally on dedicated systems were found to be unrestricted.") + " ", false, false, false));

                    // The same count test picks "This protocol is" or "These protocols include" so
                    // that it agrees with the number written above.
                    if (data.unrestrictedSystemControlPortList.Count == 1)
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S248", "This protocol is") + " ", false, false, false));
                    }
                    else
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S249", "These protocols include") + " ", false, false, false));
                    }
                    // The protocol names come from the control port list and are appended with no
                    // closing run after them.
                    runs.AddRange(OfficeWordAPIUtil.GetRunsForItems(unrestrictedProtocols, true));
                    break;
                case IssueType.UserControls:
                    List<String> categories = data.GetUrlCategories();

                    // The whole lead-in is a single localized phrase, followed by the URL category
                    // names as a list and a closing period.
                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S250", "Controlling access to the Internet and websites may reduce security, legal, and productivity risks. Unrestricted access was found for websites categorized as") + " ", false, false, false));
                    runs.AddRange(OfficeWordAPIUtil.GetRunsForItems(categories, true));
                    runs.Add(OfficeWordAPIUtil.CreateRun(". ", false, false, false));
                    break;
                case IssueType.InsecureWireless:
                    // The count of Wi-Fi networks judged insecure comes from the scan dictionary
                    // passed in by the caller.
                    int wirelessScanResult = WifiScan.GetInsecurityWirelessNetworkCount(wifiScans);

                    runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + wirelessScanResult.ToString() + " " + IL8NHelper._getstring(category, "S251", "broadcasted"), false, false, false));
                    // Only a count of exactly one takes the "was" phrasing. Zero and larger counts
                    // take "were".
                    if (wirelessScanResult == 1)
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S252", "wireless networks was") + " ", false, false, false));
                    else
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S253", "wireless networks were") + " ", false, false, false));

                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S254", "found to be using no or weak security. These networks may not from your organization, but open access may encourage employees to access the insecure networks without contemplating the inherent dangers. During our assessment, we did not connect to the networks themselves and therefore do not know for certain if a secondary security layer has been implemented, such as a guest web authentication.") + " ", false, false, false));
                    break;
                case IssueType.InconsistentPolicies:
                    // The percentage is filled in through ref by GetPolicyConsistency and is not
                    // used after that in this branch.
                    double inconsistencyPercentage = 0;
                    Dictionary<string, int> policyInconsistencies = data.GetPolicyConsistency(ref inconsistencyPercentage);
                    List<String> inconsistentPolicies = new List<string>();
                    List<String> minorPolicyInconsistencies = new List<string>();

                    // Each value is a consistency score for one policy. Scores below 80 count as
                    // significant, 80 to 99 count as minor, and 100 is left out. For example, 75
                    // is significant, 95 is minor and 100 is not reported.
                    foreach (string key in policyInconsistencies.Keys)
                    {
                        string policyName = key;
                        // The score is read with the original key before the display name is
                        // changed, because the renamed text would not be found in the dictionary.
                        int consistency = policyInconsistencies[policyName];
                        // Replace rewrites every occurrence of "Policy", so "Password Policy" is
                        // shown as "Password Policies".
                        if (policyName.Contains("Policy")) policyName = policyName.Replace("Policy", "Policies");
                        if (consistency < 80)
                            inconsistentPolicies.Add(policyName);
                        else if (consistency < 100)
                            minorPolicyInconsistencies.Add(policyName);
                    }

                    // DEMO_MODE forces this sentence to be written even when the list is empty.
                    if (inconsistentPolicies.Count > 0 || DEMO_MODE)
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S255", "Significant inconsistencies in") + " ", false, false, false));
                        runs.AddRange(OfficeWordAPIUtil.GetRunsForItems(inconsistentPolicies, true));
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S256", "were found during the assessment.") + " ", false, false, false));
                    }

                    if (minorPolicyInconsistencies.Count > 0 || DEMO_MODE)
                    {
                        // A single space separates the minor sentence from the significant
                        // sentence when both are present.
                        if (inconsistentPolicies.Count > 0) runs.Add(OfficeWordAPIUtil.CreateRun(" ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S257", "Minor differences were found in") + " ", false, false, false));
                        runs.AddRange(OfficeWordAPIUtil.GetRunsForItems(minorPolicyInconsistencies, true));
                        // The sentence ending depends on whether a significant list came first:
                        // with one it closes with ". ", and without one it closes with "during the
                        // assessment.".
                        if (inconsistentPolicies.Count > 0)
                            runs.Add(OfficeWordAPIUtil.CreateRun(". ", false, false, false));
                        else
                            runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S258", "during the assessment.") + " ", false, false, false));
                    }
                    break;
                case IssueType.PasswordPolicies:
                    int neverExpireCount = 0, noComplexCount = 0, neverReuseCount = 0;
                    // The counters bind to the ref parameters by position in the order reuse,
                    // complexity, expiry. Reordering these arguments would attach the counts to
                    // the wrong sentences below.
                    data.GetPasswordNotEnforcedCount(ref neverReuseCount, ref noComplexCount, ref neverExpireCount);
                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S259", "Some best practices for a strong password policy have not been implemented.") + " ", false, false, false));
                    // Each counter is only tested for being above zero. The sentence then always
                    // says "all systems" and never prints the count itself.
                    if (neverReuseCount > 0)
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S260", "Password reuse is not enforced on") + " ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S261", "all"), false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S262", "systems.") + " ", false, false, false));
                    }

                    if (noComplexCount > 0)
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S263", "Complex passwords are not required on") + " ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S261", "all"), false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S262", "systems.") + " ", false, false, false));
                    }

                    if (neverExpireCount > 0)
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S264", "Passwords are set to never expire on") + " ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S261", "all"), false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S262", "systems.") + " ", false, false, false));
                    }
                    break;
                default:
                    break;
            }
            return runs;
        }

        /// <summary>
        /// Covers the Exchange assessment issues: empty distribution lists, mailboxes close to
        /// their quota, and mailboxes without a quota.
        /// </summary>
        public static List<Run> GetIssueRuns(IssueType issueType, ExchangeAssessment2 data)
        {
            List<Run> runs = new List<Run>();

            switch (issueType)
            {
                case IssueType.EmptyDistributionLists:
                    // The empty count comes from a helper, but the total is read directly from the
                    // distributionGroups collection. The two numbers form "We discovered and
                    // documented T distribution lists. E lists do not contain…".
                    int emptyCount = data.GetEmptyDistributionListCount();
                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S265", "We discovered and documented") + " ", false, false, false));
                    runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + data.distributionGroups.Count.ToString(), false, false, false));
                    runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S266", "distribution lists.") + " ", false, false, false));
                    runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + emptyCount.ToString(), false, false, false));
                    // Singular "list does" is used only for exactly one. Zero reads "0 lists do".
                    if (emptyCount == 1)
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S267", "list does") + " ", false, false, false));
                    }
                    else
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S268", "lists do") + " ", false, false, false));
                    }
                    runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S269", "not contain any members or groups.") + " ", false, false, false));
                    break;
                case IssueType.MailboxQuota:
                    // The same helper is called with thresholds 90, 75 and 50, and each result
                    // drives its own clause.
                    int over90Count = data.GetHighMailboxUtilizationCount(90);
                    int over75Count = data.GetHighMailboxUtilizationCount(75);
                    int over50Count = data.GetHighMailboxUtilizationCount(50);
                    // The 90% sentence is left out when nothing is above 90. When it is written, a
                    // count other than one takes the plural "There are … mailboxes".
                    if (over90Count > 0)
                    {
                        if (over90Count != 1)
                        {
                            runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S270", "There are") + " ", false, false, false));
                            runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + over90Count.ToString() + " " + IL8NHelper._getstring(category, "S271", "mailboxes"), false, false, false));
                            runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S272", "that have used more than 90% of its quota and is at risk of quota violation.") + " ", false, false, false));
                        }
                        else
                        {
                            runs.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S273", "There is") + " ", false, false, false));
                            runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + over90Count.ToString() + " " + IL8NHelper._getstring(category, "S274", "mailbox"), false, false, false));
                            runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S275", "that has used more than 90% of its quota and is at risk of quota violation.") + " ", false, false, false));
                        }
                    }
                    // The 75% and 50% clause is written when either count is non-zero, so a zero
                    // can still appear. For example, over75 = 0 and over50 = 4 gives "0 mailboxes
                    // have used over 75% of its quota and 4 mailboxes over 50%. ".
                    if (over75Count > 0 || over50Count > 0)
                    {
                        if (over75Count != 1)
                        {
                            runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + over75Count.ToString() + " " + IL8NHelper._getstring(category, "S271", "mailboxes"), false, false, false));
                            runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S276", "have used over 75% of its quota and") + " ", false, false, false));
                        }
                        else
                        {
                            runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + over75Count.ToString() + " " + IL8NHelper._getstring(category, "S274", "mailbox"), false, false, false));
                            runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S277", "has used over 75% of its quota and") + " ", false, false, false));
                        }

                        // The 50% count picks its noun on its own, independent of the 75% wording
                        // above it.
                        if (over50Count != 1)
                        {
                            runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + over50Count.ToString() + " " + IL8NHelper._getstring(category, "S271", "mailboxes"), false, false, false));
                        }
                        else
                        {
                            runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + over50Count.ToString() + " " + IL8NHelper._getstring(category, "S274", "mailbox"), false, false, false));
                        }
                        // The "50%" text is joined outside the localized phrase, so only the word
                        // "over" goes through the lookup.
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S278", "over") + " 50%. ", false, false, false));
                    }
                    break;
                case IssueType.MailboxNoQuota:
                    // Every count other than exactly one, including zero, takes the plural
                    // sentence.
                    int noQuota = data.GetMailboxWithoutQuotaCount();
                    if (noQuota != 1)
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + noQuota.ToString() + " " + IL8NHelper._getstring(category, "S271", "mailboxes"), false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S279", "do not have quotas assigned.") + " ", false, false, false));
                    }
                    else
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun(string.Empty + noQuota.ToString() + " " + IL8NHelper._getstring(category, "S274", "mailbox"), false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S280", "does not have quota assigned.") + " ", false, false, false));
                    }
                    break;
                default:
                    break;
            }
            return runs;
        }

        /// <summary>
        /// Forwards a vulnerability scan by passing null for the model and for the scan array, so
        /// only vulnData carries data into the wider overload.
        /// </summary>
        public static List<Run> GetIssueRuns(IssueType issueType, VulnerabilityScan vulnData)
        {
            return GetIssueRuns(issueType, (NetworkAssessmentModel)null, vulnData, (OpenVas5Scan[])null);
        }

        /// <summary>
        /// Forwards a scan array with null model and null vulnerability data.
        /// </summary>
        public static List<Run> GetIssueRuns(IssueType issueType, OpenVas5Scan[] scans)
        {
            return GetIssueRuns(issueType, (NetworkAssessmentModel)null, (VulnerabilityScan)null, scans);
        }

        /// <summary>
        /// Forwards a network assessment model with both scan arguments set to null.
        /// </summary>
        public static List<Run> GetIssueRuns(IssueType issueType, NetworkAssessmentModel data)
        {
            return GetIssueRuns(issueType, data, (VulnerabilityScan)null, (OpenVas5Scan[])null);
        }

        /// <summary>
        /// Forwards assessment data and the saved service names, with both scan arguments set to
        /// null.
        /// </summary>
        public static List<Run> GetIssueRuns(IssueType issueType, AssessmentData data, string[] savedServices)
        {
            return GetIssueRuns(issueType, data, (VulnerabilityScan)null, (OpenVas5Scan[])null, savedServices);
        }

    }
}
