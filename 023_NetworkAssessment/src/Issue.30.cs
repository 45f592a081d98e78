/*
 * Builds the sentences and Word paragraphs that describe assessment findings in a generated
 * report. GetIssueRuns takes an issue type and reads the matching counts from AssessmentData, the
 * vulnerability scan or the OpenVAS scans. It turns them into an ordered list of Word runs and
 * chooses singular or plural wording by whether a count is exactly one. AddIssueParagraph writes
 * one finding into the document body in a fixed order: a colored title with its score, an optional
 * bordered quote block (built by AddHipaaQuoteBlock), the issue text, a recommendation and, when a
 * mitigation reason is set, an exception explanation. Every message is looked up through
 * IL8NHelper with the class's category, a string key and English text passed alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Returns the runs for one issue type, meant to be placed one after another in a single
        /// paragraph. Spacing between words therefore lives in the leading and trailing spaces of
        /// each run's text. vulnData and scans are read only for ExternalVulnerabilities, and
        /// savedServices only for EndpointSecurity. An issue type with no case here yields an empty
        /// list.
        /// </summary>
        private static List<Independentsoft.Office.Word.Run> GetIssueRuns(IssueType issueType, AssessmentData data, VulnerabilityScan vulnData, OpenVas5Scan[] scans, string[] savedServices)
        {
            var results = new List<Run>();

            // Fetched once before the switch for every issue type, although only the
            // InactiveComputers case reads it.
            var summaryInformation = data.GetSummaryInformation();
            switch (issueType)
            {
                case IssueType.InactiveUsers:
                    // get the counts if active for 30 days 
                    int count = data.GetEnabledUsersCount() - data.GetEnabledUsersWithinThirtyDaysCount();
                    // Only the singular branch appends the extra review-and-audit sentence (S283).
                    // A count of 0 takes the plural branch and reads "We discovered 0 active user
                    // accounts...".
                    if (count == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S281", "We discovered") + " "));
                        results.Add(OfficeWordAPIUtil.CreateRun(count.ToString() + " " + IL8NHelper._getstring(category, "S282", "active user account that has not logged in within the past 30 days.") + " "));
                        results.Add(OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category, "S283", "These accounts should be reviewed and disabled or removed if they are no longer needed. Active accounts that are not in use may pose a security risk and should be addressed with a User Audit.") + " "));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S281", "We discovered") + " "));
                        results.Add(OfficeWordAPIUtil.CreateRun(count.ToString() + " " + IL8NHelper._getstring(category, "S328", "active user accounts that have not logged in within the past 30 days.") + " "));
                    }
                    break;
                case IssueType.InactiveComputers:
                    // Computers that have not logged in within 30 days, e.g. computersTotal 50 and
                    // 47 recent gives 3, which produces "3 computers were found as having not
                    // checked in during the past 30 days."
                    int computersCount = summaryInformation.computersTotal - summaryInformation.computersLoginWithinLast30Days;
                    if (computersCount == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + computersCount.ToString() + " " + IL8NHelper._getstring(category, "S285", "computer")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S286", "was found as having not checked in during the past 30 days.") + " "));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + computersCount.ToString() + " " + IL8NHelper._getstring(category, "S287", "computers")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S288", "were found as having not checked in during the past 30 days.") + " "));
                    }
                    break;
                case IssueType.OrganizationalUnits:
                    // get populated org units
                    int numPopulatedOUs = data.GetPopulatedOuCount();
                    // DEMO_MODE forces the singular wording "Organizational Unit." whatever the
                    // count. The plural branch closes the sentence with its own ". " after
                    // "Organizational Units".
                    if (numPopulatedOUs == 1 || DEMO_MODE)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S281", "We discovered") + " "));
                        results.Add(OfficeWordAPIUtil.CreateRun(numPopulatedOUs.ToString() + " " + IL8NHelper._getstring(category, "S289", "populated")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S290", "Organizational Unit.") + " "));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S281", "We discovered") + " "));
                        results.Add(OfficeWordAPIUtil.CreateRun(numPopulatedOUs.ToString() + " " + IL8NHelper._getstring(category, "S289", "populated")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S291", "Organizational Units") + ". "));
                    }
                    break;
                case IssueType.DomainControllers:
                    // find domain controllers
                    // get the list of offline
                    int offlinedcCount = data.GetOfflineDcCount();
                    // get active
                    int activedcCount = data.GetControllersCount() - offlinedcCount;
                    // The offline sentence is emitted only when at least one controller is
                    // offline, so a fully online domain adds nothing here.
                    if (offlinedcCount > 0)
                    {
                        if (offlinedcCount == 1)
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(offlinedcCount.ToString() + " " + IL8NHelper._getstring(category, "S292", "offline")));
                            results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S293", "domain controller was discovered and should be investigated. An offline domain controller may be a remnant of decommissioning a server which was not properly removed from the domain.") + " "));
                        }
                        else
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(offlinedcCount.ToString() + " " + IL8NHelper._getstring(category, "S292", "offline")));
                            results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S294", "domain controllers were discovered and should be investigated. An offline domain controller may be a remnant of decommissioning a server which was not properly removed from the domain.") + " "));
                        }
                    }
                    // The redundancy warning appears whenever fewer than two controllers are
                    // online. Exactly one uses "With only 1 online Domain Controller". Zero falls
                    // to the plural "With 0 online Domain Controllers" wording.
                    if (activedcCount < 2)
                    {
                        if (activedcCount == 1)
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S295", "With only") + " "));
                            results.Add(OfficeWordAPIUtil.CreateRun(activedcCount.ToString() + " " + IL8NHelper._getstring(category, "S296", "online")));
                            results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S297", "Domain Controller, there is a heightened risk of business downtime, loss of data, or service outage due to a lack of redundancy.") + " "));
                        }
                        else
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S298", "With") + " "));
                            results.Add(OfficeWordAPIUtil.CreateRun(activedcCount.ToString() + " " + IL8NHelper._getstring(category, "S296", "online")));
                            results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S299", "Domain Controllers, there is a heightened risk of business downtime, loss of data, or service outage due to a lack of redundancy.") + " "));
                        }
                    }
                    break;
                case IssueType.Administrators:
                    int localAdministrators = 0;
                    int domainAdministrators = 0;

                    // The singular run ends with its own space and the plural run does not. The "
                    // and " run that follows supplies the spacing between the two halves in both
                    // cases.
                    if (localAdministrators == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S300", "There is currently") + " "));
                        results.Add(OfficeWordAPIUtil.CreateRun(localAdministrators.ToString() + " " + IL8NHelper._getstring(category, "S301", "Administrator") + " "));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S302", "There are currently") + " "));
                        results.Add(OfficeWordAPIUtil.CreateRun(localAdministrators.ToString() + " " + IL8NHelper._getstring(category, "S303", "Administrators")));
                    }
                    results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S237", "and") + " "));
                    // Completes the sentence as "<local part> and N Domain Administrator(s)
                    // listed.", with the singular noun only for exactly one.
                    if (domainAdministrators == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(domainAdministrators.ToString() + " " + IL8NHelper._getstring(category, "S304", "Domain Administrator")));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(domainAdministrators.ToString() + " " + IL8NHelper._getstring(category, "S305", "Domain Administrators")));
                    }
                    results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S306", "listed.") + " "));
                    break;
                case IssueType.PasswordStrength:
                    // Both counts are always reported, including zero. The output reads "Local
                    // Account Passwords on N computer(s) were found to have a Potential Risk. M
                    // computer(s) ... Severe Risk..."
                    int potentialRiskCount = data.GetSecurityPotentialRiskCount();
                    int severeCount = data.GetSecuritySevereRiskCount();

                    results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S307", "Local Account Passwords on") + " "));
                    // Only the noun switches on the count here; the verb phrase S308 that follows
                    // is the same for one or many.
                    if (potentialRiskCount == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(potentialRiskCount.ToString() + " " + IL8NHelper._getstring(category, "S285", "computer")));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(potentialRiskCount.ToString() + " " + IL8NHelper._getstring(category, "S287", "computers")));
                    }
                    results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S308", "were found to have a Potential Risk.") + " "));
                    if (severeCount == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(severeCount.ToString() + " " + IL8NHelper._getstring(category, "S285", "computer")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S309", "was found to have a Severe Risks. These are systems where passwords are extremely weak or are not required.") + " "));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(severeCount.ToString() + " " + IL8NHelper._getstring(category, "S287", "computers")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S310", "were found to have a Severe Risk. These are systems where passwords are extremely weak or are not required.") + " "));
                    }
                    break;
                case IssueType.PasswordPolicies:
                    int neverExpireCount = 0;
                    // The method fills neverExpireCount through the ref argument, and only that
                    // count is used in the text. Any value the call returns is not read here.
                    data.GetPasswordPolicyPctSetToNeverExpire(ref neverExpireCount);
                    // The count and its sentence are separate runs. The sentence run starts with a
                    // space so the two read as "N enabled domain user(s) ...".
                    if (neverExpireCount == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + neverExpireCount.ToString()));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S311", "enabled domain user has a password that is set to never expire.") + " "));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + neverExpireCount.ToString()));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S312", "enabled domain users have passwords that are set to never expire.") + " "));
                    }
                    break;
                case IssueType.ListeningPorts:
                    // The insecure-port count is worded as a number of computers using insecure
                    // protocols, e.g. 4 gives "4 computers were found to be using potentially
                    // insecure protocols."
                    int insecurePortCount = data.GetInsecurePortCount();
                    if (insecurePortCount == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(insecurePortCount.ToString() + " " + IL8NHelper._getstring(category, "S285", "computer")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S313", "was found to be using potentially insecure protocols.") + " "));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(insecurePortCount.ToString() + " " + IL8NHelper._getstring(category, "S287", "computers")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S314", "were found to be using potentially insecure protocols.") + " "));
                    }
                    break;
                case IssueType.OperatingSystemSupport:
                    int unsupportedCount = 0;
                    int extendedCount = 0;
                    int basicCount = 0;
                    int noSupportCount = 0;

                    // The four support counts are filled by ref. The text below is built from
                    // extendedCount and basicCount.
                    data.GetOsSupportedCounts(ref unsupportedCount, ref extendedCount, ref basicCount, ref noSupportCount);

                    // The Extended Support sentence appears only for a positive count, or always
                    // in DEMO_MODE, where a count of 0 reads "0 computers were found...". With
                    // both counts at zero and no demo mode, this case returns an empty list.
                    if (extendedCount > 0 || DEMO_MODE)
                    {
                        if (extendedCount == 1)
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + extendedCount.ToString() + " " + IL8NHelper._getstring(category, "S285", "computer")));
                            results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S315", "was found to be using an Operating System that is in Extended Support.") + " "));
                        }
                        else
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + extendedCount.ToString() + " " + IL8NHelper._getstring(category, "S287", "computers")));
                            results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S316", "were found to be using an Operating System that is in Extended Support.") + " "));
                        }
                    }

                    // basicCount is reported with the "no longer supported by the manufacturer"
                    // wording. It follows the same positive-or-demo rule and is appended after any
                    // Extended Support sentence.
                    if (basicCount > 0 || DEMO_MODE)
                    {
                        if (basicCount == 1)
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + basicCount.ToString() + " " + IL8NHelper._getstring(category, "S285", "computer")));
                            results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S317", "was found to be using an Operating System that is no longer supported by the manufacturer and should be upgraded.") + " "));
                        }
                        else
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + basicCount.ToString() + " " + IL8NHelper._getstring(category, "S287", "computers")));
                            results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S318", "were found to be using an Operating System that is no longer supported by the manufacturer and should be upgraded.") + " "));
                        }
                    }
                    break;
                case IssueType.DHCP:
                    // A fixed sentence; no data is read for this issue type.
                    results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S319", "DHCP errors were found on the domain control and should be investigated.") + " "));
                    break;
                case IssueType.MissingPatches:
                    // Counts computers, not patches. One computer reads "1 computer was detected
                    // as having 1 or more missing critical patches."
                    int computerCountMissingCriticalPatches = data.GetComputerCountMissingCriticalPatches();
                    if (computerCountMissingCriticalPatches == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + computerCountMissingCriticalPatches.ToString() + " " + IL8NHelper._getstring(category, "S285", "computer")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S320", "was detected as having 1 or more missing critical patches.") + " "));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + computerCountMissingCriticalPatches.ToString() + " " + IL8NHelper._getstring(category, "S287", "computers")));
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S321", "were detected as having 1 or more missing critical patches.") + " "));
                    }
                    break;
                case IssueType.EndpointSecurity:
                    bool hasDirectSecurityEvaluation = false;
                    bool hasDirectAntivirusVendorList = false;
                    int secondEnvicount = 0;

                    // Two flags and a count are filled by ref, with savedServices passed in. Only
                    // secondEnvicount reaches the text.
                    data.GetEndpointSecurityValues(ref hasDirectSecurityEvaluation, ref hasDirectAntivirusVendorList, ref secondEnvicount, savedServices);
                    results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S322", "Anti-virus and anti-spyware was scanned for but not detected on") + " "));
                    // The number is its own run. The noun run that follows starts with a space and
                    // ends the sentence with ". ", e.g. "...not detected on 3 computers. ".
                    results.Add(OfficeWordAPIUtil.CreateRun(string.Empty + secondEnvicount.ToString() + ""));
                    if (secondEnvicount == 1)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S285", "computer") + ". "));
                    }
                    else
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S287", "computers") + ". "));
                    }
                    break;
                case IssueType.ExternalVulnerabilities:
                    // Two sources can each add a sentence with the same lead text. The
                    // vulnerability scan contributes only when it is present and lists at least
                    // one host. The OpenVAS block below contributes whenever any scans are given,
                    // so both may appear one after the other.
                    if (vulnData != null && vulnData.HostList.Count > 0)
                    {
                        results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S323", "A scan of external vulnerabilities found") + " "));
                        // Hole and warning counts come from ScanDetails, not from the host list
                        // whose size gates this block.
                        if (vulnData.ScanDetails.securityHoles == 1)
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(vulnData.ScanDetails.securityHoles.ToString() + " " + IL8NHelper._getstring(category, "S324", "security hole")));
                        }
                        else
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(vulnData.ScanDetails.securityHoles.ToString() + " " + IL8NHelper._getstring(category, "S325", "security holes")));
                        }

                        // Joins the hole and warning phrases into "N security hole(s) and M
                        // security warning(s)".
                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S237", "and") + " "));

                        if (vulnData.ScanDetails.securityWarnings == 1)
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(vulnData.ScanDetails.securityWarnings.ToString() + " " + IL8NHelper._getstring(category, "S326", "security warning")));
                        }
                        else
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(vulnData.ScanDetails.securityWarnings.ToString() + " " + IL8NHelper._getstring(category, "S327", "security warnings")));
                        }
                    }

                    // sum these together
                    if (scans != null && scans.Length > 0)
                    {
                        // Totals across all scans: resultHigh is counted as holes and resultMedium
                        // as warnings.
                        int secondHoleCount = 0;
                        int secondWarningCount = 0;

                        // For example, scans with resultHigh 2 and 0 and resultMedium 1 and 4 give
                        // "2 security holes and 5 security warnings".
                        foreach (OpenVas5Scan scan in scans)
                        {
                            secondHoleCount += scan.resultHigh;
                            secondWarningCount += scan.resultMedium;
                        }

                        results.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S323", "A scan of external vulnerabilities found") + " "));

                        // A total of exactly one uses the singular noun. Zero, as with a single
                        // scan of zero highs, reads "0 security holes".
                        if (secondHoleCount == 1)
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(secondHoleCount.ToString() + " " + IL8NHelper._getstring(category, "S324", "security hole")));
                        }
                        else
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(secondHoleCount.ToString() + " " + IL8NHelper._getstring(category, "S325", "security holes")));
                        }

                        results.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S237", "and") + " "));

                        // The same singular rule as the hole count, applied to the summed
                        // warnings.
                        if (secondWarningCount == 1)
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(secondWarningCount.ToString() + " " + IL8NHelper._getstring(category, "S326", "security warning")));
                        }
                        else
                        {
                            results.Add(OfficeWordAPIUtil.CreateRun(secondWarningCount.ToString() + " " + IL8NHelper._getstring(category, "S327", "security warnings")));
                        }
                    }
                    break;
            }

            // Runs come back in the order they were added, which is the reading order of the
            // sentence.
            return results;
        }

        /// <summary>
        /// Appends to the document body one table with a single row and a single cell that holds
        /// every given paragraph in list order, drawn with the double border style.
        /// AddIssueParagraph uses it to set the Cfr text apart as a quote.
        /// </summary>
        static void AddHipaaQuoteBlock(WordDocument doc, List<Paragraph> paragraphs)
        {
            Table mitigationTable = new Table(StandardBorderStyle.DoubleTextFlow);
            int[] grid = new int[] { 100 };
            // Both cell margins and the table width are set in this library's units, percent and
            // dxa, and AutoFit layout lets Word size the table.
            mitigationTable.CellLeftMargin = new Width(TableWidthUnit.Pct, 50);
            mitigationTable.CellRightMargin = new Width(TableWidthUnit.Pct, 50);

            mitigationTable.Width = new Width(TableWidthUnit.Dxa, 100);
            mitigationTable.Layout = TableLayout.AutoFit;

            Cell cell = new Cell();
            foreach (Paragraph p in paragraphs)
            {
                cell.Content.Add(p);
            }

            Row r = new Row();
            r.Content.Add(cell);
            mitigationTable.Content.Add(r);

            // The table goes after whatever the body already holds, so the caller controls its
            // position by call order.
            doc.Body.Add(mitigationTable);
        }

        /// <summary>
        /// Writes one finding as consecutive body elements: the title paragraph, an optional Cfr
        /// quote block, the issue paragraph led by leadText, the recommendation paragraph and an
        /// optional exception explanation. A non-empty MitigationReason marks the finding as
        /// excepted. The score and recommendation are then struck through, and the reason is
        /// printed at the end.
        /// </summary>
        public static void AddIssueParagraph(WordDocument doc, IssueDetail issueDetail, string leadText)
        {
            Independentsoft.Office.Word.Color tblHeaderBackgroundColor = OfficeWordAPIUtil.TableHeaderBackgroundColor;
            Paragraph p = new Paragraph();
            // Title, score and closing parenthesis are three runs so that the score alone can be
            // struck through. A Title of "Inactive Users" with Score 5 reads "Inactive Users (5
            // pts)".
            Run title = OfficeWordAPIUtil.CreateRun(issueDetail.Title + " (", true, true, false);
            Run score = OfficeWordAPIUtil.CreateRun(string.Empty + issueDetail.Score.ToString() + " " + IL8NHelper._getstring(category, "S329", "pts"), true, true, false);
            if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                // add strike formatting to the score text
                score.SingleStrikethrough = ExtendedBoolean.True;
            }
            Run closeParen = OfficeWordAPIUtil.CreateRun(")", true, true, false);

            // All three heading runs take the table header background color as their text color.
            title.Color = new RunContentColor() { Color = tblHeaderBackgroundColor };
            score.Color = new RunContentColor() { Color = tblHeaderBackgroundColor };
            closeParen.Color = new RunContentColor() { Color = tblHeaderBackgroundColor };

            p.Add(title);
            p.Add(score);
            p.Add(closeParen);
            doc.Body.Add(p);

            // The Cfr text, when present, is placed between the heading and the issue paragraph
            // inside the bordered quote block.
            if (!string.IsNullOrEmpty(issueDetail.Cfr))
            {
                // add the cfr paragraph with a special border
                List<Paragraph> paragraphs = new List<Paragraph>();
                paragraphs.Add(OfficeWordAPIUtil.CreateParagraph(issueDetail.Cfr, HorizontalAlignmentType.Justified, false, false, false));
                AddHipaaQuoteBlock(doc, paragraphs);
            }

            Paragraph issueParagraph = new Paragraph();
            // KeepNext asks Word to keep the issue paragraph on the same page as the
            // recommendation that follows it.
            issueParagraph.KeepNext = ExtendedBoolean.True;
            OfficeWordAPIUtil.AddRun(issueParagraph, leadText, true, true);
            // Prebuilt runs, such as those from GetIssueRuns, take precedence over the plain Issue
            // string. If neither is set, the paragraph holds only the lead text.
            if (issueDetail.IssueRuns != null && issueDetail.IssueRuns.Count > 0)
            {
                foreach (Run r in issueDetail.IssueRuns)
                {
                    issueParagraph.Add(r);
                }
            }
            else if (!string.IsNullOrEmpty(issueDetail.Issue))
            {
                issueParagraph.Add(OfficeWordAPIUtil.CreateRun(issueDetail.Issue, false, false, false));
            }
            doc.Body.Add(issueParagraph);

            Paragraph recParagraph = new Paragraph();
            // KeepLines asks Word not to split the recommendation paragraph across pages.
            recParagraph.KeepLines = ExtendedBoolean.True;
            OfficeWordAPIUtil.AddRun(recParagraph, IL8NHelper._getstring(category, "S330", "Recommendation") + ": ", true, true);
            // The same precedence as the issue paragraph: RecommendationRuns first, otherwise the
            // plain Recommendation string.
            if (issueDetail.RecommendationRuns != null && issueDetail.RecommendationRuns.Count > 0)
            {
                foreach (Run r in issueDetail.RecommendationRuns)
                {
                    recParagraph.Add(r);
                    // Under a mitigation reason every recommendation run is given single
                    // strikethrough, matching the struck score in the heading.
                    if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
                    {
                        r.SingleStrikethrough = ExtendedBoolean.True;
                    }
                }
            }
            else if (!string.IsNullOrEmpty(issueDetail.Recommendation))
            {
                Run rec = OfficeWordAPIUtil.CreateRun(issueDetail.Recommendation, false, false, false);
                if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
                {
                    rec.SingleStrikethrough = ExtendedBoolean.True;
                }
                recParagraph.Add(rec);
            }
            if (recParagraph.Content.Count > 0)
            {
                doc.Body.Add(recParagraph);
            }

            // The explanation paragraph is added last and only for excepted findings. It pairs an
            // "Exception Explanation: " label with the mitigation reason as plain text.
            if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                Independentsoft.Office.Word.Paragraph explanationParagraph = new Paragraph();
                explanationParagraph.KeepLines = ExtendedBoolean.True;

                OfficeWordAPIUtil.AddRun(explanationParagraph, IL8NHelper._getstring(category, "S414", "Exception Explanation") + ": ", true, true);
                explanationParagraph.Add(OfficeWordAPIUtil.CreateRun(issueDetail.MitigationReason, false, false, false));
                doc.Body.Add(explanationParagraph);
            }
        }
    }
}
