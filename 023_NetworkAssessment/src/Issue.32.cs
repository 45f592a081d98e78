/*
 * Builds the recommendation wording for one detected assessment issue inside a Word report
 * paragraph, and works out from security assessment policy data which computers do not report the
 * password-complexity policy as enabled. GetRecommendationForIssue appends a fixed series of
 * localized text runs to a paragraph the caller has already created, one series per issue type, so
 * the caller owns the paragraph and its placement. GetDisabledPasswordComplexityComputers reads
 * the password policy rows and the computer list from a SecurityAssessment and returns a sorted
 * list of names. The two methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Determine a good recommendation on terms of the issue and security assessment data.
        /// </summary>
        /// <param name="recommendation">The paragraph in the health check in which to add the recommendation.</param>
        /// <param name="fontName">The font to use in the recommendation.</param>
        /// <param name="issue">The issue with which this recommendation is associated.</param>
        public static void GetRecommendationForIssue(Paragraph recommendation, string fontName, IssueType issue)
        {
            // Clearing keep-lines lets Word split this paragraph across a page break. With the
            // setting on, a long recommendation that does not fit on the current page would move
            // whole to the next page.
            recommendation.KeepLines = Independentsoft.Office.ExtendedBoolean.False;


            // Within each case the runs are appended in reading order, so the order of the AddRun
            // calls is the order of the printed text. An issue type with no case here leaves the
            // switch without appending anything, and the paragraph gets only the KeepLines change.
            switch (issue)
            {
                case IssueType.EmptyDistributionLists:
                    {
                        // Every case opens with the same keyed heading run passed two true flags.
                        // Body runs use the plain overload, and the key clause of each
                        // recommendation is passed with the flags false, false, true. Spaces and
                        // punctuation that join runs are concatenated outside the localized
                        // lookups, so translated texts do not carry them.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The trailing space separates the explanatory sentences from the flagged
                        // action sentence appended next.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S348", "Empty groups may be merely legacy lists which can be removed or lists which should be populated. Empty distribution lists will not deliver messages to individual mailboxes and may be lost or missed. This is often a sign of misconfiguration.") + " ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S3", "We suggest examining each empty Exchange Distribution list and either removing the list or populating properly."), false, false, true);
                        // The period is its own run so that the flagged clause before it ends
                        // without punctuation. The break shares this line with that call.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, "."); break;

                    }
                case IssueType.MailboxQuota:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // This case builds one sentence from five runs: plain lead-in, flagged
                        // remedy, plain connector, flagged alternative, plain ending. Each join
                        // adds a space outside the lookup so the words stay apart.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S349", "Once a mailbox quota is hit, the particular user will no longer be able to receive email. We propose") + " ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S350", "enlarging the mailbox quota"), false, false, true);
                        // The leading and trailing spaces surround the connector so that both
                        // flagged phrases stay separated from it.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S351", "for the identified individuals or") + " ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S352", "archiving mailbox contents"), false, false, true);
                        // The period is inside this last localized text, so no separate closing
                        // run is needed.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S353", "to reduce space utilization."));
                        break;

                    }
                case IssueType.MailboxNoQuota:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The sentence begun in this run is completed by the flagged run after it,
                        // so the trailing space is required between them.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S354", "Mailboxes without quotas could potentially grow unrestrained. Completely") + " ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S355", "unconstrained growth of individual mailboxes is discouraged as it can affect other Exchange users"), false, false, true);
                        // The period and space are prefixed here because the flagged run stops
                        // mid-sentence without punctuation. The final sentence carries its own
                        // period inside the localized text.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ". " + IL8N.IL8NHelper._getstring(Issue.category, "S356", "An email outage may result if any user without a quota receives sufficient email to fill up existing disk capacity. We recommend placing quotas on all mailboxes to prevent unrestrained mailbox growth."));

                        break;

                    }
                case IssueType.ExternalVulnerabilities:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The explanation comes first as plain text and the flagged run after it
                        // holds the action, matching the order used in most cases.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S47", "External vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.") + " ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S46", "We recommend assessing the risk of each vulnerability and remediating all external vulnerabilities as prescribed"), false, false, true);
                        // Closes the flagged action sentence, whose localized text has no final
                        // period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ".");

                        break;
                    }
                case IssueType.Leakage:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The comma and space are appended outside the lookup because the flagged
                        // clause that follows completes this sentence.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S357", "To prevent potential loss of data and reduce the risk of malicious behavior by malware") + ", ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S358", "these protocols should be restricted or blocked by external access controls"), false, false, true);
                        // A period is added on both sides: one to end the flagged clause and one
                        // to end this long explanation before the second flagged sentence.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ". " + IL8N.IL8NHelper._getstring(Issue.category, "S359", "There are very few instances where system protocols are needed outside of the internal network. Allowing these protocols to \"leak\" does not mean that they are currently posing a threat, but is an indication of a lack of a managed firewall or proper policies to block these protocols") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S50", "We suggest ensuring adequate access controls in place to block these protocols or note them as acceptable risks"), false, false, true);
                        // Ends the second flagged sentence, which is the only flagged run in this
                        // case followed by a period run.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ".");

                        break;
                    }
                case IssueType.SystemControls:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // This case starts its body with a flagged run, unlike most cases where
                        // plain explanation comes first.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S360", "Restricting these protocols to a limited number of systems will prevent malicious software"), false, false, true);
                        // The leading space joins the continuation to the flagged opening; the
                        // trailing period and space end the explanation before the next flagged
                        // run.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S361", "(such as a worm) from spreading unfettered. Certain protocols should be highly restricted and only allowed from the fewest computers possible. Unfettered access typically indicates the lack of adequate protection via a managed firewall") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S362", "We recommend assessing which computers need access to these protocols and ensuring the system controlled protocols are locked down"), false, false, true);
                        // The plain ending completes the flagged sentence and carries its own
                        // period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S363", "to the fewest computers possible."));

                        break;
                    }
                case IssueType.UserControls:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The flagged run is the first half of a sentence that the next plain run
                        // continues after a comma.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S364", "This issue does not imply that any particular user is currently accessing restricted sites"), false, false, true);
                        // Prefixing a comma and suffixing a period and space lets the flagged text
                        // before and after stay free of punctuation.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ", " + IL8N.IL8NHelper._getstring(Issue.category, "S365", "but rather that they can. Controlling access to the Internet and websites may help reduce risks related to security, legal, and productivity concerns. Lack of adequate content management filtering to block restricted sites may lead to increased network risk and business liability") + ". ");
                        // The last run here contains its own period, so unlike several other cases
                        // there is no closing period run.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S53", "Put in place access controls in place to block websites that violate the company's Internet use policy."), false, false, true);

                        break;
                    }
                case IssueType.InsecureWireless:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The explanation is one plain run ending in a period and space added
                        // outside the lookup.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S366", "These networks may not be part of your organization but open access may encourage employees to access the insecure networks without contemplating the inherent dangers. During our assessment, we did not connect to the networks themselves and, therefore, do not know positively if a secondary security layer has been implemented, such as a guest web authentication") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S367", "Computers connected to insecure wireless connections are at a higher risk for hacking and malicious software"), false, false, true);
                        // The prefix ends the flagged sentence; the remaining advice, including
                        // its final period, is all in this one localized text.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ". " + IL8N.IL8NHelper._getstring(Issue.category, "S368", "We recommend remediating all insecure wireless networks by utilizing more secure wireless protocols such as WPA2. If the network is outside company's control, ensure employees are educated not to connect to unknown wireless networks."));
                        break;
                    }
                case IssueType.InconsistentPolicies:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The period and space are added here so the flagged sentence that follows
                        // starts cleanly.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S369", "Inconsistent security policies may lead to some systems being less secure than others. There are instances where security policies exceptions are needed for the proper function of business critical applications") + ". ");
                        // The flagged text ends with its own period, which ends the paragraph
                        // without a separate run.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S370", "We recommend investigating security policy exceptions to insure they are properly applied."), false, false, true);

                        break;
                    }
                case IssueType.PasswordStrength:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // Same plain-then-flagged structure as the other cases, with the joining
                        // period and space added outside the lookup.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S371", "Inadequate or weak passwords on local accounts can allow a hacker to compromise the system. It can also lead to the spread of malicious software that can cause business and productivity affecting issues") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S111", "We recommend placing adequate password strength requirements in place and remediate the immediate password issues"), false, false, true);
                        // The plain tail finishes the flagged sentence and holds the final period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S373", "on the identified systems."));
                        break;
                    }
                case IssueType.InactiveUsers:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // Unlike most cases, this body run starts with a space, which is added to
                        // the two spaces already ending the heading run.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S374", "Active accounts that are not in use") + " ");
                        // The flagged clause is the predicate of the sentence begun in the run
                        // above.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S375", "may pose an inherent security risk"), false, false, true);
                        // This run continues the sentence after a comma and stops before the
                        // second flagged clause, hence the trailing space.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ", " + IL8N.IL8NHelper._getstring(Issue.category, "S376", "especially those that have been used for a prolonged period of time and should be addressed with a User Audit. These accounts") + " ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S377", "should be reviewed and disabled or removed if they are no longer needed"), false, false, true);
                        // The period prefix ends the second flagged clause; the closing advice
                        // carries its own final period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ". " + IL8N.IL8NHelper._getstring(Issue.category, "S378", "The accounts could be used by a malicious attacker both internally and externally. The National Institute of Standards (NIST) recommends disabling any account with 90 days of inactivity. We suggest reviewing active users and disabling or removing accounts which are no longer needed."));

                        break;
                    }
                case IssueType.InactiveComputers:
                    {
                        // The heading here is followed by one space rather than the two used by
                        // most cases.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ": ", true, true);
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S379", "By itself, this does not pose a serious threat, but") + " ");
                        // The flagged clause sits between two plain runs, so spaces are added on
                        // both joins.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S380", "proper organization and management is essential for good network administration"), false, false, true);
                        // This run ends with a comma and space because the next flagged run
                        // continues the same sentence.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S381", "and to providing accurate domain statistics and information. Inactive computers in active directory may represent computers that are no longer in use. While this poses limited risk to the organization") + ", ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S382", "we recommend a more detailed and thorough review of Active Directory"), false, false, true);
                        // The closing plain run finishes the second flagged sentence and includes
                        // its period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S383", "to identify machines that have not reported in and removing all defunct entries."));

                        break;
                    }
                case IssueType.OrganizationalUnits:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The body starts with a space after the heading, and its sentence is
                        // ended by the period and space added outside the lookup.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S384", "It's a good idea to periodically review the details of the Organization Units to ensure they align with your business and operational needs") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S385", "Proper alignment is crucial to ensuring security and access policies are adhered to properly"), false, false, true);
                        // The leading period ends the flagged sentence before it; the trailing
                        // period ends this explanation before the last flagged run.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ". " + IL8N.IL8NHelper._getstring(Issue.category, "S386", "Organization Units (OU) are the building blocks of good network security in an Active Directory environment. While there is no correct answer to the proper number of OUs required, having too few is an indicator that the OU structure may not be in line with the security needs of the company") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S387", "We suggest reviewing the business organizational structure and security needs to ensure the proper Organizational Units (OU) structure"), false, false, true);
                        // The short ending completes the flagged sentence started in the run
                        // above, including its period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S388", "is in place."));
                        break;
                    }
                case IssueType.DomainControllers:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The body starts with a space after the heading; the period and space end
                        // the explanation.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S389", "Since Domain Controllers form the heart of an Active Directory network, lack of redundancy can lead to business affecting outages") + ". ");
                        // This flagged run has a trailing space added, and the next run also
                        // starts with a space, so two spaces join them.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S390", "We propose reviewing the current network configuration and assessing if Domain Controllers are adequately deployed") + " ", false, false, true);
                        // The ending completes the flagged sentence and holds its final period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S391", "to ensure adequate business uptime."));
                        break;
                    }
                case IssueType.Administrators:
                    {
                        // Like the inactive-computers case, the heading is followed by one space
                        // instead of two.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ": ", true, true);
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S392", "Administrator accounts should be used judiciously. Periodic evaluation of these accounts is needed to ensure that proper access rights are assigned to persons with plenary network responsibility or authority") + ". ");
                        // The flagged sentence has no period of its own; the next run prefixes it.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S393", "Windows Administrators and Domain Administrators have virtually complete access to the Active Directory network and files"), false, false, true);
                        // The final advice carries its own period, so no closing run follows.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ". " + IL8N.IL8NHelper._getstring(Issue.category, "S394", "We suggest reviewing the list of Windows Administrators and Domain Administrators to ensure that only appropriate users have these administrative roles."));

                        break;
                    }
                case IssueType.PasswordPolicies:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // This case alternates plain and flagged runs twice, each plain run ending
                        // where a flagged clause continues the sentence.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S395", "The best practice for passwords is to") + " ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S396", "change them on a routine basis"), false, false, true);
                        // The prefix ends the first flagged clause; the suffix comma joins this
                        // plain run to the second flagged clause.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ". " + IL8N.IL8NHelper._getstring(Issue.category, "S397", "While convenient (and in the case of Service Accounts appropriate)") + ", ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S398", "account passwords that are set to never expire pose a significant security risk"), false, false, true);
                        // The period prefix ends the second flagged clause and the final advice
                        // holds its own period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ". " + IL8N.IL8NHelper._getstring(Issue.category, "S399", "We advise identifying if the accounts listed have a legitimate need for having the password never expire (as in the case of Service Accounts) or should have its policies modified."));

                        break;
                    }
                case IssueType.ListeningPorts:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The period and space end the plain opening before the flagged sentence.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S400", "There may be a legitimate business need, but these risks should be assessed individually") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S401", "Certain protocols are inherently insecure"), false, false, true);
                        // The leading space continues the flagged sentence, and the trailing
                        // period and space end this explanation before the final flagged run.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S402", "since they typically lack encryption. Inside the network, their use should be minimized as much as possible to prevent the spread of malicious software. Of course, there can be reasons these services are needed and other means to protect systems which listen on those ports") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S403", "We recommend reviewing the programs listening on the network to ensure their necessity and security. See Listening Ports sheets in Excel Export for details"), false, false, true);
                        // Closes the final flagged sentence, whose localized text has no period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ".");

                        break;
                    }
                case IssueType.OperatingSystemSupport:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The opening plain run is ended by a period and space added outside the
                        // lookup.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S404", "Extended Support means patching and other updates will be unavailable in the near future") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S405", "Operating system versions that are no longer supported pose a significant security risk"), false, false, true);
                        // The leading space attaches this explanation to the flagged clause before
                        // it.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, " " + IL8N.IL8NHelper._getstring(Issue.category, "S406", "as security holes will no longer be addressed. OSes in Extended Support are nearing end of life and should be upgraded before the end of life") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S407", "We propose reviewing the function and criticality of computers in Extended Support and upgrading systems that are no longer supported"), false, false, true);
                        // Closes the final flagged sentence, whose localized text has no period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ".");

                        break;
                    }
                case IssueType.DHCP:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The explanation is one plain run; the period and space added here
                        // separate it from the flagged action.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S408", "DHCP is responsible for assigning IP addresses on a network and errors may indicate conflicts or other potential issues. Errors from the DHCP server may prevent computers from successfully joining the network or may be an indicator of a more severe underlying issue") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S120", "We recommend reviewing the DHCP server logs and remediating any underlying issues"), false, false, true);
                        // Closes the flagged action sentence, whose localized text has no period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ".");

                        break;
                    }
                case IssueType.MissingPatches:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // Same two-part structure: plain explanation ended by an added period and
                        // space, then the flagged action.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S409", "Maintaining properly patched systems reduces the risk of infection via malware or viruses and improves performance and stability. Unpatched systems are also less protected against malicious software attacks") + ". ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S410", "This can pose a significant risk to your network. We strongly recommend applying missing patches on identified computers immediately"), false, false, true);
                        // Closes the flagged action sentence, whose localized text has no period.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ".");
                        break;
                    }
                case IssueType.EndpointSecurity:
                    {
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S330", "Recommendation") + ":  ", true, true);
                        // The comma and space are added because the flagged run that follows
                        // completes this sentence.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S411", "Without adequate anti-virus and anti-spyware protection on all workstations and servers, the risk of acquiring malicious software is significant. Since this can lead to both security and productivity issues") + ", ");
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, IL8N.IL8NHelper._getstring(Issue.category, "S412", "we strongly recommend assuring anti-virus and anti-spyware are deployed to all possible endpoints"), false, false, true);
                        // Closes the flagged sentence, which is the last run appended for this
                        // issue type.
                        Reports.Util.OfficeWordAPIUtil.AddRun(recommendation, ".");
                        break;
                    }
            }
        }

        /// <summary>
        /// Get a list of computers which have disabled password complexity (or do not have the complexity policy enabled).
        /// </summary>
        private static List<String> GetDisabledPasswordComplexityComputers(SecurityAssessment data)
        {
            // The policy name is the dictionary key the lookup must match; if the rows use any
            // other wording the policy is not found.
            string complexitpolicy = "Password must meet complexity requirements";
            // Each key maps to rows that pair one setting value with the computers reporting that
            // value.
            var dict = data.GetPasswordPolicyRows();
            List<string> enabledComputers = new List<string>();
            List<string> disabledComputers = new List<string>();
            // Collects computers from ComputerList that appear under neither the enabled nor the
            // disabled setting.
            List<string> joinedList = new List<string>();
            // When the policy key is absent nothing is added at all, so the method returns an
            // empty list rather than every computer.
            if (dict.ContainsKey(complexitpolicy))
            {
                // A policy can have several rows, one per distinct setting value, each with its
                // own computer list.
                List<PolicySettingRow> rows = dict[complexitpolicy];
                foreach (var row in rows)
                {
                    // Upper-casing makes "Enabled" and "enabled" match. Setting values other than
                    // these two words are ignored here, so their computers end up in neither list
                    // and are added in the next loop.
                    if (row.setting.ToUpper() == "ENABLED")
                        enabledComputers.AddRange(row.computerList);
                    if (row.setting.ToUpper() == "DISABLED")
                        disabledComputers.AddRange(row.computerList);
                }
                // Any computer missing from both lists counts as not enforcing complexity.
                // Example: ComputerList A, B, C, D with rows Enabled to [A] and disabled to [C]
                // gives disabled [C], joined [B, D], and after sorting the result is [B, C, D].
                foreach (var row in data.ComputerList)
                {
                    // Names are compared ignoring case through the LINQ Contains overload, a
                    // linear scan of each list for every computer. A computer listed under both
                    // settings is skipped here and stays in the disabled list.
                    if (enabledComputers.Contains(row.computerName, StringComparer.OrdinalIgnoreCase) || disabledComputers.Contains(row.computerName, StringComparer.OrdinalIgnoreCase))
                        continue;
                    else
                        joinedList.Add(row.computerName);
                }
                // No duplicates are removed, so a name that appears in more than one disabled row
                // is returned once per row.
                disabledComputers.AddRange(joinedList);
                // List.Sort uses the default string comparer, which is culture-sensitive, so the
                // order can differ from an ordinal sort.
                disabledComputers.Sort();
            }

            // The returned list holds the computers from disabled rows plus those with no enabled
            // or disabled entry. It is empty if the policy key was absent.
            return disabledComputers;
        }
    }
}
