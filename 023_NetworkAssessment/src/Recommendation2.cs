/*
 * Builds the "Recommendation" paragraph of a Word report for one detected issue type, using the
 * Independentsoft Word object model. The caller supplies an existing Paragraph, a font name and an
 * Issue.IssueType, and the single static method appends a fixed sequence of text runs to that
 * paragraph through OfficeApiUtil.AddRun. Nothing is returned: the result is the caller's
 * paragraph, changed in place. Each of the 21 handled issue types writes a heading run followed by
 * body runs. A few body runs in each case pass an extra trailing true, so those phrases are set
 * apart from the surrounding text. No state is kept between calls, so the method can be called for
 * any paragraph in any order.
 */
using Independentsoft.Office.Word;

namespace NetworkAssessment
{
    /// <summary>
    /// Holds only the static recommendation builder below and has no fields. Because of that, any
    /// number of paragraphs can be filled through it with no setup and no call-order rules.
    /// </summary>
    public class Recommendation2
    {
        /// <summary>
        /// Fills the given paragraph with the recommendation text for one issue type. Runs are
        /// appended after whatever the paragraph already holds, so callers normally pass a fresh
        /// paragraph. Each call adds one more copy of the text, so calling it twice on the same
        /// paragraph repeats the whole recommendation. The size argument and the two flags on every
        /// run are fixed literals here; only the font name comes from the caller, so changing the
        /// report's look means editing these calls.
        /// </summary>
        public static void GetRecommendationForIssue(Paragraph recommendation, string fontName, Issue.IssueType issue)
        {
            // Sets KeepLines to the default value of ExtendedBoolean before any run is added. This
            // assignment runs for every issue value, including values the switch does not list. An
            // unlisted value therefore still has this property changed, even though no text is
            // added.
            recommendation.KeepLines = default(Independentsoft.Office.ExtendedBoolean);
            // Selects the text by issue type. There is no default branch, so an IssueType value
            // not named below falls through without adding runs, leaving the paragraph without
            // text. Within each case, the runs are concatenated with no separator. Every space and
            // period at a run boundary is written into the strings themselves. Moving, splitting
            // or trimming a string changes the sentence that results.
            switch (issue)
            {
                // Every case opens with the same heading run, size 24 with both flags true. The
                // body runs then use size 22 with both flags false. In this case the sentence at
                // 16 carries the trailing true and is followed by a separate one-character run.
                case Issue.IssueType.EmptyDistributionLists:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Empty groups may be merely legacy lists which can be removed or lists which should be populated.  Empty distribution lists will not deliver messages to individual mailboxes and may be lost or missed.  This is often a sign of misconfiguration. ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We suggest examining each empty Exchange Distribution list and either removing the list or populating properly.", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".", fontName, 22, false, false);
                    break;
                // Alternates plain and flagged runs to set off the two remedies. Traced, the text
                // reads "…We propose " + "enlarging the mailbox quota" + " for the identified
                // individuals or " + "archiving mailbox contents" + " to reduce space
                // utilization." The plain runs here pass an explicit false as the seventh
                // argument, while most other cases leave that argument out.
                case Issue.IssueType.MailboxQuota:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Once a mailbox quota is hit, the particular user will no longer be able to receive email.  We propose ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "enlarging the mailbox quota", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " for the identified individuals or ", fontName, 22, false, false, false);
                    OfficeApiUtil.AddRun(recommendation, "archiving mailbox contents", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " to reduce space utilization.", fontName, 22, false, false, false);
                    break;
                // The flagged phrase at 30 sits mid-sentence between "Completely " and ".  An
                // email outage…". The trailing space of the run before it and the leading period
                // of the run after it are what keep the sentence correctly punctuated.
                case Issue.IssueType.MailboxNoQuota:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Mailboxes without quotas could potentially grow unrestrained.  Completely ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "unconstrained growth of individual mailboxes is discouraged as it can affect other Exchange users", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".  An email outage may result if any user without a quota receives sufficient email to fill up existing disk capacity.  We recommend placing quotas on all mailboxes to prevent unrestrained mailbox growth.", fontName, 22, false, false);
                    break;
                // Two plain sentences are followed by the flagged recommendation. The closing
                // period is written as its own unflagged run, so it is not given the flagged
                // treatment.
                case Issue.IssueType.ExternalVulnerabilities:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "External vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible.  External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We recommend assessing the risk of each vulnerability and remediating all external vulnerabilities as prescribed", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".", fontName, 22, false, false);
                    break;
                case Issue.IssueType.Leakage:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "To prevent potential loss of data and reduce the risk of malicious behavior by malware, ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "these protocols should be restricted or blocked by external access controls", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".  There are very few instances where system protocols are needed outside of the internal network.  Allowing these protocols to \"leak\" does not mean that they are currently posing a threat, but is an indication of a lack of a managed firewall or proper policies to block these protocols.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We suggest ensuring adequate access controls in place to block these protocols or note them as acceptable risks", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".", fontName, 22, false, false);
                    break;
                case Issue.IssueType.SystemControls:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Restricting these protocols to a limited number of systems will prevent malicious software", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " (such as a worm) from spreading unfettered.  Certain protocols should be highly restricted and only allowed from the fewest computers possible.  Unfettered access typically indicates the lack of adequate protection via a managed firewall.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We recommend assessing which computers need access to these protocols and ensuring the system controlled protocols are locked down", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " to the fewest computers possible.", fontName, 22, false, false);
                    break;
                case Issue.IssueType.UserControls:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "This issue does not imply that any particular user is currently accessing restricted sites", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ", but rather that they can.  Controlling access to the Internet and websites may help reduce risks related to security, legal, and productivity concerns.  Lack of adequate content management filtering to block restricted sites may lead to increased network risk and business liability.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We propose putting in place access controls to block websites that violate the company's Internet use policy.", fontName, 22, false, false, true);
                    break;
                case Issue.IssueType.InsecureWireless:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "These networks may not be part of your organization but open access may encourage employees to access the insecure networks without contemplating the inherent dangers.  During our assessment, we did not connect to the networks themselves and, therefore, do not know positively if a secondary security layer has been implemented, such as a guest web authentication.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "Computers connected to insecure wireless connections are at a higher risk for hacking and malicious software", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".  We recommend remediating all insecure wireless networks by utilizing more secure wireless protocols such as WPA2.  If the network is outside company's control, ensure employees are educated not to connect to unknown wireless networks.", fontName, 22, false, false);
                    break;
                // Has only two body runs. The flagged run at 69 ends the paragraph with its own
                // period.
                case Issue.IssueType.InconsistentPolicies:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Inconsistent security policies may lead to some systems being less secure than others.  There are instances where security policies exceptions are needed for the proper function of business critical applications.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We recommend investigating security policy exceptions to insure they are properly applied.", fontName, 22, false, false, true);
                    break;
                // The flagged phrase at 74 is completed by the unflagged " on the identified
                // systems." so only the action itself is set apart.
                case Issue.IssueType.PasswordStrength:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Inadequate or weak passwords on local accounts can allow a hacker to compromise the system.  It can also lead to the spread of malicious software that can cause business and productivity affecting issues.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We recommend placing adequate password strength requirements in place and remediate the immediate password issues", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " on the identified systems.", fontName, 22, false, false);
                    break;
                // The first body run at 79 begins with a space, so the heading's two trailing
                // spaces are followed by a third. Two flagged phrases, at 80 and 82, are each
                // joined to the following unflagged text by punctuation placed at the start of the
                // next run.
                case Issue.IssueType.InactiveUsers:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, " Active accounts that are not in use ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "may pose an inherent security risk", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ", especially those that have been used for a prolonged period of time and should be addressed with a User Audit. These accounts ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "should be reviewed and disabled or removed if they are no longer needed", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".  The accounts could be used by a malicious attacker both internally and externally.  The National Institute of Standards (NIST) recommends disabling any account with 90 days of inactivity.  We suggest reviewing active users and disabling or removing accounts which are no longer needed.", fontName, 22, false, false);
                    break;
                // The heading here is "Recommendation: " with one trailing space, not the two used
                // in most cases. The two flagged phrases at 88 and 90 are embedded in sentences
                // continued by the runs that follow them.
                case Issue.IssueType.InactiveComputers:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation: ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "By itself, this does not pose a serious threat, but ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "proper organization and management is essential for good network administration", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " and to providing accurate domain statistics and information.  Inactive computers in active directory may represent computers that are no longer in use.  While this poses limited risk to the organization, ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "we recommend a more detailed and thorough review of Active Directory", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " to identify machines that have not reported in and removing all defunct entries.", fontName, 22, false, false);
                    break;
                // The body starts with a leading space, as at 79, and has two flagged spans. The
                // second span is finished by " is in place.", so the closing words stay unflagged.
                case Issue.IssueType.OrganizationalUnits:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, " It's a good idea to periodically review the details of the Organization Units to ensure they align with your business and operational needs.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "Proper alignment is crucial to ensuring security and access policies are adhered to properly", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".  Organization Units (OU) are the building blocks of good network security in an Active Directory environment.  While there is no correct answer to the proper number of OUs required, having too few is an indicator that the OU structure may not be in line with the security needs of the company.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We suggest reviewing the business organizational structure and security needs to ensure the proper Organizational Units (OU) structure", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " is in place.", fontName, 22, false, false);
                    break;
                // The flagged run at 104 ends with a space and the next run begins with one, so
                // two spaces appear between "deployed" and "to ensure" in the text.
                case Issue.IssueType.DomainControllers:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, " Since Domain Controllers form the heart of an Active Directory network, lack of redundancy can lead to business affecting outages. ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We propose reviewing the current network configuration and assessing if Domain Controllers are adequately deployed ", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " to ensure adequate business uptime.", fontName, 22, false, false);
                    break;
                // Like 85, uses a single trailing space after the heading. The flagged statement
                // at 110 is closed by the final run, which starts with ".  ".
                case Issue.IssueType.Administrators:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation: ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Administrator accounts should be used judiciously.  Periodic evaluation of these accounts is needed to ensure that proper access rights are assigned to persons with plenary network responsibility or authority.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "Windows Administrators and Domain Administrators have virtually complete access to the Active Directory network and files", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".  We suggest reviewing the list of Windows Administrators and Domain Administrators to ensure that only appropriate users have these administrative roles.", fontName, 22, false, false);
                    break;
                // Interleaves five body runs so that two separate phrases, at 116 and 118, are
                // flagged inside otherwise plain sentences.
                case Issue.IssueType.PasswordPolicies:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "The best practice for passwords is to ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "change them on a routine basis", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".  While convenient (and in the case of Service Accounts appropriate), ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "account passwords that are set to never expire pose a significant security risk", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".  We advise identifying if the accounts listed have a legitimate need for having the password never expire (as in the case of Service Accounts) or should have its policies modified.", fontName, 22, false, false);
                    break;
                // One plain lead-in, a flagged phrase, plain explanation, a second flagged phrase
                // and a lone closing period, in that order.
                case Issue.IssueType.ListeningPorts:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "There may be a legitimate business need, but these risks should be assessed individually.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "Certain protocols are inherently insecure", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " since they typically lack encryption.  Inside the network, their use should be minimized as much as possible to prevent the spread of malicious software.  Of course, there can be reasons these services are needed and other means to protect systems which listen on those ports.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We recommend reviewing the programs listening on the network to ensure their necessity and security", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".", fontName, 22, false, false);
                    break;
                // Same shape as 121: each flagged span at 132 and 134 is followed by an unflagged
                // run that supplies its continuation or final period.
                case Issue.IssueType.OperatingSystemSupport:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Extended Support means patching and other updates will be unavailable in the near future.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "Operating system versions that are no longer supported pose a significant security risk", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, " as security holes will no longer be addressed.  OSes in Extended Support are nearing end of life and should be upgraded before the end of life.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We propose reviewing the function and criticality of computers in Extended Support and upgrading systems that are no longer supported", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".", fontName, 22, false, false);
                    break;
                // One plain explanatory run, then the flagged recommendation at 140, and a
                // separate unflagged period.
                case Issue.IssueType.DHCP:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "DHCP is responsible for assigning IP addresses on a network and errors may indicate conflicts or other potential issues.  Errors from the DHCP server may prevent computers from successfully joining the network or may be an indicator of a more severe underlying issue.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "We recommend reviewing the DHCP server logs and remediating any underlying issues", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".", fontName, 22, false, false);
                    break;
                // The flagged run at 146 holds two sentences, so both are set apart together. The
                // period after it is added unflagged.
                case Issue.IssueType.MissingPatches:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Maintaining properly patched systems reduces the risk of infection via malware or viruses and improves performance and stability.  Unpatched systems are also less protected against malicious software attacks.  ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "This can pose a significant risk to your network.  We strongly recommend applying missing patches on identified computers immediately", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".", fontName, 22, false, false);
                    break;
                // The last handled type. The flagged run continues the sentence begun by the plain
                // run at 151 and is closed by an unflagged period, after which control leaves the
                // switch.
                case Issue.IssueType.EndpointSecurity:
                    OfficeApiUtil.AddRun(recommendation, "Recommendation:  ", fontName, 24, true, true);
                    OfficeApiUtil.AddRun(recommendation, "Without adequate anti-virus and anti-spyware protection on all workstations and servers, the risk of acquiring malicious software is significant.  Since this can lead to both security and productivity issues, ", fontName, 22, false, false);
                    OfficeApiUtil.AddRun(recommendation, "we strongly recommend assuring anti-virus and anti-spyware are deployed to all possible endpoints", fontName, 22, false, false, true);
                    OfficeApiUtil.AddRun(recommendation, ".", fontName, 22, false, false);
                    break;
            }
        }
    }
}
