/*
 * Builds the table of contents page and a compensating-control footnote paragraph for the GDPR
 * evidence-of-compliance Word report. TableOfContents writes a localized heading and then one
 * hyperlink per report section. Sections are numbered 1 to 17, with dotted sub-entries under some
 * of them. It chooses between a modernized link helper, which takes each section's sub-entries as
 * a list, and a legacy helper, which is called once per entry with a prebuilt number prefix. Both
 * paths number sections the same way, and the workgroup flag on the survey helper drops one
 * networking sub-entry in each. CCWFootNote is independent and returns a right-aligned paragraph
 * for the caller to place instead of writing to a document.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NLog;
using System.Collections.Generic;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;


#nullable enable
namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Appends the table of contents to doc in call order and ends with a page break. The
        /// counter i is the only state threaded through. Each top-level entry uses i and then
        /// increments it, which numbers ApplicableLaw as 1 and SystemAcquisition as 17. Sub-entries
        /// reuse the current i before it advances, so the five entries under
        /// OrganisationOfInformation belong to section 12. The only value read from surveyHelper is
        /// isWorkGroup.
        /// </summary>
        public static void TableOfContents(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            // Running section number. It must be incremented after every top-level entry in both
            // branches, or every later number shifts and the two layouts disagree.
            int i = 1;
            // Selects the layout. The modernized helper receives the section number and a list of
            // sub-entries in one call, while the legacy path writes each entry separately with a
            // textual prefix.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Heading text comes from IL8NHelper by key S3, with the English wording as the
                // third argument. Every label below follows the same key-plus-English pattern.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                // One blank paragraph separates the heading from the first entry.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // First argument is the bookmark name the link points to, second the label, third
                // the section number. Entries without sub-sections pass null for the list.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ApplicableLaw", IL8NHelper._getstring(category, "S5", "APPLICABLE LAW"), i, doc, null, null);
                ++i;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DataProtectionOfficer", IL8NHelper._getstring(category, "S11", "DATA PROTECTION OFFICER"), i, doc, null, null);
                ++i;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RepresentativeOfController", IL8NHelper._getstring(category, "S16", "REPRESENTATIVE OF CONTROLLER OR PROCESSORS NOT ESTABLISHED IN THE UNION"), i, doc, null, null);
                ++i;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PrinciplesRelating", IL8NHelper._getstring(category, "S20", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"), i, doc, null, null);
                ++i;
                // The sub-entry list is built before its parent call because it is passed into it.
                // Each pair holds the sub-section's bookmark name and its label, with the
                // NumDots(i, 1) result prefixed to the text. That result is computed while i is
                // still 5, so it belongs to PERSONAL DATA.
                List<KeyValuePair<string, string>> pairList1 = new List<KeyValuePair<string, string>>();
                pairList1.Add(new KeyValuePair<string, string>("AutomatedScanForPersonalData", OfficeWordAPIUtil.NumDots(i, 1) + IL8NHelper._getstring(category, "S30", "AUTOMATED SCAN FOR PERSONAL DATA")));
                // PERSONAL DATA is section 5 and is passed its one-item list.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PersonalData", IL8NHelper._getstring(category, "S25", "PERSONAL DATA"), i, doc, pairList1, null);
                ++i;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ChildConsent", IL8NHelper._getstring(category, "S35", "CHILD CONSENT"), i, doc, null, null);
                ++i;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SpecialCategoriesOfPersonalData", IL8NHelper._getstring(category, "S41", "SPECIAL CATEGORIES OF PERSONAL DATA"), i, doc, null, null);
                ++i;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PrivacyPolicyReview", IL8NHelper._getstring(category, "S47", "PRIVACY POLICY REVIEW"), i, doc, null, null);
                ++i;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ProcessorOrSubprocessor", IL8NHelper._getstring(category, "S57", "PROCESSOR OR SUB-PROCESSOR"), i, doc, null, null);
                ++i;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ImplementationOfControls", IL8NHelper._getstring(category, "S61", "IMPLEMENTATION OF CONTROLS FROM ISO 27001"), i, doc, null, null);
                ++i;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("InformationSecurityPolicies", IL8NHelper._getstring(category, "S67", "INFORMATION SECURITY POLICIES"), i, doc, null, null);
                ++i;
                // Positions 1 to 5 are written out as the second NumDots argument. Inserting or
                // removing a sub-entry means renumbering the ones after it by hand.
                List<KeyValuePair<string, string>> pairList2 = new List<KeyValuePair<string, string>>();
                pairList2.Add(new KeyValuePair<string, string>("RelevantAuthorities", OfficeWordAPIUtil.NumDots(i, 1) + IL8NHelper._getstring(category, "S467", "RELEVANT AUTHORITIES")));
                pairList2.Add(new KeyValuePair<string, string>("SpecialInterestGroups", OfficeWordAPIUtil.NumDots(i, 2) + IL8NHelper._getstring(category, "S404", "SPECIAL INTEREST GROUPS")));
                pairList2.Add(new KeyValuePair<string, string>("ProjectManagement", OfficeWordAPIUtil.NumDots(i, 3) + IL8NHelper._getstring(category, "S405", "PROJECT MANAGEMENT")));
                pairList2.Add(new KeyValuePair<string, string>("MobileDeviceManagement", OfficeWordAPIUtil.NumDots(i, 4) + IL8NHelper._getstring(category, "S406", "MOBILE DEVICE MANAGEMENT")));
                pairList2.Add(new KeyValuePair<string, string>("Teleworking", OfficeWordAPIUtil.NumDots(i, 5) + IL8NHelper._getstring(category, "S408", "TELEWORKING")));
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("OrganisationOfInformation", IL8NHelper._getstring(category, "S72", "ORGANISATION OF INFORMATION SECURITY"), i, doc, pairList2, null);
                ++i;
                // Section 13 collects six account and access sub-entries at positions 1 to 6.
                List<KeyValuePair<string, string>> pairList3 = new List<KeyValuePair<string, string>>();
                pairList3.Add(new KeyValuePair<string, string>("TerminatedUsers", OfficeWordAPIUtil.NumDots(i, 1) + IL8NHelper._getstring(category, "S103", "TERMINATED USERS")));
                pairList3.Add(new KeyValuePair<string, string>("InactiveUsers", OfficeWordAPIUtil.NumDots(i, 2) + IL8NHelper._getstring(category, "S105", "INACTIVE USERS")));
                pairList3.Add(new KeyValuePair<string, string>("SecurityGroups", OfficeWordAPIUtil.NumDots(i, 3) + IL8NHelper._getstring(category, "S107", "SECURITY GROUPS")));
                pairList3.Add(new KeyValuePair<string, string>("GenericAccounts", OfficeWordAPIUtil.NumDots(i, 4) + IL8NHelper._getstring(category, "S115", "GENERIC ACCOUNTS")));
                pairList3.Add(new KeyValuePair<string, string>("PasswordManagement", OfficeWordAPIUtil.NumDots(i, 5) + IL8NHelper._getstring(category, "S119", "PASSWORD MANAGEMENT")));
                pairList3.Add(new KeyValuePair<string, string>("UtilityPrograms", OfficeWordAPIUtil.NumDots(i, 6) + IL8NHelper._getstring(category, "S398", "UTILITY PROGRAMS")));
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UserAccessManagement", IL8NHelper._getstring(category, "S99", "USER ACCESS MANAGEMENT"), i, doc, pairList3, null);
                ++i;
                List<KeyValuePair<string, string>> pairList4 = new List<KeyValuePair<string, string>>();
                pairList4.Add(new KeyValuePair<string, string>("FacilityWalkthrough", OfficeWordAPIUtil.NumDots(i, 1) + IL8NHelper._getstring(category, "S384", "PHYSICAL FACILITY WALKTHROUGH RESULTS")));
                pairList4.Add(new KeyValuePair<string, string>("ScreenLockSettings", OfficeWordAPIUtil.NumDots(i, 2) + IL8NHelper._getstring(category, "S128", "SCREEN LOCK SETTINGS")));
                // Physical and environmental security is section 14, with two sub-entries.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PhysicalAndEnvironment", IL8NHelper._getstring(category, "S127", "PHYSICAL AND ENVIRONMENTAL SECURITY"), i, doc, pairList4, null);
                ++i;
                // Operations security carries the largest list, eight sub-entries.
                List<KeyValuePair<string, string>> pairList5 = new List<KeyValuePair<string, string>>();
                pairList5.Add(new KeyValuePair<string, string>("ApplicationList", OfficeWordAPIUtil.NumDots(i, 1) + IL8NHelper._getstring(category, "S134", "APPLICATION LIST")));
                pairList5.Add(new KeyValuePair<string, string>("OutboundWebFiltering", OfficeWordAPIUtil.NumDots(i, 2) + IL8NHelper._getstring(category, "S138", "OUTBOUND WEB FILTERING")));
                pairList5.Add(new KeyValuePair<string, string>("EndpointSecurity", OfficeWordAPIUtil.NumDots(i, 3) + IL8NHelper._getstring(category, "S141", "ENDPOINT SECURITY")));
                pairList5.Add(new KeyValuePair<string, string>("CorporateBackup", OfficeWordAPIUtil.NumDots(i, 4) + IL8NHelper._getstring(category, "S158", "CORPORATE BACKUP")));
                pairList5.Add(new KeyValuePair<string, string>("EndpointBackup", OfficeWordAPIUtil.NumDots(i, 5) + IL8NHelper._getstring(category, "S165", "ENDPOINT BACKUP")));
                pairList5.Add(new KeyValuePair<string, string>("LoggingAndMonitoring", OfficeWordAPIUtil.NumDots(i, 6) + IL8NHelper._getstring(category, "S168", "LOGGING AND MONITORING")));
                pairList5.Add(new KeyValuePair<string, string>("ClockSynchronisation", OfficeWordAPIUtil.NumDots(i, 7) + IL8NHelper._getstring(category, "S171", "CLOCK SYNCHRONISATION")));
                pairList5.Add(new KeyValuePair<string, string>("TechnicalVulnerabilityManagement", OfficeWordAPIUtil.NumDots(i, 8) + IL8NHelper._getstring(category, "S174", "TECHNICAL VULNERABILITY MANAGEMENT")));
                // i is 15 here, and all eight NumDots labels above were built with that value.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("OperationsSecurity", IL8NHelper._getstring(category, "S132", "OPERATIONS SECURITY"), i, doc, pairList5, null);
                ++i;
                List<KeyValuePair<string, string>> pairList6 = new List<KeyValuePair<string, string>>();
                pairList6.Add(new KeyValuePair<string, string>("NetworkControls", OfficeWordAPIUtil.NumDots(i, 1) + IL8NHelper._getstring(category, "S177", "NETWORK CONTROLS")));
                // In a workgroup SegregationInNetworks is left out entirely, so section 16 lists
                // only NetworkControls at position 1. Otherwise it appears at position 2.
                if (!surveyHelper.isWorkGroup)
                    pairList6.Add(new KeyValuePair<string, string>("SegregationInNetworks", OfficeWordAPIUtil.NumDots(i, 2) + IL8NHelper._getstring(category, "S181", "SEGREGATION IN NETWORKS")));
                // Communication security is section 16, with one or two sub-entries depending on
                // the check above.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("CommunicationSecurity", IL8NHelper._getstring(category, "S176", "COMMUNICATION SECURITY"), i, doc, pairList6, null);
                ++i;
                List<KeyValuePair<string, string>> pairList7 = new List<KeyValuePair<string, string>>();
                pairList7.Add(new KeyValuePair<string, string>("ExternalApplicationSecurity", OfficeWordAPIUtil.NumDots(i, 1) + IL8NHelper._getstring(category, "S185", "EXTERNAL APPLICATION SECURITY")));
                // Last entry, section 17. No increment follows because i is not read again in this
                // branch.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SystemAcquisition", IL8NHelper._getstring(category, "S184", "SYSTEM ACQUISITION"), i, doc, pairList7, null);
            }
            else
            {
                // The legacy layout starts with the same heading and blank paragraph as the
                // modernized one.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Prefix is the number followed by " - ", for example "1 - " when i is 1.
                // Top-level calls omit the trailing argument that sub-entry calls set to 1.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ApplicableLaw", IL8NHelper._getstring(category, "S5", "APPLICABLE LAW"), i.ToString() + " - ", doc);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("DataProtectionOfficer", IL8NHelper._getstring(category, "S11", "DATA PROTECTION OFFICER"), i.ToString() + " - ", doc);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RepresentativeOfController", IL8NHelper._getstring(category, "S16", "REPRESENTATIVE OF CONTROLLER OR PROCESSORS NOT ESTABLISHED IN THE UNION"), i.ToString() + " - ", doc);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrinciplesRelating", IL8NHelper._getstring(category, "S20", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"), i.ToString() + " - ", doc);
                ++i;
                // The parent entry is written first and its sub-entry after it, so the sub-entry
                // follows it in the list.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PersonalData", IL8NHelper._getstring(category, "S25", "PERSONAL DATA"), i.ToString() + " - ", doc);
                // Sub-entry counters such as num1 start at 1 for each section. Together with i
                // they build prefixes such as "5.1 - ".
                int num1 = 1;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("AutomatedScanForPersonalData", IL8NHelper._getstring(category, "S30", "AUTOMATED SCAN FOR PERSONAL DATA"), i.ToString() + "." + num1.ToString() + " - ", doc, 1);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ChildConsent", IL8NHelper._getstring(category, "S35", "CHILD CONSENT"), i.ToString() + " - ", doc);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SpecialCategoriesOfPersonalData", IL8NHelper._getstring(category, "S41", "SPECIAL CATEGORIES OF PERSONAL DATA"), i.ToString() + " - ", doc);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyPolicyReview", IL8NHelper._getstring(category, "S47", "PRIVACY POLICY REVIEW"), i.ToString() + " - ", doc);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ProcessorOrSubprocessor", IL8NHelper._getstring(category, "S57", "PROCESSOR OR SUB-PROCESSOR"), i.ToString() + " - ", doc);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ImplementationOfControls", IL8NHelper._getstring(category, "S61", "IMPLEMENTATION OF CONTROLS FROM ISO 27001"), i.ToString() + " - ", doc);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("InformationSecurityPolicies", IL8NHelper._getstring(category, "S67", "INFORMATION SECURITY POLICIES"), i.ToString() + " - ", doc);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("OrganisationOfInformation", IL8NHelper._getstring(category, "S72", "ORGANISATION OF INFORMATION SECURITY"), i.ToString() + " - ", doc);
                int num2 = 1;
                // With i equal to 12, the five organisation sub-entries get prefixes "12.1 - "
                // through "12.5 - ", and num2 advances after each call.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RelevantAuthorities", IL8NHelper._getstring(category, "S467", "RELEVANT AUTHORITIES"), i.ToString() + "." + num2.ToString() + " - ", doc, 1);
                ++num2;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SpecialInterestGroups", IL8NHelper._getstring(category, "S404", "SPECIAL INTEREST GROUPS"), i.ToString() + "." + num2.ToString() + " - ", doc, 1);
                ++num2;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ProjectManagement", IL8NHelper._getstring(category, "S405", "PROJECT MANAGEMENT"), i.ToString() + "." + num2.ToString() + " - ", doc, 1);
                ++num2;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MobileDeviceManagement", IL8NHelper._getstring(category, "S406", "MOBILE DEVICE MANAGEMENT"), i.ToString() + "." + num2.ToString() + " - ", doc, 1);
                ++num2;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Teleworking", IL8NHelper._getstring(category, "S408", "TELEWORKING"), i.ToString() + "." + num2.ToString() + " - ", doc, 1);
                // Only i advances here. The next section starts its own counter instead of reusing
                // num2.
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("UserAccessManagement", IL8NHelper._getstring(category, "S99", "USER ACCESS MANAGEMENT"), i.ToString() + " - ", doc);
                int num3 = 1;
                // With i equal to 13, these six calls produce "13.1 - " through "13.6 - ".
                OfficeWordAPIUtil.AddHyperlinkToBookmark("TerminatedUsers", IL8NHelper._getstring(category, "S103", "TERMINATED USERS"), i.ToString() + "." + num3.ToString() + " - ", doc, 1);
                ++num3;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("InactiveUsers", IL8NHelper._getstring(category, "S105", "INACTIVE USERS"), i.ToString() + "." + num3.ToString() + " - ", doc, 1);
                ++num3;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityGroups", IL8NHelper._getstring(category, "S107", "SECURITY GROUPS"), i.ToString() + "." + num3.ToString() + " - ", doc, 1);
                ++num3;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("GenericAccounts", IL8NHelper._getstring(category, "S115", "GENERIC ACCOUNTS"), i.ToString() + "." + num3.ToString() + " - ", doc, 1);
                ++num3;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PasswordManagement", IL8NHelper._getstring(category, "S119", "PASSWORD MANAGEMENT"), i.ToString() + "." + num3.ToString() + " - ", doc, 1);
                ++num3;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("UtilityPrograms", IL8NHelper._getstring(category, "S398", "UTILITY PROGRAMS"), i.ToString() + "." + num3.ToString() + " - ", doc, 1);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PhysicalAndEnvironment", IL8NHelper._getstring(category, "S127", "PHYSICAL AND ENVIRONMENTAL SECURITY"), i.ToString() + " - ", doc);
                // These two prefixes append literal ".1 - " and ".2 - " to i instead of using a
                // counter, giving "14.1 - " and "14.2 - ".
                OfficeWordAPIUtil.AddHyperlinkToBookmark("FacilityWalkthrough", IL8NHelper._getstring(category, "S384", "PHYSICAL FACILITY WALKTHROUGH RESULTS"), i.ToString() + ".1 - ", doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ScreenLockSettings", IL8NHelper._getstring(category, "S128", "SCREEN LOCK SETTINGS"), i.ToString() + ".2 - ", doc, 1);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("OperationsSecurity", IL8NHelper._getstring(category, "S132", "OPERATIONS SECURITY"), i.ToString() + " - ", doc);
                int num4 = 1;
                // num4 runs from 1 to 8 across the operations sub-entries, ending with "15.8 - "
                // for TechnicalVulnerabilityManagement.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ApplicationList", IL8NHelper._getstring(category, "S134", "APPLICATION LIST"), i.ToString() + "." + num4.ToString() + " - ", doc, 1);
                ++num4;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("OutboundWebFiltering", IL8NHelper._getstring(category, "S138", "OUTBOUND WEB FILTERING"), i.ToString() + "." + num4.ToString() + " - ", doc, 1);
                ++num4;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("EndpointSecurity", IL8NHelper._getstring(category, "S141", "ENDPOINT SECURITY"), i.ToString() + "." + num4.ToString() + " - ", doc, 1);
                ++num4;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("CorporateBackup", IL8NHelper._getstring(category, "S158", "CORPORATE BACKUP"), i.ToString() + "." + num4.ToString() + " - ", doc, 1);
                ++num4;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("EndpointBackup", IL8NHelper._getstring(category, "S165", "ENDPOINT BACKUP"), i.ToString() + "." + num4.ToString() + " - ", doc, 1);
                ++num4;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("LoggingAndMonitoring", IL8NHelper._getstring(category, "S168", "LOGGING AND MONITORING"), i.ToString() + "." + num4.ToString() + " - ", doc, 1);
                ++num4;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ClockSynchronisation", IL8NHelper._getstring(category, "S171", "CLOCK SYNCHRONISATION"), i.ToString() + "." + num4.ToString() + " - ", doc, 1);
                ++num4;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("TechnicalVulnerabilityManagement", IL8NHelper._getstring(category, "S174", "TECHNICAL VULNERABILITY MANAGEMENT"), i.ToString() + "." + num4.ToString() + " - ", doc, 1);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("CommunicationSecurity", IL8NHelper._getstring(category, "S176", "COMMUNICATION SECURITY"), i.ToString() + " - ", doc);
                int num5 = 1;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkControls", IL8NHelper._getstring(category, "S177", "NETWORK CONTROLS"), i.ToString() + "." + num5.ToString() + " - ", doc, 1);
                // num5 advances before the workgroup check, so SegregationInNetworks, when
                // written, always gets "16.2 - ". In a workgroup the counter advances but nothing
                // is written with it.
                ++num5;
                if (!surveyHelper.isWorkGroup)
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SegregationInNetworks", IL8NHelper._getstring(category, "S181", "SEGREGATION IN NETWORKS"), i.ToString() + "." + num5.ToString() + " - ", doc, 1);
                ++i;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SystemAcquisition", IL8NHelper._getstring(category, "S184", "SYSTEM ACQUISITION"), i.ToString() + " - ", doc);
                int num6 = 1;
                // "17.1 - " is the final entry. num6 is never incremented because this section has
                // only one sub-entry.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalApplicationSecurity", IL8NHelper._getstring(category, "S185", "EXTERNAL APPLICATION SECURITY"), i.ToString() + "." + num6.ToString() + " - ", doc, 1);
            }
            // Runs after either branch, so the table of contents always ends its page and the
            // following content starts on a new one.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Builds, but does not insert, a right-aligned paragraph. For starCount 2 and section "3"
        /// it reads "** See the Compensating Control Worksheet section 3.", with the asterisks in
        /// superscript. The caller must add the returned paragraph to a document itself.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph CCWFootNote(
          int starCount,
          string section)
        {
            // Empty text and right alignment. The three false flags are passed straight to
            // CreateParagraph.
            Independentsoft.Office.Word.Paragraph childElement = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
            Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
            // Adds one asterisk per count. A starCount of zero or below leaves this run with no
            // text, so the footnote begins directly with the localized " See the ".
            for (int index = 0; index < starCount; ++index)
                run.AddText("*");
            // Superscript is set on the asterisk run only. The runs that follow keep normal
            // vertical alignment.
            run.VerticalAlignment = VerticalAlignment.Superscript;
            Independentsoft.Office.Word.Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S341", " See the "), false, false, false);
            // Unlike the surrounding runs, the worksheet title is created with the third flag set
            // to true.
            Independentsoft.Office.Word.Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S342", "Compensating Control Worksheet"), false, false, true);
            // The word " section " is joined to the section argument directly instead of being
            // looked up by key. A null section produces just " section ", since string
            // concatenation treats null as empty.
            Independentsoft.Office.Word.Run run4 = OfficeWordAPIUtil.CreateRun(" section " + section, false, false, false);
            Independentsoft.Office.Word.Run run5 = OfficeWordAPIUtil.CreateRun(".", false, false, false);
            // Runs are added in reading order: marker, lead-in, worksheet title, section
            // reference, closing period.
            childElement.Add(run);
            childElement.Add(run2);
            childElement.Add(run3);
            childElement.Add(run4);
            childElement.Add(run5);
            return childElement;
        }
    }
}
