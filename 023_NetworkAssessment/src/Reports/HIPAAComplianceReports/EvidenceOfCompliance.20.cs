/*
 * Writes the report section on administrative, physical and technical safeguard policies into a
 * Word document through one static method of the partial EvidenceOfCompliance class. The method
 * emits a Heading 1 title, then a fixed run of Heading 2 subsections, and one optional Heading 3
 * subsection, in a set order. Each subsection follows the same three steps: a bookmark, a numbered
 * heading, and an empty paragraph, then a call to AddIssueComplianceText. A single subHeading
 * counter links each bookmark name to its heading number. The survey, CCW list and issue list pass
 * unchanged into every AddIssueComplianceText call.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// The section parameter sets the top-level number, 10 by default;
        /// contingencyPlanTestingSubsection only adds or omits the Heading 3 block and never shifts
        /// the numbering of later subsections.
        /// </summary>
        private static void PolicyAndProceduresVerification(WordDocument doc, Survey.Model.Survey policyProceduresVerification, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, List<IssueDetail> issueList, bool contingencyPlanTestingSubsection, int section = 10)
        {
            // Copied once so every heading string in the method starts from the same prefix, e.g.
            // "10" when the default is used.
            int heading = section;
            // Starts at 0 and is post-incremented inside each subsection's AddBookmark argument,
            // so the bookmark gets the old value and the heading that follows shows the new one.
            int subHeading = 0;
            // The parent bookmark carries no number suffix, so it stays distinct from the numbered
            // subsection bookmarks that follow; the two trailing arguments are passed explicitly
            // as null here, while later calls omit them.
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification", doc, null, null);
            // Only this title uses "Heading 1"; every subsection title below uses "Heading 2" and
            // the optional testing block uses "Heading 3", which sets the outline levels.
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + " - " + IL8NHelper._getstring(_category, "S480", "Administrative, Physical, and Technical Safeguard Policies and Procedures"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            //Sanction Policy
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Trace: the bookmark above was named "PolicyAndProceduresVerification0" and
            // subHeading is now 1, so with section 10 this heading reads "10.1 - Sanction Policy".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S481", "Sanction Policy"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // Each call passes the issue type, then two texts: one for an implemented policy and
            // one ending in an asterisk for implementation through a Security Exception. A key
            // string follows, then the citation text and two flags. Sanction Policy uses key
            // "pp1t2" and flags false, true.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingSanctionPolicy,
                IL8NHelper._getstring(_category, "S507", "Our organization has implemented a Sanction policy."),
                IL8NHelper._getstring(_category, "S510", "Our organization has implemented the Sanction policy through the use of a Security Exception.*"),
                "pp1t2", "§164.308(a)(1)(ii)(C): " +
                IL8NHelper._getstring(_category, "S506", "Sanction policy - Apply appropriate sanctions against workforce members who fail to comply with the security policies and procedures of the covered entity or business associate."), false, true);
            //Access Policy
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...1" was just added and subHeading is 2, so this renders as "10.2 -
            // Access Policy".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S482", "Access Policy"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // The citation is a literal section prefix joined to localized text, so the regulation
            // number is never translated; only the sentence after the colon comes from IL8NHelper.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingAccessPolicy,
                IL8NHelper._getstring(_category, "S516", "Our organization has implemented an Access policy."),
                IL8NHelper._getstring(_category, "S517", "Our organization has implemented an Access policy through the use of a Security Exception.*"),
                "pp1t3", "§164.308(a)(4)(ii)(B): " +
                IL8NHelper._getstring(_category, "S515", "Implement policies and procedures for granting access to electronic protected health information; for example, through access to a workstation, transaction, program, process, or other mechanism."), false, true);
            //Security Incident Response and Reporting Plan
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...2", heading "10.3"; moving any subsection block changes both its
            // bookmark suffix and its printed number together, because both come from the same
            // counter.
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S483", "Security Incident Response and Reporting Plan"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // Follows the same argument order as the earlier calls; the citation key S518 is
            // specific to this subsection and is not reused elsewhere in the method.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingSecurityIncidentResponsePlan,
                IL8NHelper._getstring(_category, "S519", "Our organization has implemented Security Incident and Reporting Plan policies and procedures."),
                IL8NHelper._getstring(_category, "S520", "Our organization has implemented Security Incident and Reporting Plan policies and procedures through the use of a Security Exception.*"),
                "pp1t4", "§164.308(a)(6)(i): " +
                IL8NHelper._getstring(_category, "S518", "Security incident procedures - Implement policies and procedures to address security incidents."), false, true);
            //Disaster Recovery Plan
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...3", heading "10.4 - Disaster Recovery Plan".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S484", "Disaster Recovery Plan"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // This is the first of four consecutive-style plan subsections (Disaster Recovery,
            // Emergency Mode, Contingency, Application and Data Criticality) that pass an empty
            // citation string together with true as the first flag; every subsection with a
            // citation passes false.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingDisasterRecoveryPlan,
                IL8NHelper._getstring(_category, "S522", "Our organization has implemented Disaster Recovery Plan policies and procedures."),
                IL8NHelper._getstring(_category, "S523", "Our organization has implemented Disaster Recovery Plan policies and procedures through the use of a Security Exception.*"),
                "pp1t5", "", true, true);
            //Emergency Mode Operations Plan
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...4", heading "10.5 - Emergency Mode Operations Plan".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S485", "Emergency Mode Operations Plan"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // This call uses the same empty citation and true, true flags as the Disaster Recovery
            // call, with key "pp1t6".
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingEmergencyModeOperationsPlan,
                IL8NHelper._getstring(_category, "S524", "Our organization has implemented Emergency Mode Operations Plan policies and procedures."),
                IL8NHelper._getstring(_category, "S525", "Our organization has implemented Emergency Mode Operations Plan policies and procedures through the use of a Security Exception.*"),
                "pp1t6", "", true, true);
            //Contingency Plan
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...5", and subHeading becomes 6 here, giving "10.6 - Contingency Plan";
            // the optional block below reuses this value of 6.
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S486", "Contingency Plan"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // This call uses an empty citation and the flags true, true, like the two plan
            // subsections before it.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingContingencyPlan,
                IL8NHelper._getstring(_category, "S526", "Our organization has implemented Contingency Plan policies and procedures."),
                IL8NHelper._getstring(_category, "S527", "Our organization has implemented Contingency Plan policies and procedures through the use of a Security Exception.*"),
                "pp1t7", "", true, true);
            // When false, the whole Heading 3 block is skipped; because it never touches
            // subHeading, the next subsection is 10.7 either way.
            if (contingencyPlanTestingSubsection)
            {
                // subHeading is read without ++ here, so the value stays 6 and the name becomes
                // "PolicyAndProceduresVerification6-1". The "-1" suffix keeps it distinct from the
                // plain "...6" bookmark that the next subsection adds, since Word bookmark names
                // must be unique.
                OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading) + "-1", doc);
                // The ".1" is a literal, so the nested number is built from the parent's value:
                // with section 10 it reads "10.6.1 - Contingency Plan Testing".
                OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + ".1 - " + IL8NHelper._getstring(_category, "S487", "Contingency Plan Testing"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
                // This is the only call with an empty citation and false as the first flag; its
                // key "pp1t7f1" extends the parent's "pp1t7" rather than continuing the plain
                // sequence.
                AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingContingencyPlanTestingRevisionProcedure,
                    IL8NHelper._getstring(_category, "S528", "Our organization has implemented Contingency Plan Testing policies and procedures."),
                    IL8NHelper._getstring(_category, "S529", "Our organization has implemented Contingency Plan Testing policies and procedures through the use of a Security Exception.*"),
                    "pp1t7f1", "", false, true);
            }
            //Application and Data Criticality Analysis
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...6" (the plain form, distinct from "...6-1" above), and the heading
            // reads "10.7 - Application and Data Criticality Analysis".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S488", "Application and Data Criticality Analysis"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // This is the last subsection with an empty citation and flags true, true; every
            // subsection after it passes a citation and false, true.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingApplicationDataCriticalityAnalysis,
                IL8NHelper._getstring(_category, "S530", "Our organization has implemented Application and Data Criticality Analysis policies and procedures."),
                IL8NHelper._getstring(_category, "S531", "Our organization has implemented Application and Data Criticality Analysis policies and procedures through the use of a Security Exception.*"),
                "pp1t8", "", true, true);
            //Evaluation
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...7", heading "10.8 - Evaluation".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S489", "Evaluation"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // The citation text for this standard is a single long localized string under key
            // S532, placed after the literal "§164.308(a)(8): " prefix.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingSecurityPlanEvaluation,
                IL8NHelper._getstring(_category, "S533", "Our organization has implemented Evaluation policies and procedures."),
                IL8NHelper._getstring(_category, "S534", "Our organization has implemented Evaluation policies and procedures through the use of a Security Exception.*"),
                "pp1t9", "§164.308(a)(8): " +
                IL8NHelper._getstring(_category, "S532", "Evaluation - Perform a periodic technical and nontechnical evaluation, based initially upon the standards implemented under this rule and, subsequently, in response to environmental or operational changes affecting the security of electronic protected health information, that establishes the extent to which a covered entity's or business associate's security policies and procedures meet the requirements of this subpart."), false, true);
            //Business Associates Agreement
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...8", heading "10.9 - Business Associates Agreement".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S490", "Business Associates Agreement"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // The citation is assembled from three localized pieces (S535, S573, S574) with
            // untranslated section references " §160.103. " and " §164.314(a)(1) " spliced between
            // them. The spaces in those literals supply the word breaks, because the localized
            // pieces end without trailing spaces.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingBusinessAssociatesAgreement,
                IL8NHelper._getstring(_category, "S536", "Our organization has implemented Business Associates Agreement policies and procedures."),
                IL8NHelper._getstring(_category, "S537", "Our organization has implemented Business Associates Agreement policies and procedures through the use of a Security Exception.*"),
                "pp1t10", "§164.308(b)(1): " +
                IL8NHelper._getstring(_category, "S535", "Business Associate Contracts and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in") +
                " §160.103. " + IL8NHelper._getstring(_category, "S573", "The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with") + " §164.314(a)(1) " + IL8NHelper._getstring(_category, "S574", "standards."), false, true);
            //Facility Security Plan
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...9", heading "10.10 - Facility Security Plan".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S491", "Facility Security Plan"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // Key S538 and the "§164.310(a)(1): " prefix first appear here; the same citation text
            // is reused verbatim by the next two subsections.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingFacilitySecurityPlan,
                IL8NHelper._getstring(_category, "S539", "Our organization has implemented Facility Security Plan policies and procedures."),
                IL8NHelper._getstring(_category, "S540", "Our organization has implemented Facility Security Plan policies and procedures through the use of a Security Exception.*"),
                "pp1t11", "§164.310(a)(1): " +
                IL8NHelper._getstring(_category, "S538", "Facility Access Controls - Implement policies and procedures to limit physical access to its electronic information systems and the facility or facilities in which they are housed, while ensuring that properly authorized access is allowed."), false, true);
            //Access Control and Validation Procedure
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...10", heading "10.11 - Access Control and Validation Procedure".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S492", "Access Control and Validation Procedure"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // This call repeats the S538 facility access citation used in 10.10, so the three
            // facility subsections print an identical regulation paragraph; changing the default
            // text in one call does not change the others.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingAccessControlValidationProcedure,
                IL8NHelper._getstring(_category, "S542", "Our organization has implemented Access Control and Validation Procedure policies and procedures."),
                IL8NHelper._getstring(_category, "S543", "Our organization has implemented Access Control and Validation Procedure policies and procedures through the use of a Security Exception.*"),
                "pp1t12", "§164.310(a)(1): " +
                IL8NHelper._getstring(_category, "S538", "Facility Access Controls - Implement policies and procedures to limit physical access to its electronic information systems and the facility or facilities in which they are housed, while ensuring that properly authorized access is allowed."), false, true);
            //Facility Access Control Maintenance Records
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...11", heading "10.12 - Facility Access Control Maintenance Records".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S493", "Facility Access Control Maintenance Records"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // This is the third and last use of the S538 citation, paired with key "pp1t13" and
            // the issue type MissingFacilityAccessControlMaintenanceRecords.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingFacilityAccessControlMaintenanceRecords,
                IL8NHelper._getstring(_category, "S545", "Our organization has implemented Facility Access Control Maintenance Records policies and procedures."),
                IL8NHelper._getstring(_category, "S546", "Our organization has implemented Facility Access Control Maintenance Records policies and procedures through the use of a Security Exception.*"),
                "pp1t13", "§164.310(a)(1): " +
                IL8NHelper._getstring(_category, "S538", "Facility Access Controls - Implement policies and procedures to limit physical access to its electronic information systems and the facility or facilities in which they are housed, while ensuring that properly authorized access is allowed."), false, true);
            //Workstation Use Policy
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...12", heading "10.13 - Workstation Use Policy".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S494", "Workstation Use Policy"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // The citation for this subsection, under key S547 with prefix "§164.310(b): ", is not
            // shared with any other subsection.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingWorkstationUsePolicy,
                IL8NHelper._getstring(_category, "S548", "Our organization has implemented a Workstation Use Policy."),
                IL8NHelper._getstring(_category, "S549", "Our organization has implemented a Workstation Use Policy through the use of a Security Exception.*"),
                "pp1t14", "§164.310(b): " +
                IL8NHelper._getstring(_category, "S547", "Workstation use - Implement policies and procedures that specify the proper functions to be performed, the manner in which those functions are to be performed, and the physical attributes of the surroundings of a specific workstation or class of workstation that can access electronic protected health information."), false, true);
            //Workstation Security
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...13", heading "10.14 - Workstation Security".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S495", "Workstation Security"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // The "§164.310(c): " prefix and key S550 are used only here.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingWorkstationSecurityProcedure,
                IL8NHelper._getstring(_category, "S551", "Our organization has implemented Workstation Security policies and procedures."),
                IL8NHelper._getstring(_category, "S552", "Our organization has implemented Workstation Security policies and procedures through the use of a Security Exception.*"),
                "pp1t15", "§164.310(c): " +
                IL8NHelper._getstring(_category, "S550", "Workstation security - Implement physical safeguards for all workstations that access electronic protected health information, to restrict access to authorized users."), false, true);
            //Media Disposal Policy
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...14", heading "10.15 - Media Disposal Policy".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S496", "Media Disposal Policy"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // This is the first of four subsections (10.15 to 10.18) that share the S553 device
            // and media controls citation under "§164.310(d)(1): ".
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingMediaDisposalPolicy,
                IL8NHelper._getstring(_category, "S554", "Our organization has implemented a Media Disposal Policy."),
                IL8NHelper._getstring(_category, "S555", "Our organization has implemented a Media Disposal Policy through the use of a Security Exception.*"),
                "pp1t16", "§164.310(d)(1): " +
                IL8NHelper._getstring(_category, "S553", "Device and media controls - Implement policies and procedures that govern the receipt and removal of hardware and electronic media that contain electronic protected health information into and out of a facility, and the movement of these items within the facility."), false, true);
            //Media Re-use Procedure
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...15", heading "10.16 - Media Re-use Procedure".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S497", "Media Re-use Procedure"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // The issue type is MissingMediaReusePolicy even though the heading says Procedure;
            // the compliance text passed here follows the heading wording.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingMediaReusePolicy,
                IL8NHelper._getstring(_category, "S556", "Our organization has implemented a Media Re-use Procedure."),
                IL8NHelper._getstring(_category, "S557", "Our organization has implemented a Media Re-use Procedure through the use of a Security Exception.*"),
                "pp1t17", "§164.310(d)(1): " +
                IL8NHelper._getstring(_category, "S553", "Device and media controls - Implement policies and procedures that govern the receipt and removal of hardware and electronic media that contain electronic protected health information into and out of a facility, and the movement of these items within the facility."), false, true);
            //Media Accountability Procedure
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...16", heading "10.17 - Media Accountability Procedure".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S498", "Media Accountability Procedure"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // As in the call before it, the heading says Procedure while the issue type is
            // MissingMediaAccountabilityPolicy, and the S553 citation is repeated.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingMediaAccountabilityPolicy,
                IL8NHelper._getstring(_category, "S558", "Our organization has implemented a Media Accountability Procedure."),
                IL8NHelper._getstring(_category, "S559", "Our organization has implemented a Media Accountability Procedure through the use of a Security Exception.*"),
                "pp1t18", "§164.310(d)(1): " +
                IL8NHelper._getstring(_category, "S553", "Device and media controls - Implement policies and procedures that govern the receipt and removal of hardware and electronic media that contain electronic protected health information into and out of a facility, and the movement of these items within the facility."), false, true);
            //Data Backup and Storage Procedure
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...17", heading "10.18 - Data Backup and Storage Procedure".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S499", "Data Backup and Storage Procedure"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // This is the last of the four S553 citations, with key "pp1t19".
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingDataBackupAndStorageProcedure,
                IL8NHelper._getstring(_category, "S560", "Our organization has implemented a Data Backup and Storage Procedure."),
                IL8NHelper._getstring(_category, "S561", "Our organization has implemented a Data Backup and Storage Procedure through the use of a Security Exception.*"),
                "pp1t19", "§164.310(d)(1): " +
                IL8NHelper._getstring(_category, "S553", "Device and media controls - Implement policies and procedures that govern the receipt and removal of hardware and electronic media that contain electronic protected health information into and out of a facility, and the movement of these items within the facility."), false, true);
            //Emergency Access Procedure
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...18", heading "10.19 - Emergency Access Procedure".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S500", "Emergency Access Procedure"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // The localized S562 text ends with a space so the appended literal "§164.308(a)(4)."
            // reads as part of the sentence; the closing period belongs to the literal, not the
            // translation.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingEmergencyAccessProcedure,
                IL8NHelper._getstring(_category, "S563", "Our organization has implemented an Emergency Access Procedure."),
                IL8NHelper._getstring(_category, "S564", "Our organization has implemented an Emergency Access Procedure through the use of a Security Exception.*"),
                "pp1t20", "§164.312(a)(1): " +
                IL8NHelper._getstring(_category, "S562", "Access Control - Implement technical policies and procedures for electronic information systems that maintain electronic protected health information to allow access only to those persons or software programs that have been granted access rights as specified in ") + "§164.308(a)(4).", false, true);
            //Integrity of Data Procedure
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...19", heading "10.20 - Integrity of Data Procedure".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S501", "Integrity of Data Procedure"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // Uses the "§164.312(c)(1): " prefix with key S565; the issue type is
            // MissingIntegrityOfDataProcedure.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingIntegrityOfDataProcedure,
                IL8NHelper._getstring(_category, "S566", "Our organization has implemented an Integrity of Data Procedure."),
                IL8NHelper._getstring(_category, "S567", "Our organization has implemented an Integrity of Data Procedure through the use of a Security Exception.*"),
                "pp1t21", "§164.312(c)(1): " +
                IL8NHelper._getstring(_category, "S565", "Integrity - Implement policies and procedures to protect electronic protected health information from improper alteration or destruction."), false, true);
            //Integrity Control Procedure
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Bookmark "...20", heading "10.21 - Integrity Control Procedure".
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S502", "Integrity Control Procedure"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // The issue type is MissingIntegrityControls, but the citation is the S568
            // transmission security text under "§164.312(e)(1): ", the same one used by the final
            // subsection.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingIntegrityControls,
                IL8NHelper._getstring(_category, "S569", "Our organization has implemented an Integrity Control Procedure."),
                IL8NHelper._getstring(_category, "S570", "Our organization has implemented an Integrity Control Procedure through the use of a Security Exception.*"),
                "pp1t22", "§164.312(e)(1): " +
                IL8NHelper._getstring(_category, "S568", "Transmission Security - Implement technical security measures to guard against unauthorized access to electronic protected health information that is being transmitted over an electronic communications network."), false, true);
            //ePHI Transmission Encryption Procedure
            OfficeWordAPIUtil.AddBookmark("PolicyAndProceduresVerification" + (subHeading++), doc);
            // Last subsection: bookmark "...21", and subHeading ends at 22, so the heading reads
            // "10.22". Adding a subsection after this one continues the count without changing any
            // earlier number or bookmark.
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading.ToString() + "." + subHeading.ToString() + " - " + IL8NHelper._getstring(_category, "S503", "ePHI Transmission Encryption Procedure"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc); //No style. Having heading 1 style here removes it from the TOC
            // Repeats the S568 citation from 10.21. After this call the method returns without
            // adding any closing paragraph, so whatever the caller writes next follows directly.
            AddIssueComplianceText(doc, policyProceduresVerification, ccwIssue, issueList, Issue.AG_HipaaIssueType.MissingePHITransmissionProcedure,
                IL8NHelper._getstring(_category, "S571", "Our organization has implemented an ePHI Transmission Encryption Procedure."),
                IL8NHelper._getstring(_category, "S572", "Our organization has implemented an ePHI Transmission Encryption Procedure through the use of a Security Exception.*"),
                "pp1t23", "§164.312(e)(1): " +
                IL8NHelper._getstring(_category, "S568", "Transmission Security - Implement technical security measures to guard against unauthorized access to electronic protected health information that is being transmitted over an electronic communications network."), false, true);
        }
    }
}
