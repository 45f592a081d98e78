/*
 * Writes the report's table of contents into a WordDocument, either through the modern helpers or,
 * when ReportModernizationEnabled is off, by passing the same arguments to
 * TableOfContentsNonmodernized. In the modern path it adds a "Heading 1" title and then makes one
 * AddHyperlinkToBookmarkReportModernization call per top-level section. Each call gets the
 * section's bookmark name, title and number, plus a shared list of bookmark-name/label pairs for
 * its subsections. Sections 1 to 9 are always listed, and the class's eFax flags shift the later
 * item numbers inside section 9. Policy verification, Privacy Rule and Breach Notification follow
 * in that order only when requested, numbered consecutively from 10. Some Privacy Rule subsections
 * appear only for "YES" survey answers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;
using System.Data.SQLite;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Drawing;
using NetworkAssessment.IL8N;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using Line = Independentsoft.Office.Word.Line;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// policyProceduresVerification adds the policy section, and
        /// contingencyPlanTestingSubsection adds one nested entry inside it. A null
        /// privacyRulesSurvey or breachNotificationRuleSurvey leaves that whole section out. The
        /// method is static, so the _category, sendeFax and receiveeFax members it reads must be
        /// static members of the class, and their current values shape the output.
        /// </summary>
        public static void TableOfContents(WordDocument doc, bool policyProceduresVerification, bool contingencyPlanTestingSubsection, Survey.Model.Survey privacyRulesSurvey, Survey.Model.Survey breachNotificationRuleSurvey)
        {
            // Check if modern methods should be used.
            if (Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The heading text is fetched from IL8NHelper under key S4 of _category and gets
                // the "Heading 1" paragraph style. One empty paragraph follows to separate the
                // heading from the first entry.
                Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S4", "Table of Contents"), "Heading 1");
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Each pair maps a bookmark name (Key) to the numbered text shown for it (Value),
                // for example "Users3" to "4.3 - ...". The one list is reused for every section,
                // so it is cleared before each new section is filled. Without a Clear, the
                // previous section's subsections would be passed again with the next section.
                List<KeyValuePair<string, string>> bmToNum = new List<KeyValuePair<string, string>>();

                // Section 1 has no subsections, so it is the only call made without a list. The
                // integer argument is the section number shown for the entry.
                Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", IL8NHelper._getstring(_category, "S5", "Overview"), 1, doc);
                
                // The "2.1" prefix is written by hand, so it has to stay in step with the 2 passed
                // in the call below. The same holds for the fixed prefixes in sections 3 to 8.
                bmToNum.Add(new KeyValuePair<string, string>("ConductRiskAssessment", "2.1 - " + IL8NHelper._getstring(_category, "S7", "Conduct Risk Assessment")));
                // The parent bookmark "OverallRisk" and its child "ConductRiskAssessment" are
                // independent strings. Nothing here derives one from the other, so renaming either
                // one means editing it here.
                Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("OverallRisk", IL8NHelper._getstring(_category, "S6", "Overall Risk"), 2, doc, bmToNum);

                // Cleared after section 2 has been written, so only the 3.1 entry goes with
                // section 3.
                bmToNum.Clear();
                bmToNum.Add(new KeyValuePair<string, string>("FacilityAccessControls", "3.1 - " + IL8NHelper._getstring(_category, "S9", "Facility Access Controls")));
                Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Environment", IL8NHelper._getstring(_category, "S8", "Environment"), 3, doc, bmToNum);

                bmToNum.Clear();
                // Bookmarks Users1 to Users9 line up one-to-one with labels 4.1 to 4.9. Inserting
                // an entry in the middle means renumbering every hand-written prefix that follows
                // it.
                bmToNum.Add(new KeyValuePair<string, string>("Users1", "4.1 - " + IL8NHelper._getstring(_category, "S11", "Information System Activity Review / Unique User Identification")));
                bmToNum.Add(new KeyValuePair<string, string>("Users2", "4.2 - " + IL8NHelper._getstring(_category, "S12", "Termination Procedures")));
                bmToNum.Add(new KeyValuePair<string, string>("Users3", "4.3 - " + IL8NHelper._getstring(_category, "S13", "Establish Clear Job Description and Responsibilities / Access Authorization")));
                bmToNum.Add(new KeyValuePair<string, string>("Users4", "4.4 - " + IL8NHelper._getstring(_category, "S14", "Evaluate Existing Security Measures Related to Access Controls")));
                bmToNum.Add(new KeyValuePair<string, string>("Users5", "4.5 - " + IL8NHelper._getstring(_category, "S15", "Administrator Review")));
                bmToNum.Add(new KeyValuePair<string, string>("Users6", "4.6 - " + IL8NHelper._getstring(_category, "S16", "Password Management")));
                bmToNum.Add(new KeyValuePair<string, string>("Users7", "4.7 - " + IL8NHelper._getstring(_category, "S17", "Administrative Access Control")));
                bmToNum.Add(new KeyValuePair<string, string>("Users8", "4.8 - " + IL8NHelper._getstring(_category, "S18", "Audit Controls")));
                bmToNum.Add(new KeyValuePair<string, string>("Users9", "4.9 - " + IL8NHelper._getstring(_category, "S19", "Person or Entity Authentication")));
                Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Users", IL8NHelper._getstring(_category, "S10", "Users"), 4, doc, bmToNum);

                bmToNum.Clear();
                // Section 5 always has exactly three entries. Its first title repeats one used in
                // section 6, but each uses its own key and bookmark, so the two entries stay
                // separate.
                bmToNum.Add(new KeyValuePair<string, string>("Servers1", "5.1 - " + IL8NHelper._getstring(_category, "S21", "Protection Against Malicious Software")));
                bmToNum.Add(new KeyValuePair<string, string>("Servers2", "5.2 - " + IL8NHelper._getstring(_category, "S22", "Applications and Data Criticality Analysis")));
                bmToNum.Add(new KeyValuePair<string, string>("Servers3", "5.3 - " + IL8NHelper._getstring(_category, "S452", "Disk Encryption Analysis of ePHI Computers")));
                Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Servers", IL8NHelper._getstring(_category, "S20", "Servers and Local Computers"), 5, doc, bmToNum);

                bmToNum.Clear();
                // "Access Authorization" and "Protection Against Malicious Software" also appear
                // in sections 8 and 5. Here they use different S keys and the Firewall bookmarks,
                // so changing one entry leaves the others alone.
                bmToNum.Add(new KeyValuePair<string, string>("Firewall1", "6.1 - " + IL8NHelper._getstring(_category, "S24", "Access Authorization")));
                bmToNum.Add(new KeyValuePair<string, string>("Firewall2", "6.2 - " + IL8NHelper._getstring(_category, "S25", "Protection Against Malicious Software")));
                bmToNum.Add(new KeyValuePair<string, string>("Firewall3", "6.3 - " + IL8NHelper._getstring(_category, "S26", "External Vulnerability Scan Analysis")));
                Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Firewall", IL8NHelper._getstring(_category, "S23", "Firewall"), 6, doc, bmToNum);

                bmToNum.Clear();
                // Section 7 holds a single subsection.
                bmToNum.Add(new KeyValuePair<string, string>("Email1", "7.1 - " + IL8NHelper._getstring(_category, "S28", "Applications and Data Criticality Analysis")));
                Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Email", IL8NHelper._getstring(_category, "S27", "Email"), 7, doc, bmToNum);

                bmToNum.Clear();
                // Section 8 always lists three entries, bookmarked Wireless1 to Wireless3 to match
                // 8.1 to 8.3.
                bmToNum.Add(new KeyValuePair<string, string>("Wireless1", "8.1 - " + IL8NHelper._getstring(_category, "S30", "Access Authorization")));
                bmToNum.Add(new KeyValuePair<string, string>("Wireless2", "8.2 - " + IL8NHelper._getstring(_category, "S31", "Access Establishment")));
                bmToNum.Add(new KeyValuePair<string, string>("Wireless3", "8.3 - " + IL8NHelper._getstring(_category, "S32", "Workforce Security")));
                Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Wireless", IL8NHelper._getstring(_category, "S29", "Wireless"), 8, doc, bmToNum);

                bmToNum.Clear();
                bmToNum.Add(new KeyValuePair<string, string>("Business1", "9.1 - " + IL8NHelper._getstring(_category, "S34", "Service Providers")));
                bmToNum.Add(new KeyValuePair<string, string>("Business2", "9.2 - " + IL8NHelper._getstring(_category, "S35", "Data Centers and Cloud Servers")));
                // 9.2.1 and 9.2.2 sit in the same flat list as 9.1 and 9.2. Their nesting shows
                // only in the label numbers and in the dotted bookmark names Business2.1 and
                // Business2.2.
                bmToNum.Add(new KeyValuePair<string, string>("Business2.1", "9.2.1 - " + IL8NHelper._getstring(_category, "S36", "Data Centers")));
                bmToNum.Add(new KeyValuePair<string, string>("Business2.2", "9.2.2 - " + IL8NHelper._getstring(_category, "S37", "Cloud Servers")));
                // Holds the next free item number in section 9. Items 9.1 and 9.2 are always
                // present, so the optional numbering starts at 3.
                int businessSectionCounter = 3;
                // The eFax item is listed when either flag is set. Example with only receiveeFax
                // true: the eFax item is 9.3, its single child is 9.3.1 (bookmark Business3.2),
                // Remote Access becomes 9.4 and the sync-folder item 9.5. With neither flag, the
                // eFax item is dropped and those two become 9.3 and 9.4.
                if (sendeFax || receiveeFax)
                {
                    bmToNum.Add(new KeyValuePair<string, string>("Business3", "9." + businessSectionCounter.ToString() + " - " + IL8NHelper._getstring(_category, "S38", "eFax Service")));
                    // Numbers the eFax children so no gap appears when sending is off. The
                    // bookmark names Business3.1 and Business3.2 stay fixed whatever number is
                    // shown.
                    int faxCounter = 1;
                    if (sendeFax == true)
                    {
                        bmToNum.Add(new KeyValuePair<string, string>("Business3.1", "9." + businessSectionCounter.ToString() + "." + faxCounter.ToString() + " - " + IL8NHelper._getstring(_category, "S39", "Send Faxes")));
                        faxCounter++;
                    }
                    if (receiveeFax == true)
                    {
                        bmToNum.Add(new KeyValuePair<string, string>("Business3.2", "9." + businessSectionCounter.ToString() + "." + faxCounter.ToString() + " - " + IL8NHelper._getstring(_category, "S40", "Receive Faxes")));
                    }
                    // Moves past the eFax item so that Remote Access takes the next number.
                    businessSectionCounter++;
                }
                // Business4 and Business5 keep their bookmark names in every case. Only the
                // displayed 9.x number moves, by one, depending on whether the eFax item was
                // added.
                bmToNum.Add(new KeyValuePair<string, string>("Business4", "9." + businessSectionCounter.ToString() + " - " + IL8NHelper._getstring(_category, "S41", "Remote Access Cloud Services")));
                businessSectionCounter++;
                bmToNum.Add(new KeyValuePair<string, string>("Business5", "9." + businessSectionCounter.ToString() + " - " + IL8NHelper._getstring(_category, "S42", "Business Associate Agreements for Sync folders (DropBox, Box, Google Drive, etc. )")));
                // Section 9 is always passed as number 9, however many items it holds.
                Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Business", IL8NHelper._getstring(_category, "S33", "Business Associates"), 9, doc, bmToNum);

                // The optional sections are numbered by incrementing this counter before use, so
                // whichever of them appear take 10, 11 and 12 in turn with no gaps. For example,
                // with policy verification off and both surveys present, Privacy Rule is 10 and
                // Breach Notification is 11.
                int sectionCounter = 9;

                if (policyProceduresVerification)
                {
                    sectionCounter++;

                    // businessSectionCounter is reused here as a zero-based item index. Its value
                    // from section 9 is no longer needed because that section has already been
                    // written.
                    businessSectionCounter = 0;

                    bmToNum.Clear(); // Clear Business Associates subsection entries, repopulate with Policy and Procedure Verification subsections.
                    // C# evaluates the arguments left to right, so the post-increment in the
                    // bookmark name runs before the label is built. The bookmark suffix is
                    // therefore zero-based and the displayed number one-based. With sectionCounter
                    // 10, this gives bookmark PolicyAndProceduresVerification0 labelled "10.1 -
                    // Sanction Policy", and the counter ends at 1.
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S481", "Sanction Policy")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S482", "Access Policy")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S483", "Security Incident Response and Reporting Plan")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S484", "Disaster Recovery Plan")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S485", "Emergency Mode Operations Plan")));
                    // After the Contingency Plan entry (bookmark suffix 5, label 10.6), the
                    // counter holds 6. The optional testing entry below relies on that value.
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S486", "Contingency Plan")));
                    if (contingencyPlanTestingSubsection)
                    {
                        // This entry does not increment the counter, so it nests under the item
                        // just written and does not shift later numbers. With counter 6 in section
                        // 10, it becomes bookmark PolicyAndProceduresVerification6-1 labelled
                        // "10.6.1 - Contingency Plan Testing". The "-1" suffix keeps it apart from
                        // PolicyAndProceduresVerification6, which the next item takes.
                        bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + businessSectionCounter + "-1", sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + ".1 - " + IL8NHelper._getstring(_category, "S487", "Contingency Plan Testing")));
                    }
                    // Numbering continues at 7 whether or not the testing entry was added, since
                    // that entry leaves the counter untouched.
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S488", "Application and Data Criticality Analysis")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S489", "Evaluation")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S490", "Business Associates Agreement")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S491", "Facility Security Plan")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S492", "Access Control and Validation Procedure")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S493", "Facility Access Control Maintenance Records")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S494", "Workstation Use Policy")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S495", "Workstation Security")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S496", "Media Disposal Policy")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S497", "Media Re-use Procedure")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S498", "Media Accountability Procedure")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S499", "Data Backup and Storage Procedure")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S500", "Emergency Access Procedure")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S501", "Integrity of Data Procedure")));
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S502", "Integrity Control Procedure")));
                    // This is the last of 22 numbered items: bookmark suffix 21, label 10.22. With
                    // the testing entry included, the list holds 23 pairs.
                    bmToNum.Add(new KeyValuePair<string, string>("PolicyAndProceduresVerification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S503", "ePHI Transmission Encryption Procedure")));
                    // sectionCounter is always 10 here, because this is the first of the optional
                    // sections.
                    Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PolicyAndProceduresVerification",
                        IL8NHelper._getstring(_category, "S480", "Administrative, Physical, and Technical Safeguard Policies and Procedures"),
                        sectionCounter, doc, bmToNum);
                }

                // A non-null survey both switches this section on and supplies the answers that
                // decide which optional subsections appear.
                if (privacyRulesSurvey != null)
                {
                    // Becomes 10 or 11, depending on whether the policy section came first.
                    sectionCounter++;
                    // Both counters restart for this section. businessSectionCounter numbers the
                    // eleven groups, and subsectionCounter numbers the children of the current
                    // group and is reset to 0 at every group heading.
                    businessSectionCounter = 0;
                    int subsectionCounter = 0;

                    bmToNum.Clear(); // Clear previous subsection entries, repopulate with Privacy Rule subsections.
                    // Health Care Provider
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S583", "Health Care Provider - Notice of Privacy Practices")));
                    // A child bookmark joins the group's one-based displayed number, an "s" and
                    // the child's zero-based index. Traced with section 11: the heading above
                    // gives bookmark PrivacyRule0 with label "11.1 - ..." and leaves the counter
                    // at 1. This entry then gives PrivacyRule1s0 labelled "11.1.1 - ...", leaving
                    // subsectionCounter at 1.
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S586", "Notice of Privacy Practices Policy")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S590", "Notice of Privacy Practices - Required Wording")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S593", "Notice of Privacy Practices - Given to All New Patients")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S597", "Notice of Privacy Practices - Acknowledgement Received from All New Patients")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S600", "Notice of Privacy Practices - Available Upon Request")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S603", "Notice of Privacy Practices - Posted in Patient Area")));
                    // Health Care Provider always has seven children, x.1.1 to x.1.7, with
                    // bookmarks PrivacyRule1s0 to PrivacyRule1s6.
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S607", "Notice of Privacy Practices - Prominently Displayed on Website")));

                    // Group Health Plan
                    subsectionCounter = 0;
                    // Leaves businessSectionCounter at 2, so this group's children are
                    // PrivacyRule2s0 onward with labels x.2.1 onward. The subsectionCounter reset
                    // above is what restarts them at .1.
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S611", "Group Healthcare Plans – Notice of Privacy Practices")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S613", "Providing and Displaying Notice of Privacy Practices")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S617", "Notice of Privacy Practices Provided to All New Members")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S620", "Notice of Privacy Practices Prominently Displayed on Website")));
                    // Group Healthcare Plans always ends with four children, x.2.1 to x.2.4.
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S623", "Notice of Privacy Practices - Workforce Training")));

                    // Right to Access
                    subsectionCounter = 0;
                    // Right to Access is always group 3, and its policy child x.3.1 is
                    // unconditional.
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S626", "Patient’s Right to Access Records")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S629", "Written Patient's Right to Access Records Policy")));

                    // Looks up topic PRW006 in the Privacy Rule survey. The first result is
                    // indexed directly, so the survey has to yield the topic with a non-null
                    // Response. An empty list or a null Response throws here and stops the whole
                    // table of contents.
                    List<Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW006");
                    // ToUpper makes the comparison case-insensitive, so "yes" and "Yes" also
                    // count. Any other answer leaves out the five follow-up items.
                    if (topics[0].Response.ToUpper().Equals("YES"))
                    {
                        // With a YES answer, these five take x.3.2 to x.3.6 because
                        // subsectionCounter continues from 1. Later group numbers are unaffected,
                        // since only subsectionCounter moves.
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S634", "Fees for Medical Records Consistent with HIPAA and Other Regulations")));
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S639", "Patient's Rights to Access Records - Deadline")));
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S642", "Patient's Rights to Access Mental Health Records")));
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S645", "Patient's Rights to Access Records - What to Provide")));
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S648", "Patient's Rights to Access Records - Deceased Individuals")));
                    }

                    // Law Enforcement, Court Orders, and Subpoenas
                    subsectionCounter = 0;
                    // Empties the list from the PRW006 lookup before the variable is pointed at
                    // the list returned for PRW007.
                    topics.Clear();
                    // Group 4. Each later group repeats the same shape: reset subsectionCounter,
                    // add the heading and its policy child, then add further children only when
                    // that group's PRW topic is answered YES.
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S651", "Law Enforcement, Court Orders, and Subpoenas")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S653", "Law Enforcement, Court Orders, and Subpoenas Policy")));

                    // PRW007 to PRW014 each gate one group in order, from Law Enforcement (group
                    // 4) to Mental and Behavioral Health (group 11). The same first-result and
                    // non-null Response precondition applies to each lookup.
                    topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW007");
                    if (topics[0].Response.ToUpper().Equals("YES"))
                    {
                        // The single child added on YES is numbered x.4.2.
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S656", "Law Enforcement, Court Orders, and Subpoenas Policy - Workforce Training")));
                    }

                    // Marketing
                    subsectionCounter = 0;
                    topics.Clear();
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S659", "Marketing")));
                    // The Marketing policy child is x.5.1 whatever the answer.
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S664", "HIPAA-related Marketing Policy")));

                    // A YES answer to PRW008 adds only the training child, x.5.2.
                    topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW008");
                    if (topics[0].Response.ToUpper().Equals("YES"))
                    {
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S669", "HIPAA-related Marketing Policy - Workforce Training")));
                    }

                    // Minimum Necessary Access
                    subsectionCounter = 0;
                    topics.Clear();
                    // Minimum Necessary Access is group 6, with bookmark PrivacyRule5 and children
                    // under PrivacyRule6s.
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S672", "Minimum Necessary Access")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S675", "Minimum Necessary Access Policy")));

                    // A YES answer to PRW009 adds two children: x.6.2 for training and x.6.3 for
                    // internal auditing.
                    topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW009");
                    if (topics[0].Response.ToUpper().Equals("YES"))
                    {
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S678", "Minimum Necessary Access - Workforce Training")));
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S684", "Minimum Necessary Access - Internal Auditing")));
                    }

                    // Confidential Communications
                    subsectionCounter = 0;
                    topics.Clear();
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S687", "Confidential Communications")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S689", "Confidential Communications - Policy")));

                    // A YES answer to PRW010 adds three children, x.7.2 to x.7.4, the most of any
                    // group apart from Right to Access.
                    topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW010");
                    if (topics[0].Response.ToUpper().Equals("YES"))
                    {
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S692", "Confidential Communications - Workforce Training")));
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S695", "Confidential Communications - Documentation")));
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S698", "Confidential Communications - Systems/Processes")));
                    }

                    // Business Associates
                    subsectionCounter = 0;
                    topics.Clear();
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S701", "Business Associates")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S705", "Policy and Procedures for Business Associates")));

                    // A YES answer to PRW011 adds x.8.2 and x.8.3 under the Business Associates
                    // group.
                    topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW011");
                    if (topics[0].Response.ToUpper().Equals("YES"))
                    {
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S708", "Workforce Training on the Management of Business Associates")));
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S711", "Business Associate Agreements with Vendors and Contractors")));
                    }

                    // Authorizations for Uses and Disclosures
                    subsectionCounter = 0;
                    topics.Clear();
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S714", "Authorizations for Uses and Disclosures")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S716", "Authorizations for Uses and Disclosures Policy")));

                    // A YES answer to PRW012 adds x.9.2 and x.9.3.
                    topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW012");
                    if (topics[0].Response.ToUpper().Equals("YES"))
                    {
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S719", "Authorizations for Uses and Disclosures - Workforce Training")));
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S722", "Authorizations for Uses and Disclosures – Documents/Forms")));
                    }

                    // Uses and Disclosures – Emergencies and Disasters
                    subsectionCounter = 0;
                    topics.Clear();
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S725", "Uses and Disclosures – Emergencies and Disasters")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S728", "Uses and Disclosures – Emergencies and Disasters Policy")));

                    // A YES answer to PRW013 adds the single training child x.10.2.
                    topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW013");
                    if (topics[0].Response.ToUpper().Equals("YES"))
                    {
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S732", "Uses and Disclosures – Emergencies and Disasters - Workforce Training")));
                    }

                    // Uses and Disclosures – Mental and Behavioral Health, including Opioid Overdose
                    subsectionCounter = 0;
                    topics.Clear();
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S736", "Uses and Disclosures – Mental and Behavioral Health, including Opioid Overdose")));
                    bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S738", "Uses and Disclosures – Mental and Behavioral Health, including Opioid Overdose Policy")));

                    // This is the last group, number 11 with bookmark PrivacyRule10. A YES answer
                    // adds PrivacyRule11s1 labelled x.11.2.
                    topics = SurveyHelper.GetTopicOrFollowupTopicWithId(privacyRulesSurvey, "PRW014");
                    if (topics[0].Response.ToUpper().Equals("YES"))
                    {
                        bmToNum.Add(new KeyValuePair<string, string>("PrivacyRule" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S741", "Uses and Disclosures – Mental and Behavioral Health, including Opioid Overdose - Workforce Training")));
                    }

                    // The list holds 31 unconditional pairs (11 headings and 20 children) plus up
                    // to 18 YES-dependent children, 49 at most.
                    Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PrivacyRule", 
                        IL8NHelper._getstring(_category, "S582", "Privacy Rule"), 
                        sectionCounter, doc, bmToNum);
                }

                // The breach survey is only checked for null and none of its answers are read, so
                // this section's entries are fixed once it is present.
                if (breachNotificationRuleSurvey != null)
                {
                    // Takes the next free number: 10 if neither optional section above was
                    // written, up to 12 if both were.
                    sectionCounter++;
                    businessSectionCounter = 0;
                    int subsectionCounter = 0;

                    bmToNum.Clear(); // Clear previous subsection entries, repopulate with Breach Notification Rule subsections.
                    // Four groups, each a heading plus a policy child and a workforce-training
                    // child, using the same counter scheme as the Privacy Rule section. For
                    // example, the first heading is BreachNotification0 labelled x.1, with
                    // children BreachNotification1s0 and BreachNotification1s1 labelled x.1.1 and
                    // x.1.2.
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S745", "Breach Complaint and Determination")));
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S749", "Breach Complaint and Determination Policy")));
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S753", "Breach Complaint and Determination - Workforce Training")));

                    // Reset so that each group's children restart at .1.
                    subsectionCounter = 0;
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S757", "Breach Risk Assessment")));
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S760", "Breach Risk Assessment Policy")));
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S764", "Breach Risk Assessment - Workforce Training")));

                    subsectionCounter = 0;
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S767", "Individual Notification")));
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S772", "Breach Individual Notification Policy")));
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S776", "Breach Individual Notification - Workforce Training")));

                    subsectionCounter = 0;
                    // Regulatory Reporting ends as group 4, with children x.4.1 and x.4.2.
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + (businessSectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S779", "Regulatory Reporting")));
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S785", "Breach Reporting Policy")));
                    bmToNum.Add(new KeyValuePair<string, string>("BreachNotification" + businessSectionCounter + "s" + (subsectionCounter++), sectionCounter.ToString() + "." + (businessSectionCounter).ToString() + "." + (subsectionCounter).ToString() + " - " + IL8NHelper._getstring(_category, "S790", "Breach Reporting - Workforce Training")));

                    // The list passed here always holds 12 pairs: four headings and two children
                    // each.
                    Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("BreachNotification",
                        IL8NHelper._getstring(_category, "S744", "Breach Notification Rule"),
                        sectionCounter, doc, bmToNum);
                }
            }
            else
            {
                // The older path receives the same four arguments. The heading, empty paragraph
                // and bookmark list built above belong only to the modern path and are not done
                // before this call.
                TableOfContentsNonmodernized(doc, 
                    policyProceduresVerification, 
                    contingencyPlanTestingSubsection, 
                    privacyRulesSurvey, 
                    breachNotificationRuleSurvey); 
            }
        }
    }
}
