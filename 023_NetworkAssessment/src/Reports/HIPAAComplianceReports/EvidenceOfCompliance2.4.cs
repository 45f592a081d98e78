/*
 * Writes the table of contents of a HIPAA evidence-of-compliance Word report: a heading, then one
 * bookmark hyperlink per section, each prefixed with its section number. Sections 1 to 9 are
 * fixed, except the eFax entries under section 9, which depend on two static flags of the class
 * and shift the numbers of the entries after them. Sections from 10 on are optional and are
 * numbered by a running counter that advances only for the blocks actually written, so the visible
 * numbering has no gaps. Inside those blocks a single integer counter supplies both a zero-based
 * bookmark suffix and the one-based number shown. The privacy rule block also reads survey answers
 * to decide which third-level entries to list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
	public partial class EvidenceOfCompliance2
	{
        /// <summary>
        /// Entries are added to doc in the order of the calls below, so the table's order is this
        /// code's order. policyProceduresVerification adds the policies and procedures section.
        /// contingencyPlanTestingSubsection adds one entry under that section's contingency plan
        /// item, and it does nothing when the first flag is false. A non-null privacyRulesSurvey
        /// adds the privacy rule section and is read for answers. A non-null
        /// breachNotificationRuleSurvey adds the breach notification section but is not otherwise
        /// read.
        /// </summary>
        public static void TableOfContentsNonmodernized(WordDocument doc, bool policyProceduresVerification, bool contingencyPlanTestingSubsection,
            Survey.Model.Survey privacyRulesSurvey, Survey.Model.Survey breachNotificationRuleSurvey)
        {
            // Titles throughout come from IL8NHelper._getstring, using the class's static
            // _category and a string id, with the English wording passed as the third argument.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Each entry passes a bookmark name, a title and a literal number prefix. A Word link
            // to a bookmark resolves only when a bookmark of exactly that name exists in the
            // document, so a name changed here must still match the bookmark it points at.
            // Top-level entries pass no level argument, subsections pass 1 and third-level entries
            // pass 2, in step with the number of dots in the prefix.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8N.IL8NHelper._getstring(_category, "S5", "Overview"), "1 - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("OverallRisk", IL8N.IL8NHelper._getstring(_category, "S6", "Overall Risk"), "2 - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ConductRiskAssessment", IL8N.IL8NHelper._getstring(_category, "S7", "Conduct Risk Assessment"), "2.1 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Environment", IL8N.IL8NHelper._getstring(_category, "S8", "Environment"), "3 - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("FacilityAccessControls", IL8N.IL8NHelper._getstring(_category, "S9", "Facility Access Controls"), "3.1 - ", doc, 1);
            // From section 4 to 9.2 the prefixes are literal strings, so inserting an entry here
            // means renumbering every later literal entry by hand. The bookmarks Users1 to Users9
            // follow the printed 4.1 to 4.9.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users", IL8N.IL8NHelper._getstring(_category, "S10", "Users"), "4 - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users1", IL8N.IL8NHelper._getstring(_category, "S11", "Information System Activity Review / Unique User Identification"), "4.1 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users2", IL8N.IL8NHelper._getstring(_category, "S12", "Termination Procedures"), "4.2 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users3", IL8N.IL8NHelper._getstring(_category, "S13", "Establish Clear Job Description and Responsibilities / Access Authorization"), "4.3 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users4", IL8N.IL8NHelper._getstring(_category, "S14", "Evaluate Existing Security Measures Related to Access Controls"), "4.4 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users5", IL8N.IL8NHelper._getstring(_category, "S15", "Administrator Review"), "4.5 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users6", IL8N.IL8NHelper._getstring(_category, "S16", "Password Management"), "4.6 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users7", IL8N.IL8NHelper._getstring(_category, "S17", "Administrative Access Control"), "4.7 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users8", IL8N.IL8NHelper._getstring(_category, "S18", "Audit Controls"), "4.8 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Users9", IL8N.IL8NHelper._getstring(_category, "S19", "Person or Entity Authentication"), "4.9 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Servers", IL8N.IL8NHelper._getstring(_category, "S20", "Servers and Local Computers"), "5 - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Servers1", IL8N.IL8NHelper._getstring(_category, "S21", "Protection Against Malicious Software"), "5.1 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Servers2", IL8N.IL8NHelper._getstring(_category, "S22", "Applications and Data Criticality Analysis"), "5.2 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Servers3", IL8N.IL8NHelper._getstring(_category, "S452", "Disk Encryption Analysis of ePHI Computers"), "5.3 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Firewall", IL8N.IL8NHelper._getstring(_category, "S23", "Firewall"), "6 - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Firewall1", IL8N.IL8NHelper._getstring(_category, "S24", "Access Authorization"), "6.1 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Firewall2", IL8N.IL8NHelper._getstring(_category, "S25", "Protection Against Malicious Software"), "6.2 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Firewall3", IL8N.IL8NHelper._getstring(_category, "S26", "External Vulnerability Scan Analysis"), "6.3 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Email", IL8N.IL8NHelper._getstring(_category, "S27", "Email"), "7 - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Email1", IL8N.IL8NHelper._getstring(_category, "S28", "Applications and Data Criticality Analysis"), "7.1 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Wireless", IL8N.IL8NHelper._getstring(_category, "S29", "Wireless"), "8 - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Wireless1", IL8N.IL8NHelper._getstring(_category, "S30", "Access Authorization"), "8.1 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Wireless2", IL8N.IL8NHelper._getstring(_category, "S31", "Access Establishment"), "8.2 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Wireless3", IL8N.IL8NHelper._getstring(_category, "S32", "Workforce Security"), "8.3 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Business", IL8N.IL8NHelper._getstring(_category, "S33", "Business Associates"), "9 - ", doc);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Business1", IL8N.IL8NHelper._getstring(_category, "S34", "Service Providers"), "9.1 - ", doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Business2", IL8N.IL8NHelper._getstring(_category, "S35", "Data Centers and Cloud Servers"), "9.2 - ", doc, 1);
            // The third-level entries under 9.2 pass level 2. Their bookmark names mirror the
            // printed numbers, but from 9.3 on the numbers are computed and the names are not.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Business2.1", IL8N.IL8NHelper._getstring(_category, "S36", "Data Centers"), "9.2.1 - ", doc, 2);
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Business2.2", IL8N.IL8NHelper._getstring(_category, "S37", "Cloud Servers"), "9.2.2 - ", doc, 2);
            // 9.1 and 9.2 are always written, so the first computed subsection of section 9 is 3.
            // The counter moves past each entry written after that. With both eFax flags false,
            // Remote Access is 9.3 and the sync folder entry is 9.4. With either flag true they
            // become 9.4 and 9.5.
            int businessSectionNum = 3;
            // sendeFax and receiveeFax are neither parameters nor locals, so in this static method
            // they must be static members of the class. They are only read here.
            if(sendeFax || receiveeFax)
            {
                // The counter is always 3 at this point because nothing has advanced it yet, so
                // this entry always prints as 9.3 under the fixed bookmark Business3.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Business3", IL8N.IL8NHelper._getstring(_category, "S38", "eFax Service"), "9." + businessSectionNum + " - ", doc, 1);
                // Keeps the eFax subsections contiguous. With only receiveeFax set, Receive Faxes
                // prints as 9.3.1. With both flags set, Send Faxes is 9.3.1 and Receive Faxes is
                // 9.3.2.
                int eFaxSubSectionNum = 1;
                if(sendeFax)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Business3.1", IL8N.IL8NHelper._getstring(_category, "S39", "Send Faxes"), "9." + businessSectionNum + "." + eFaxSubSectionNum + " - ", doc, 2);
                    eFaxSubSectionNum++;
                }
                if(receiveeFax)
                {
                    // The bookmark is Business3.2 even when this entry prints as 9.3.1, so the
                    // printed number and the bookmark suffix can differ. The link target stays the
                    // same whichever number is shown.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Business3.2", IL8N.IL8NHelper._getstring(_category, "S40", "Receive Faxes"), "9." + businessSectionNum + "." + eFaxSubSectionNum + " - ", doc, 2);
                }
                // Moves past the eFax entry so that Remote Access Cloud Services takes the next
                // number, 9.4.
                businessSectionNum++;
            }
            // The bookmark is Business4 in both cases, while the printed number is 9.3 or 9.4
            // depending on the eFax flags.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Business4", IL8N.IL8NHelper._getstring(_category, "S41", "Remote Access Cloud Services"), "9." + businessSectionNum + " - ", doc, 1);
            businessSectionNum++;
            // Last entry of section 9, printed as 9.4 without eFax or 9.5 with it.
            // businessSectionNum is not used for section 9 after this.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Business5", IL8N.IL8NHelper._getstring(_category, "S42", "Business Associate Agreements for Sync folders (DropBox, Box, Google Drive, etc. )"), "9." + businessSectionNum + " - ", doc, 1);
            // Starts at 9, the last fixed top-level number. Each optional block below increments
            // it before printing its heading, so the first block written becomes 10. With all
            // three blocks present they are 10, 11 and 12. With only the breach survey present,
            // that block is 10.
            int policyAndProceduresSectionNum = 9;
            // Inside each block, the bookmark name reads this counter with a post-increment. C#
            // evaluates arguments left to right, so the printed number then sees the incremented
            // value. The first entry is therefore bookmark PolicyAndProceduresVerification0,
            // printed as 10.1.
            businessSectionNum = 0; // Used to track subsections for the HIPAA requirements
            // When false, none of this block's entries are written and the top-level counter is
            // not advanced, so the next block takes the number this one would have had.
            if(policyProceduresVerification)
            {
                policyAndProceduresSectionNum++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification", IL8N.IL8NHelper._getstring(_category, "S480", "Administrative, Physical, and Technical Safeguard Policies and Procedures"), policyAndProceduresSectionNum + " - ", doc);
                // The six entries before the optional contingency testing entry use suffixes 0 to
                // 5 and print as .1 to .6.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S481", "Sanction Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S482", "Access Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S483", "Security Incident Response and Reporting Plan"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S484", "Disaster Recovery Plan"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S485", "Emergency Mode Operations Plan"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S486", "Contingency Plan"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                // Nested inside the policies block, so this flag has no visible effect when
                // policyProceduresVerification is false.
                if(contingencyPlanTestingSubsection)
                {
                    // Nothing is incremented here. The contingency item above left the counter at
                    // 6, so this entry is bookmark PolicyAndProceduresVerification6-1, printed as
                    // 10.6.1 when the section is 10. Its suffix 6 is its parent's printed number,
                    // not the parent's bookmark suffix 5.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum + "-1", IL8N.IL8NHelper._getstring(_category, "S487", "Contingency Plan Testing"), policyAndProceduresSectionNum + "." + businessSectionNum + ".1 - ", doc, 2);
                }
                // Numbering continues from the contingency item whether or not the testing entry
                // was written, because that entry does not move the counter. This entry takes
                // suffix 6 and prints as .7.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S488", "Application and Data Criticality Analysis"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S489", "Evaluation"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S490", "Business Associates Agreement"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S491", "Facility Security Plan"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S492", "Access Control and Validation Procedure"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S493", "Facility Access Control Maintenance Records"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S494", "Workstation Use Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S495", "Workstation Security"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S496", "Media Disposal Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S497", "Media Re-use Procedure"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S498", "Media Accountability Procedure"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S499", "Data Backup and Storage Procedure"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S500", "Emergency Access Procedure"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S501", "Integrity of Data Procedure"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S502", "Integrity Control Procedure"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                // Last of 22 counted entries: suffix 21, printed with subsection 22, for example
                // 10.22.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PolicyAndProceduresVerification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S503", "ePHI Transmission Encryption Procedure"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
            }
            // This block always lists eleven second-level items, most with a fixed first child.
            // YES answers in privacyRulesSurvey decide whether extra third-level entries appear
            // under nine of them.
            if(privacyRulesSurvey != null)
            {
                // Becomes 10 if the policies block was skipped, 11 otherwise.
                policyAndProceduresSectionNum++;
                // Restarts the subsection counter, which the policies block may have left at 22.
                businessSectionNum = 0;
                // Third-level counter, reset to 0 before each second-level item. It uses the same
                // post-increment pattern, so the first item's children are bookmarks
                // PrivacyRule1s0, PrivacyRule1s1 and so on, printed 11.1.1, 11.1.2 when this
                // section is 11.
                int subsection = 0;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule", IL8N.IL8NHelper._getstring(_category, "S582", "Privacy Rule"), policyAndProceduresSectionNum + " - ", doc);
                // Parent bookmarks take the value before the increment, so this item is
                // PrivacyRule0. Its children carry 1, the printed number, in their names, and both
                // forms must match the bookmarks they target.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S583", "Health Care Provider - Notice of Privacy Practices"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                // All seven children of this item are unconditional, bookmarks s0 to s6, printed
                // .1 to .7.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S586", "Notice of Privacy Practices Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S590", "Notice of Privacy Practices - Required Wording"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S593", "Notice of Privacy Practices - Given to All New Patients"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S597", "Notice of Privacy Practices - Acknowledgement Received from All New Patients"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S600", "Notice of Privacy Practices - Available Upon Request"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S603", "Notice of Privacy Practices - Posted in Patient Area"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S607", "Notice of Privacy Practices - Prominently Displayed on Website"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                // Reset so the next item's children start again at .1. Without it they would
                // continue at .8.
                subsection = 0;
                // Second item: bookmark PrivacyRule1, printed N.2, with four unconditional
                // children PrivacyRule2s0 to PrivacyRule2s3.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S611", "Group Healthcare Plans – Notice of Privacy Practices"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S613", "Providing and Displaying Notice of Privacy Practices"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S617", "Notice of Privacy Practices Provided to All New Members"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S620", "Notice of Privacy Practices Prominently Displayed on Website"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S623", "Notice of Privacy Practices - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                subsection = 0;
                // Third item. Its first child is always listed, and five more follow when the
                // PRW006 answer is YES, printed .2 to .6.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S626", "Patient’s Right to Access Records"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S629", "Written Patient's Right to Access Records Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                // GetTopicOrFollowupTopicWithId returns a List<Topic>, and only its first element
                // is read. Indexing [0] throws ArgumentOutOfRangeException if the list is empty,
                // and a null Response throws at ToUpper. For this method to finish, each of PRW006
                // to PRW014 must therefore yield a topic with a response.
                List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW006");
                // Upper-casing makes yes, Yes and YES all match. Any other answer, including an
                // empty one, leaves the optional entries out and the subsection counter where it
                // was.
                if(topics[0].Response.ToUpper().Equals("YES"))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S634", "Fees for Medical Records Consistent with HIPAA and Other Regulations"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S639", "Patient's Rights to Access Records - Deadline"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S642", "Patient's Rights to Access Mental Health Records"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S645", "Patient's Rights to Access Records - What to Provide"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S648", "Patient's Rights to Access Records - Deceased Individuals"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                }
                // Reset for the next item, so it numbers its children from .1 whether one or six
                // entries were written above.
                subsection = 0;
                // Empties the list returned for PRW006 before the variable is pointed at the
                // result of the next lookup. That result comes from a fresh call, not from this
                // list.
                topics.Clear();
                // Fourth item, law enforcement: one fixed child, plus a second child printed .2
                // when PRW007 is YES.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S651", "Law Enforcement, Court Orders, and Subpoenas"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S653", "Law Enforcement, Court Orders, and Subpoenas Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW007");
                if(topics[0].Response.ToUpper().Equals("YES"))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S656", "Law Enforcement, Court Orders, and Subpoenas Policy - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                }
                subsection = 0;
                topics.Clear();
                // Marketing follows the same pattern, with PRW008 deciding whether a second child
                // is written.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S659", "Marketing"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S664", "HIPAA-related Marketing Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW008");
                if(topics[0].Response.ToUpper().Equals("YES"))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S669", "HIPAA-related Marketing Policy - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                }
                subsection = 0;
                topics.Clear();
                // Minimum Necessary Access: one fixed child, and a YES for PRW009 adds three more,
                // printed .2 to .4.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S672", "Minimum Necessary Access"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S675", "Minimum Necessary Access Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW009");
                if(topics[0].Response.ToUpper().Equals("YES"))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S669", "HIPAA-related Marketing Policy - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S678", "Minimum Necessary Access - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S684", "Minimum Necessary Access - Internal Auditing"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                }
                subsection = 0;
                topics.Clear();
                // Confidential Communications: a YES for PRW010 adds three children after the
                // fixed policy entry, printed .2 to .4.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S687", "Confidential Communications"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S689", "Confidential Communications - Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW010");
                if(topics[0].Response.ToUpper().Equals("YES"))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S692", "Confidential Communications - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S695", "Confidential Communications - Documentation"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S698", "Confidential Communications - Systems/Processes"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                }
                subsection = 0;
                topics.Clear();
                // Business Associates: a YES for PRW011 adds two children, printed .2 and .3.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S701", "Business Associates"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S705", "Policy and Procedures for Business Associates"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW011");
                if(topics[0].Response.ToUpper().Equals("YES"))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S708", "Workforce Training on the Management of Business Associates"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S711", "Business Associate Agreements with Vendors and Contractors"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                }
                subsection = 0;
                topics.Clear();
                // Authorizations: a YES for PRW012 adds two children after the fixed policy entry.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S714", "Authorizations for Uses and Disclosures"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S716", "Authorizations for Uses and Disclosures Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW012");
                if(topics[0].Response.ToUpper().Equals("YES"))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S719", "Authorizations for Uses and Disclosures - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S722", "Authorizations for Uses and Disclosures – Documents/Forms"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                }
                subsection = 0;
                topics.Clear();
                // Emergencies and disasters: a YES for PRW013 adds one child, printed .2.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S725", "Uses and Disclosures – Emergencies and Disasters"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S728", "Uses and Disclosures – Emergencies and Disasters Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW013");
                if(topics[0].Response.ToUpper().Equals("YES"))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S732", "Uses and Disclosures – Emergencies and Disasters - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                }
                subsection = 0;
                topics.Clear();
                // Eleventh and last privacy item, bookmark PrivacyRule10 printed N.11. A YES for
                // PRW014 adds its second child. The list is not cleared after this block because
                // topics goes out of scope at its end.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S736", "Uses and Disclosures – Mental and Behavioral Health, including Opioid Overdose"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S738", "Uses and Disclosures – Mental and Behavioral Health, including Opioid Overdose Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW014");
                if(topics[0].Response.ToUpper().Equals("YES"))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyRule" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S741", "Uses and Disclosures – Mental and Behavioral Health, including Opioid Overdose - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                }
            }
            // Nothing in this block reads its survey; a non-null value only switches the section
            // on. Every entry is unconditional: four second-level items with two children each.
            if(breachNotificationRuleSurvey != null)
            {
                // Becomes 10, 11 or 12 depending on how many of the two blocks above were written.
                policyAndProceduresSectionNum++;
                businessSectionNum = 0;
                // A new local. The subsection in the privacy block is scoped to that block, so the
                // same name can be declared again here.
                int subsection = 0;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification", IL8N.IL8NHelper._getstring(_category, "S744", "Breach Notification Rule"), policyAndProceduresSectionNum + " - ", doc);
                // Bookmark BreachNotification0, printed N.1. Its children are
                // BreachNotification1s0 and BreachNotification1s1, printed N.1.1 and N.1.2.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S745", "Breach Complaint and Determination"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S749", "Breach Complaint and Determination Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S753", "Breach Complaint and Determination - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                // Reset for each item, as in the privacy block, so every item's two children print
                // as .1 and .2.
                subsection = 0;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S757", "Breach Risk Assessment"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S760", "Breach Risk Assessment Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S764", "Breach Risk Assessment - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                subsection = 0;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S767", "Individual Notification"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S772", "Breach Individual Notification Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S776", "Breach Individual Notification - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                subsection = 0;
                // Fourth and last item: bookmark BreachNotification3, printed N.4, with children
                // BreachNotification4s0 and BreachNotification4s1.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum++, IL8N.IL8NHelper._getstring(_category, "S779", "Regulatory Reporting"), policyAndProceduresSectionNum + "." + businessSectionNum + " - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S785", "Breach Reporting Policy"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BreachNotification" + businessSectionNum + "s" + subsection++, IL8N.IL8NHelper._getstring(_category, "S790", "Breach Reporting - Workforce Training"), policyAndProceduresSectionNum + "." + businessSectionNum + "." + subsection + " - ", doc, 2);
            }
        }
    }
}
