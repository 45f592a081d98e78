/*
 * Builds the Word-document text runs that make up the sentence describing one issue in an
 * assessment report. GetIssueRuns switches on the issue type, reads counts from the assessment
 * model or from the supplied scan results, and appends localized phrase runs with the count
 * spliced in. Each count picks singular or plural wording. The caller gets back an ordered list
 * that reads as one or more sentences when the runs are placed end to end. Shared members category
 * and DEMO_MODE from the rest of the partial Issue class affect every lookup and some branch
 * choices.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Returns the runs for issueType in reading order, so their order must be kept when they
        /// are added to a paragraph; only the matching case adds anything, and a type with no case
        /// falls out of the switch and yields an empty list. vulnData and scans are read only by
        /// the ExternalVulnerabilities case, so other callers may pass null for them. Every phrase
        /// is looked up through IL8NHelper with the class's category, a string key and the English
        /// wording, and the three trailing false flags are the same on every run.
        /// </summary>
        private static List<Run> GetIssueRuns(IssueType issueType, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
        {
            // Runs carry their own spacing: most phrase runs end with a space, and runs that
            // follow a number start with one, so joining them without separators gives readable
            // text.
            List<Run> issueRuns = new List<Run>();
            switch (issueType)
            {
                // Dormant users are enabled accounts minus enabled accounts seen within thirty
                // days; for example 50 enabled and 47 recent gives 3, which takes the plural
                // branch.
                case IssueType.InactiveUsers:
                    int dormantUsers = data.GetEnabledUsersCount() - data.GetEnabledUsersWithinThirtyDaysCount();
                    // Only exactly 1 gets singular wording, so a count of 0 is reported with the
                    // plural sentence, as in "0 active user accounts".
                    if (dormantUsers == 1)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S281", "We discovered") + " ", false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(dormantUsers + " " + IL8NHelper._getstring(category, "S282", "active user account that has not logged in within the past 30 days.") + " ", false, false, false));
                        // The singular branch adds a separate advice sentence under its own key,
                        // while the plural branch carries the advice inside its count sentence.
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category, "S283", "These accounts should be reviewed and disabled or removed if they are no longer needed. Active accounts that are not in use may pose a security risk and should be addressed with a User Audit.") + " ", false, false, false));
                    }
                    else
                    {
                        // Same opening phrase and key as the singular branch, so both branches
                        // start with identical text before the count.
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S281", "We discovered") + " ", false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(dormantUsers + " " + IL8NHelper._getstring(category, "S284", "active user accounts that have not logged in within the past 30 days. Active accounts that are not in use may pose a security risk and should be addressed with a User Audit.") + " ", false, false, false));
                    }

                    break;
                case IssueType.InactiveComputers:
                    // Inactive computers are all computers minus those that checked in within
                    // thirty days; for example 120 total and 112 recent gives 8 and the plural
                    // wording.
                    int dormantAssets = data.GetComputersCount() - data.GetComputersWithinThirtyDaysCount();
                    if (dormantAssets == 1)
                    {
                        // Concatenating onto string.Empty turns the int into text before the
                        // phrase is appended.
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + dormantAssets + " " + IL8NHelper._getstring(category, "S285", "computer"), false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S286", "was found as having not checked in during the past 30 days.") + " ", false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + dormantAssets + " " + IL8NHelper._getstring(category, "S287", "computers"), false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S288", "were found as having not checked in during the past 30 days.") + " ", false, false, false));
                    }
                    break;
                case IssueType.OrganizationalUnits:
                    // Only the number of populated OUs is read; no threshold is checked here, so
                    // the sentence is produced whatever the count.
                    int ouCount = data.GetPopulatedOuCount();
                    // When DEMO_MODE is set the singular noun "Organizational Unit." is used
                    // whatever ouCount holds.
                    if (ouCount == 1 || DEMO_MODE)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S281", "We discovered") + " ", false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(ouCount + " " + IL8NHelper._getstring(category, "S289", "populated"), false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S290", "Organizational Unit.") + " ", false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S281", "We discovered") + " ", false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(ouCount + " " + IL8NHelper._getstring(category, "S289", "populated"), false, false, false));
                        // The plural branch adds its own ". " after the noun, while the singular
                        // phrase includes the full stop in the localized string.
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S291", "Organizational Units") + ". ", false, false, false));
                    }
                    break;
                case IssueType.DomainControllers:
                    // Online controllers are derived as the total minus the offline ones, so the
                    // two sentences below always describe the same set of controllers.
                    int offlineDcCount = data.GetOfflineDcCount();
                    int onlineDcCount = data.GetControllersCount() - offlineDcCount;
                    // The offline and online checks are independent: both, one or neither sentence
                    // may be added. For example 3 controllers with 1 offline gives 2 online, so
                    // only the offline sentence appears, while 1 controller that is offline gives
                    // 1 offline and 0 online, so both appear.
                    if (offlineDcCount > 0)
                    {
                        if (offlineDcCount == 1)
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(offlineDcCount + " " + IL8NHelper._getstring(category, "S292", "offline"), false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S293", "domain controller was discovered and should be investigated. An offline domain controller may be a remnant of decommissioning a server which was not properly removed from the domain.") + " ", false, false, false));
                        }
                        else
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(offlineDcCount + " " + IL8NHelper._getstring(category, "S292", "offline"), false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S294", "domain controllers were discovered and should be investigated. An offline domain controller may be a remnant of decommissioning a server which was not properly removed from the domain.") + " ", false, false, false));
                        }
                    }
                    // Fewer than two online controllers is treated as a redundancy risk; 1 uses
                    // "With only" and 0 falls to the plural wording, as in "With 0 online Domain
                    // Controllers".
                    if (onlineDcCount < 2)
                    {
                        if (onlineDcCount == 1)
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S295", "With only") + " ", false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(onlineDcCount + " " + IL8NHelper._getstring(category, "S296", "online"), false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S297", "Domain Controller, there is a heightened risk of business downtime, loss of data, or service outage due to a lack of redundancy.") + " ", false, false, false));

                        }
                        else
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S298", "With") + " ", false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(onlineDcCount + " " + IL8NHelper._getstring(category, "S296", "online"), false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S299", "Domain Controllers, there is a heightened risk of business downtime, loss of data, or service outage due to a lack of redundancy.") + " ", false, false, false));
                        }
                    }
                    break;
                case IssueType.Administrators:
                    int administatorCount = 0;
                    int domainAdminCount = 0;
                    if (administatorCount == 1)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S300", "There is currently") + " ", false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(administatorCount + " " + IL8NHelper._getstring(category, "S301", "Administrator") + " ", false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S302", "There are currently") + " ", false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(administatorCount + " " + IL8NHelper._getstring(category, "S303", "Administrators"), false, false, false));
                    }
                    // The "and" run joins the administrator clause to the domain administrator
                    // clause, so the two counts read as one sentence ending with "listed.".
                    issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S237", "and") + " ", false, false, false));
                    if (domainAdminCount == 1)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(domainAdminCount + " " + IL8NHelper._getstring(category, "S304", "Domain Administrator"), false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(domainAdminCount + " " + IL8NHelper._getstring(category, "S305", "Domain Administrators"), false, false, false));
                    }
                    issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S306", "listed.") + " ", false, false, false));
                    break;
                case IssueType.PasswordStrength:
                    // Two counts are read together: computers with a potential-risk rating and
                    // computers with a severe-risk rating, and each gets its own clause after the
                    // common opening.
                    int passwordPoor = data.GetSecurityPotentialRiskCount();
                    int passwordBad = data.GetSecuritySevereRiskCount();
                    issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S307", "Local Account Passwords on") + " ", false, false, false));
                    // Only the noun after the count changes with passwordPoor; the following "were
                    // found to have a Potential Risk." phrase is the same for either count.
                    if (passwordPoor == 1)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(passwordPoor + " " + IL8NHelper._getstring(category, "S285", "computer"), false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(passwordPoor + " " + IL8NHelper._getstring(category, "S287", "computers"), false, false, false));
                    }
                    issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S308", "were found to have a Potential Risk.") + " ", false, false, false));
                    // The severe-risk count chooses both its noun and its whole closing sentence,
                    // each under a singular or plural key.
                    if (passwordBad == 1)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(passwordBad + " " + IL8NHelper._getstring(category, "S285", "computer"), false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S309", "was found to have a Severe Risks. These are systems where passwords are extremely weak or are not required.") + " ", false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(passwordBad + " " + IL8NHelper._getstring(category, "S287", "computers"), false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S310", "were found to have a Severe Risk. These are systems where passwords are extremely weak or are not required.") + " ", false, false, false));
                    }
                    break;
                case IssueType.PasswordPolicies:
                    // The variable starts at 0 and is filled through the ref argument; whatever
                    // value the call leaves there is printed as a bare number with no noun run
                    // after it.
                    int passwordNeverExpire = 0;
                    data.GetPasswordPolicyPctSetToNeverExpire(ref passwordNeverExpire);
                    // With exactly 1 the singular "enabled domain user has" phrase follows the
                    // number, and any other value, 0 included, gets the plural phrase.
                    if (passwordNeverExpire == 1)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + passwordNeverExpire, false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S311", "enabled domain user has a password that is set to never expire.") + " ", false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + passwordNeverExpire, false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S312", "enabled domain users have passwords that are set to never expire.") + " ", false, false, false));
                    }
                    break;
                case IssueType.ListeningPorts:
                    // One count of computers is read, and the sentence always appears, even when
                    // the count is 0, which reads "0 computers were found".
                    int insecurePorts = data.GetInsecurePortCount();
                    if (insecurePorts == 1)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(insecurePorts + " " + IL8NHelper._getstring(category, "S285", "computer"), false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S313", "was found to be using potentially insecure protocols.") + " ", false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(insecurePorts + " " + IL8NHelper._getstring(category, "S287", "computers"), false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S314", "were found to be using potentially insecure protocols.") + " ", false, false, false));
                    }
                    break;
                case IssueType.OperatingSystemSupport:
                    int supported = 0;
                    int exSupport = 0;
                    int unSupported = 0;
                    // All three support counts are filled by one call through ref parameters, so
                    // each must be initialized before the call as C# requires.
                    data.GetOsSupportedCounts(ref supported, ref exSupport, ref unSupported);
                    // The extended-support sentence is skipped when its count is 0 unless
                    // DEMO_MODE is set; in demo mode a 0 count falls to the plural branch and
                    // prints "0 computers".
                    if (exSupport > 0 || DEMO_MODE)
                    {
                        if (exSupport == 1)
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + exSupport + " " + IL8NHelper._getstring(category, "S285", "computer"), false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S315", "was found to be using an Operating System that is in Extended Support.") + " ", false, false, false));
                        }
                        else
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + exSupport + " " + IL8NHelper._getstring(category, "S287", "computers"), false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S316", "were found to be using an Operating System that is in Extended Support.") + " ", false, false, false));
                        }
                    }
                    // The unsupported-OS sentence is checked on its own, so the output can hold
                    // the extended-support sentence, this one, both or neither; for example
                    // exSupport 0 and unSupported 3 gives only "3 computers were found...".
                    if (unSupported > 0 || DEMO_MODE)
                    {
                        if (unSupported == 1)
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + unSupported + " " + IL8NHelper._getstring(category, "S285", "computer"), false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S317", "was found to be using an Operating System that is no longer supported by the manufacturer and should be upgraded.") + " ", false, false, false));
                        }
                        else
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + unSupported + " " + IL8NHelper._getstring(category, "S287", "computers"), false, false, false));
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S318", "were found to be using an Operating System that is no longer supported by the manufacturer and should be upgraded.") + " ", false, false, false));
                        }
                    }
                    break;
                case IssueType.DHCP:
                    // No count is read here, so the DHCP sentence is one fixed localized phrase.
                    issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S319", "DHCP errors were found on the domain control and should be investigated.") + " ", false, false, false));
                    break;
                case IssueType.MissingPatches:
                    // The count is of computers missing critical patches, not of patches, which is
                    // why the noun is "computer" or "computers" and the phrase says "1 or more".
                    int critical = data.GetComputerCountMissingCriticalPatches();
                    if (critical == 1)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + critical + " " + IL8NHelper._getstring(category, "S285", "computer"), false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S320", "was detected as having 1 or more missing critical patches.") + " ", false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + critical + " " + IL8NHelper._getstring(category, "S287", "computers"), false, false, false));
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S321", "were detected as having 1 or more missing critical patches.") + " ", false, false, false));
                    }
                    break;
                case IssueType.EndpointSecurity:
                    bool avInstalled = false;
                    bool avUpdated = false;
                    int avEnabled = 0;
                    // Three values are filled through ref parameters, and only avEnabled is placed
                    // in the text below, as the number of computers in the sentence.
                    data.GetEndpointSecurityValues(ref avInstalled, ref avUpdated, ref avEnabled);
                    issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S322", "Anti-virus and anti-spyware was scanned for but not detected on") + " ", false, false, false));
                    // The count is its own run, placed between the opening phrase and the noun so
                    // the noun run can start with a space and end the sentence with ". ".
                    issueRuns.Add(OfficeWordAPIUtil.CreateRun(string.Empty + avEnabled, false, false, false));
                    if (avEnabled == 1)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S285", "computer") + ". ", false, false, false));
                    }
                    else
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S287", "computers") + ". ", false, false, false));
                    }
                    break;
                case IssueType.ExternalVulnerabilities:
                    // The single vulnerability scan result is reported only when it exists and
                    // lists at least one host; counts come straight from its ScanDetails summary.
                    if (vulnData != null && vulnData.HostList.Count > 0)
                    {
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S323", "A scan of external vulnerabilities found") + " ", false, false, false));
                        // Holes and warnings are pluralized separately, so "1 security hole and 2
                        // security warnings" is possible.
                        if (vulnData.ScanDetails.securityHoles == 1)
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(vulnData.ScanDetails.securityHoles + " " + IL8NHelper._getstring(category, "S324", "security hole"), false, false, false));
                        }
                        else
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(vulnData.ScanDetails.securityHoles + " " + IL8NHelper._getstring(category, "S325", "security holes"), false, false, false));
                        }
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S237", "and") + " ", false, false, false));
                        if (vulnData.ScanDetails.securityWarnings == 1)
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(vulnData.ScanDetails.securityWarnings + " " + IL8NHelper._getstring(category, "S326", "security warning"), false, false, false));
                        }
                        else
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(vulnData.ScanDetails.securityWarnings + " " + IL8NHelper._getstring(category, "S327", "security warnings"), false, false, false));
                        }
                    }
                    // The array of scans is handled independently of vulnData, so when both
                    // sources are present the report holds two sentences, each starting with the
                    // same "A scan of external vulnerabilities found" phrase.
                    if (scans != null && scans.Length > 0)
                    {
                        // Totals across all scans: each scan's resultHigh counts as security holes
                        // and resultMedium as warnings. For example scans with resultHigh 2 and 0
                        // and resultMedium 1 and 0 give "2 security holes and 1 security warning".
                        int holeCount = 0;
                        int warningCount = 0;
                        foreach (OpenVas5Scan s in scans)
                        {
                            holeCount += s.resultHigh;
                            warningCount += s.resultMedium;
                        }
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S323", "A scan of external vulnerabilities found") + " ", false, false, false));
                        // Singular or plural is chosen on the summed totals, not on any single
                        // scan, so three scans each with 0 holes give "0 security holes".
                        if (holeCount == 1)
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(holeCount + " " + IL8NHelper._getstring(category, "S324", "security hole"), false, false, false));
                        }
                        else
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(holeCount + " " + IL8NHelper._getstring(category, "S325", "security holes"), false, false, false));
                        }
                        issueRuns.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S237", "and") + " ", false, false, false));
                        if (warningCount == 1)
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(warningCount + " " + IL8NHelper._getstring(category, "S326", "security warning"), false, false, false));
                        }
                        else
                        {
                            issueRuns.Add(OfficeWordAPIUtil.CreateRun(warningCount + " " + IL8NHelper._getstring(category, "S327", "security warnings"), false, false, false));
                        }
                    }
                    break;
            }
            // The list is returned even when no run was added, so callers receive an empty list
            // rather than null.
            return issueRuns;
        }
    }
}
