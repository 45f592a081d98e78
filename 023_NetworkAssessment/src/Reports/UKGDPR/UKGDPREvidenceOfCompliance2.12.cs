/*
 * Builds the table of contents of a data-protection compliance report in a Word document, and
 * looks up survey topics by survey name, category id and topic id. TableOfContents writes a
 * heading and a blank line, then one hyperlink per report section, each with a running section
 * number. OfficeWordAPIUtil.ReportModernizationEnabled picks one of two layouts, and both finish
 * with a page break. Section numbers come only from the order of the increments, so both layouts
 * must be kept in step when a section is added, removed or moved. GetSurveyCategoryTopic walks a
 * list of survey models down to one category, then searches its topics and the follow-up topics
 * under each answered choice.
 */
using System.Collections.Generic;
using System;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {

		/// <summary>
		/// Appends the table of contents to the end of doc. isWorkGroup removes only the
		/// Segregation In Networks sub-entry under Communication Security and changes no other
		/// entry or number. Every title is fetched through IL8NHelper._getstring using category and
		/// a string id such as S5.
		/// </summary>
		public static void TableOfContents(WordDocument doc, bool isWorkGroup)
        {
            // Section number for each top-level entry. It starts at 1 and is incremented after
            // each section, so Applicable Law is 1, Personal Data is 5, Organisation Of
            // Information Security is 12, Operations Security is 15 and System Acquisition is 17.
            // Sub-entries reuse their parent's number.
            int currentPageNumber = 1;

            // The flag is read once and selects one of two layouts that use the same bookmark
            // names in the same order. The modern layout passes section numbers as ints and
            // sub-entries as lists. The legacy layout builds the "N - " and "N.M - " label strings
            // itself.
            if (global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The heading and the blank paragraph after it are identical in both branches.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The first argument is the bookmark name, then the localized title, then the
                // section number as an int rather than a label string.
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ApplicableLaw", IL8N.IL8NHelper._getstring(category, "S5", "APPLICABLE LAW"), currentPageNumber, doc);
                // The increment comes after the call, so the entry just written keeps the old
                // value. Moving or dropping any increment shifts every later section number.
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DataProtectionOfficer", IL8N.IL8NHelper._getstring(category, "S11", "DATA PROTECTION OFFICER"), currentPageNumber, doc);
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RepresentativeOfController", IL8N.IL8NHelper._getstring(category, "S16", "REPRESENTATIVE OF CONTROLLER OR PROCESSORS NOT ESTABLISHED IN THE UNION"), currentPageNumber, doc);
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PrinciplesRelating", IL8N.IL8NHelper._getstring(category, "S20", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"), currentPageNumber, doc);
                currentPageNumber++;

                // Sub-entries are gathered as (bookmark name, display text) pairs before the
                // parent call, which takes them as its optional last argument. The display text is
                // NumDots(currentPageNumber, n) followed by the title, where n is the 1-based
                // position in the section. For Personal Data this is NumDots(5, 1).
                List<KeyValuePair<string, string>> pd = new List<KeyValuePair<string, string>>();
                pd.Add(new KeyValuePair<string, string>("AutomatedScanForPersonalData", NumDots(currentPageNumber, 1) + IL8N.IL8NHelper._getstring(category, "S30", "AUTOMATED SCAN FOR PERSONAL DATA")));
                // The parent and its sub-entry are both built while currentPageNumber still holds
                // 5. The increment below then moves on to 6 for Child Consent.
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PersonalData", IL8N.IL8NHelper._getstring(category, "S25", "PERSONAL DATA"), currentPageNumber, doc, pd);
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ChildConsent", IL8N.IL8NHelper._getstring(category, "S35", "CHILD CONSENT"), currentPageNumber, doc); 
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SpecialCategoriesOfPersonalData", IL8N.IL8NHelper._getstring(category, "S41", "SPECIAL CATEGORIES OF PERSONAL DATA"), currentPageNumber, doc); 
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PrivacyPolicyReview", IL8N.IL8NHelper._getstring(category, "S47", "PRIVACY POLICY REVIEW"), currentPageNumber, doc); 
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ProcessorOrSubprocessor", IL8N.IL8NHelper._getstring(category, "S57", "PROCESSOR OR SUB-PROCESSOR"), currentPageNumber, doc); 
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ImplementationOfControls", IL8N.IL8NHelper._getstring(category, "S61", "IMPLEMENTATION OF CONTROLS FROM ISO 27001"), currentPageNumber, doc); 
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("InformationSecurityPolicies", IL8N.IL8NHelper._getstring(category, "S67", "INFORMATION SECURITY POLICIES"), currentPageNumber, doc); 
                currentPageNumber++;

                // Five sub-entries at positions 1 to 5 under section 12. They are built with the
                // current value before the increment that follows the parent call.
                List<KeyValuePair<string, string>> osec = new List<KeyValuePair<string, string>>();
                osec.Add(new KeyValuePair<string, string>("RelevantAuthorities", NumDots(currentPageNumber, 1) + IL8N.IL8NHelper._getstring(category, "S467", "RELEVANT AUTHORITIES")));
                osec.Add(new KeyValuePair<string, string>("SpecialInterestGroups", NumDots(currentPageNumber, 2) + IL8N.IL8NHelper._getstring(category, "S404", "SPECIAL INTEREST GROUPS")));
                osec.Add(new KeyValuePair<string, string>("ProjectManagement", NumDots(currentPageNumber, 3) + IL8N.IL8NHelper._getstring(category, "S405", "PROJECT MANAGEMENT")));
                osec.Add(new KeyValuePair<string, string>("MobileDeviceManagement", NumDots(currentPageNumber, 4) + IL8N.IL8NHelper._getstring(category, "S406", "MOBILE DEVICE MANAGEMENT")));
                osec.Add(new KeyValuePair<string, string>("Teleworking", NumDots(currentPageNumber, 5) + IL8N.IL8NHelper._getstring(category, "S408", "TELEWORKING")));
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("OrganisationOfInformation", IL8N.IL8NHelper._getstring(category, "S72", "ORGANISATION OF INFORMATION SECURITY"), currentPageNumber, doc, osec);
                currentPageNumber++;

                // Section 13 sub-entries at positions 1 to 6. The positions are literals, so
                // inserting an entry means renumbering the ones after it by hand.
                List<KeyValuePair<string, string>> uam = new List<KeyValuePair<string, string>>();
                uam.Add(new KeyValuePair<string, string>("TerminatedUsers", NumDots(currentPageNumber, 1) + IL8N.IL8NHelper._getstring(category, "S103", "TERMINATED USERS")));
                uam.Add(new KeyValuePair<string, string>("InactiveUsers", NumDots(currentPageNumber, 2) + IL8N.IL8NHelper._getstring(category, "S105", "INACTIVE USERS")));
                uam.Add(new KeyValuePair<string, string>("SecurityGroups", NumDots(currentPageNumber, 3) + IL8N.IL8NHelper._getstring(category, "S107", "SECURITY GROUPS"))); 
                uam.Add(new KeyValuePair<string, string>("GenericAccounts", NumDots(currentPageNumber, 4) + IL8N.IL8NHelper._getstring(category, "S115", "GENERIC ACCOUNTS")));
                uam.Add(new KeyValuePair<string, string>("PasswordManagement", NumDots(currentPageNumber, 5) + IL8N.IL8NHelper._getstring(category, "S119", "PASSWORD MANAGEMENT")));
                uam.Add(new KeyValuePair<string, string>("UtilityPrograms", NumDots(currentPageNumber, 6) + IL8N.IL8NHelper._getstring(category, "S398", "UTILITY PROGRAMS")));
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UserAccessManagement", IL8N.IL8NHelper._getstring(category, "S99", "USER ACCESS MANAGEMENT"), currentPageNumber, doc, uam);
                currentPageNumber++;

                // Section 14 has two sub-entries, at positions 1 and 2.
                List<KeyValuePair<string, string>> pes = new List<KeyValuePair<string, string>>();
                pes.Add(new KeyValuePair<string, string>("FacilityWalkthrough", NumDots(currentPageNumber, 1) + IL8N.IL8NHelper._getstring(category, "S384", "PHYSICAL FACILITY WALKTHROUGH RESULTS")));
                pes.Add(new KeyValuePair<string, string>("ScreenLockSettings", NumDots(currentPageNumber, 2) + IL8N.IL8NHelper._getstring(category, "S128", "SCREEN LOCK SETTINGS")));
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PhysicalAndEnvironment", IL8N.IL8NHelper._getstring(category, "S127", "PHYSICAL AND ENVIRONMENTAL SECURITY"), currentPageNumber, doc, pes);
                currentPageNumber++;

                // Section 15 has eight sub-entries, at positions 1 to 8.
                List<KeyValuePair<string, string>> logs = new List<KeyValuePair<string, string>>();
                logs.Add(new KeyValuePair<string, string>("ApplicationList", NumDots(currentPageNumber, 1) + IL8N.IL8NHelper._getstring(category, "S134", "APPLICATION LIST")));
                logs.Add(new KeyValuePair<string, string>("OutboundWebFiltering", NumDots(currentPageNumber, 2) + IL8N.IL8NHelper._getstring(category, "S138", "OUTBOUND WEB FILTERING")));
                logs.Add(new KeyValuePair<string, string>("EndpointSecurity", NumDots(currentPageNumber, 3) + IL8N.IL8NHelper._getstring(category, "S141", "ENDPOINT SECURITY")));
                logs.Add(new KeyValuePair<string, string>("CorporateBackup", NumDots(currentPageNumber, 4) + IL8N.IL8NHelper._getstring(category, "S158", "CORPORATE BACKUP")));
                logs.Add(new KeyValuePair<string, string>("EndpointBackup", NumDots(currentPageNumber, 5) + IL8N.IL8NHelper._getstring(category, "S165", "ENDPOINT BACKUP")));
                logs.Add(new KeyValuePair<string, string>("LoggingAndMonitoring", NumDots(currentPageNumber, 6) + IL8N.IL8NHelper._getstring(category, "S168", "LOGGING AND MONITORING")));
                logs.Add(new KeyValuePair<string, string>("ClockSynchronisation", NumDots(currentPageNumber, 7) + IL8N.IL8NHelper._getstring(category, "S171", "CLOCK SYNCHRONISATION")));
                logs.Add(new KeyValuePair<string, string>("TechnicalVulnerabilityManagement", NumDots(currentPageNumber, 8) + IL8N.IL8NHelper._getstring(category, "S174", "TECHNICAL VULNERABILITY MANAGEMENT")));
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("OperationsSecurity", IL8N.IL8NHelper._getstring(category, "S132", "OPERATIONS SECURITY"), currentPageNumber, doc, logs);
                currentPageNumber++;

                // Section 16. Network Controls is always at position 1.
                List<KeyValuePair<string, string>> cosec = new List<KeyValuePair<string, string>>();
                cosec.Add(new KeyValuePair<string, string>("NetworkControls", NumDots(currentPageNumber, 1) + IL8N.IL8NHelper._getstring(category, "S177", "NETWORK CONTROLS")));
                // In a workgroup the second pair is left out, so the list holds one pair instead
                // of two. No other entry depends on its position.
                if (!isWorkGroup)
                {
                    cosec.Add(new KeyValuePair<string, string>("SegregationInNetworks", NumDots(currentPageNumber, 2) + IL8N.IL8NHelper._getstring(category, "S181", "SEGREGATION IN NETWORKS")));
                }
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("CommunicationSecurity", IL8N.IL8NHelper._getstring(category, "S176", "COMMUNICATION SECURITY"), currentPageNumber, doc, cosec);
                currentPageNumber++;

                // Section 17 is the last one. No increment follows its parent call because nothing
                // is numbered after it.
                List<KeyValuePair<string, string>> spp = new List<KeyValuePair<string, string>>();
                spp.Add(new KeyValuePair<string, string>("ExternalApplicationSecurity", NumDots(currentPageNumber, 1) + IL8N.IL8NHelper._getstring(category, "S185", "EXTERNAL APPLICATION SECURITY")));
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SystemAcquisition", IL8N.IL8NHelper._getstring(category, "S184", "SYSTEM ACQUISITION"), currentPageNumber, doc, spp);
            }
            else
            {
                // Legacy layout. The third argument is a finished label built by string
                // concatenation: 1 + " - " gives "1 - ". Sub-entries are separate calls written
                // right after their parent.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Top-level calls pass no trailing argument. Sub-entry calls below add a trailing
                // 1.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ApplicableLaw", IL8N.IL8NHelper._getstring(category, "S5", "APPLICABLE LAW"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("DataProtectionOfficer", IL8N.IL8NHelper._getstring(category, "S11", "DATA PROTECTION OFFICER"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("RepresentativeOfController", IL8N.IL8NHelper._getstring(category, "S16", "REPRESENTATIVE OF CONTROLLER OR PROCESSORS NOT ESTABLISHED IN THE UNION"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("PrinciplesRelating", IL8N.IL8NHelper._getstring(category, "S20", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                // Personal Data (section 5) is written first, and the increment is held back until
                // after its sub-entry so that the sub-entry is labelled 5.1.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("PersonalData", IL8N.IL8NHelper._getstring(category, "S25", "PERSONAL DATA"), currentPageNumber + " - ", doc);

                int currentPDSubPageNumber = 1;
                // 5 + "." + 1 + " - " gives the label "5.1 - ".
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("AutomatedScanForPersonalData", IL8N.IL8NHelper._getstring(category, "S30", "AUTOMATED SCAN FOR PERSONAL DATA"), currentPageNumber + "." + currentPDSubPageNumber + " - ", doc, 1);
                currentPageNumber++;

                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ChildConsent", IL8N.IL8NHelper._getstring(category, "S35", "CHILD CONSENT"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("SpecialCategoriesOfPersonalData", IL8N.IL8NHelper._getstring(category, "S41", "SPECIAL CATEGORIES OF PERSONAL DATA"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("PrivacyPolicyReview", IL8N.IL8NHelper._getstring(category, "S47", "PRIVACY POLICY REVIEW"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ProcessorOrSubprocessor", IL8N.IL8NHelper._getstring(category, "S57", "PROCESSOR OR SUB-PROCESSOR"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ImplementationOfControls", IL8N.IL8NHelper._getstring(category, "S61", "IMPLEMENTATION OF CONTROLS FROM ISO 27001"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("InformationSecurityPolicies", IL8N.IL8NHelper._getstring(category, "S67", "INFORMATION SECURITY POLICIES"), currentPageNumber + " - ", doc);
                currentPageNumber++;
                // Section 12 is written without an increment, so its five sub-entries share the
                // number 12.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("OrganisationOfInformation", IL8N.IL8NHelper._getstring(category, "S72", "ORGANISATION OF INFORMATION SECURITY"), currentPageNumber + " - ", doc);

                // Each sub-section has its own counter that starts at 1 and is advanced after each
                // entry, giving 12.1 to 12.5 here. The counter is not advanced after the last
                // entry.
                int currentOISSubPageNumber = 1;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("RelevantAuthorities", IL8N.IL8NHelper._getstring(category, "S467", "RELEVANT AUTHORITIES"), currentPageNumber + "." + currentOISSubPageNumber + " - ", doc, 1);
                currentOISSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("SpecialInterestGroups", IL8N.IL8NHelper._getstring(category, "S404", "SPECIAL INTEREST GROUPS"), currentPageNumber + "." + currentOISSubPageNumber + " - ", doc, 1);
                currentOISSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ProjectManagement", IL8N.IL8NHelper._getstring(category, "S405", "PROJECT MANAGEMENT"), currentPageNumber + "." + currentOISSubPageNumber + " - ", doc, 1);
                currentOISSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("MobileDeviceManagement", IL8N.IL8NHelper._getstring(category, "S406", "MOBILE DEVICE MANAGEMENT"), currentPageNumber + "." + currentOISSubPageNumber + " - ", doc, 1);
                currentOISSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Teleworking", IL8N.IL8NHelper._getstring(category, "S408", "TELEWORKING"), currentPageNumber + "." + currentOISSubPageNumber + " - ", doc, 1);
                // Only here does the section number move on, to 13 for User Access Management.
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("UserAccessManagement", IL8N.IL8NHelper._getstring(category, "S99", "USER ACCESS MANAGEMENT"), currentPageNumber + " - ", doc);

                // A fresh counter gives 13.1 to 13.6.
                int currentUAMSubPageNumber = 1;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("TerminatedUsers", IL8N.IL8NHelper._getstring(category, "S103", "TERMINATED USERS"), currentPageNumber + "." + currentUAMSubPageNumber + " - ", doc, 1);
                currentUAMSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("InactiveUsers", IL8N.IL8NHelper._getstring(category, "S105", "INACTIVE USERS"), currentPageNumber + "." + currentUAMSubPageNumber + " - ", doc, 1);
                currentUAMSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityGroups", IL8N.IL8NHelper._getstring(category, "S107", "SECURITY GROUPS"), currentPageNumber + "." + currentUAMSubPageNumber + " - ", doc, 1);
                currentUAMSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("GenericAccounts", IL8N.IL8NHelper._getstring(category, "S115", "GENERIC ACCOUNTS"), currentPageNumber + "." + currentUAMSubPageNumber + " - ", doc, 1);
                currentUAMSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("PasswordManagement", IL8N.IL8NHelper._getstring(category, "S119", "PASSWORD MANAGEMENT"), currentPageNumber + "." + currentUAMSubPageNumber + " - ", doc, 1);
                currentUAMSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("UtilityPrograms", IL8N.IL8NHelper._getstring(category, "S398", "UTILITY PROGRAMS"), currentPageNumber + "." + currentUAMSubPageNumber + " - ", doc, 1);
                currentPageNumber++;
                // Section 14 uses no counter of its own.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("PhysicalAndEnvironment", IL8N.IL8NHelper._getstring(category, "S127", "PHYSICAL AND ENVIRONMENTAL SECURITY"), currentPageNumber + " - ", doc);
                // Literal ".1 - " and ".2 - " suffixes produce 14.1 and 14.2, so reordering these
                // two lines means editing the suffixes too.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("FacilityWalkthrough", IL8N.IL8NHelper._getstring(category, "S384", "PHYSICAL FACILITY WALKTHROUGH RESULTS"), currentPageNumber + ".1 - ", doc, 1);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ScreenLockSettings", IL8N.IL8NHelper._getstring(category, "S128", "SCREEN LOCK SETTINGS"), currentPageNumber + ".2 - ", doc, 1);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("OperationsSecurity", IL8N.IL8NHelper._getstring(category, "S132", "OPERATIONS SECURITY"), currentPageNumber + " - ", doc);

                // A fresh counter gives 15.1 to 15.8 for the eight Operations Security
                // sub-entries.
                int currentOSSubPageNumber = 1;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ApplicationList", IL8N.IL8NHelper._getstring(category, "S134", "APPLICATION LIST"), currentPageNumber + "." + currentOSSubPageNumber + " - ", doc, 1);
                currentOSSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("OutboundWebFiltering", IL8N.IL8NHelper._getstring(category, "S138", "OUTBOUND WEB FILTERING"), currentPageNumber + "." + currentOSSubPageNumber + " - ", doc, 1);
                currentOSSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("EndpointSecurity", IL8N.IL8NHelper._getstring(category, "S141", "ENDPOINT SECURITY"), currentPageNumber + "." + currentOSSubPageNumber + " - ", doc, 1);
                currentOSSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("CorporateBackup", IL8N.IL8NHelper._getstring(category, "S158", "CORPORATE BACKUP"), currentPageNumber + "." + currentOSSubPageNumber + " - ", doc, 1);
                currentOSSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("EndpointBackup", IL8N.IL8NHelper._getstring(category, "S165", "ENDPOINT BACKUP"), currentPageNumber + "." + currentOSSubPageNumber + " - ", doc, 1);
                currentOSSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("LoggingAndMonitoring", IL8N.IL8NHelper._getstring(category, "S168", "LOGGING AND MONITORING"), currentPageNumber + "." + currentOSSubPageNumber + " - ", doc, 1);
                currentOSSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ClockSynchronisation", IL8N.IL8NHelper._getstring(category, "S171", "CLOCK SYNCHRONISATION"), currentPageNumber + "." + currentOSSubPageNumber + " - ", doc, 1);
                currentOSSubPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("TechnicalVulnerabilityManagement", IL8N.IL8NHelper._getstring(category, "S174", "TECHNICAL VULNERABILITY MANAGEMENT"), currentPageNumber + "." + currentOSSubPageNumber + " - ", doc, 1);
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("CommunicationSecurity", IL8N.IL8NHelper._getstring(category, "S176", "COMMUNICATION SECURITY"), currentPageNumber + " - ", doc);

                // The counter is advanced before the workgroup test, so Segregation In Networks is
                // labelled 16.2 when present, and nothing else shifts when it is absent.
                int currentCSSubPageNumber = 1;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkControls", IL8N.IL8NHelper._getstring(category, "S177", "NETWORK CONTROLS"), currentPageNumber + "." + currentCSSubPageNumber + " - ", doc, 1);
                currentCSSubPageNumber++;
                if (!isWorkGroup)
                {
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("SegregationInNetworks", IL8N.IL8NHelper._getstring(category, "S181", "SEGREGATION IN NETWORKS"), currentPageNumber + "." + currentCSSubPageNumber + " - ", doc, 1);
                }
                // The increment sits outside the workgroup test, so System Acquisition is 17
                // either way.
                currentPageNumber++;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("SystemAcquisition", IL8N.IL8NHelper._getstring(category, "S184", "SYSTEM ACQUISITION"), currentPageNumber + " - ", doc);

                int currentSPSubPageNumber = 1;
                // Labelled 17.1. The counter is created for this single entry and never advanced.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalApplicationSecurity", IL8N.IL8NHelper._getstring(category, "S185", "EXTERNAL APPLICATION SECURITY"), currentPageNumber + "." + currentSPSubPageNumber + " - ", doc, 1);
            }

            // Both layouts end with a page break, so whatever is appended next starts on a new
            // page.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Returns the topic whose Id equals topicId within the named survey and category, or null.
        /// Names and ids are compared with string Equals, which is ordinal and case-sensitive. A
        /// null surveys list, a null Categories or Topics collection, or a null Name or Id reached
        /// during the scan raises NullReferenceException.
        /// </summary>
        public static NetworkAssessment.Survey.Model.Topic GetSurveyCategoryTopic(string surveyName, String categoryId, String topicId, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            // The three locals are filled in turn. Each stage runs only if the one before found
            // something, so a miss at any stage leaves result null.
            NetworkAssessment.Survey.Model.Survey surveyModel = null;
            NetworkAssessment.Survey.Model.Category categoryModel = null;
            NetworkAssessment.Survey.Model.Topic result = null;

            // The first survey whose Name matches is taken. Later surveys with the same name are
            // never examined.
            foreach (NetworkAssessment.Survey.Model.Survey survey in surveys)
            {
                if (survey.Name.Equals(surveyName))
                {
                    surveyModel = survey;
                    break;
                }
            }
            // Without a matching survey, categoryModel stays null and the topic search below is
            // skipped.
            if (surveyModel != null)
            {

                // The same first-match rule applies to the category Id inside the chosen survey.
                foreach (NetworkAssessment.Survey.Model.Category category in surveyModel.Categories)
                {
                    if (category.Id.Equals(categoryId))
                    {
                        categoryModel = category;
                        break;
                    }
                }
            }

            // Without a matching category, result stays null.
            if (categoryModel != null)
            {

                // Top-level topics are scanned in list order. A topic whose Id matches ends the
                // scan at once with that topic as the result.
                foreach (NetworkAssessment.Survey.Model.Topic topic in categoryModel.Topics)
                {
                    //Check topic first.
                    if (topic.Id.Equals(topicId))
                    {
                        result = topic;
                        break;
                    }
                    else
                    {
                        // A non-matching topic is searched further only if it has a Choices list.
                        // Topics with null Choices are skipped.
                        if (topic.Choices != null)
                        {

                            // Choice labels are compared with the topic's Response using ==, which
                            // compares string values ordinally. A topic whose Response equals no
                            // Label adds nothing to the search.
                            foreach (NetworkAssessment.Survey.Model.Choice ch in topic.Choices)
                            {
                                if (topic.Response == ch.Label)  //Question is answered with the selected choice
                                {
                                    // A selected choice with null FollowUpTopics ends the search
                                    // for this topic without touching result.
                                    if (ch.FollowUpTopics != null)
                                    {
                                        // Only follow-ups under the selected choice are examined,
                                        // so questions under unselected answers are never
                                        // searched.
                                        foreach (NetworkAssessment.Survey.Model.Topic t in ch.FollowUpTopics)
                                        {
                                            // A follow-up whose own Id matches is stored, and the
                                            // inner loop ends.
                                            if (t.Id.Equals(topicId))
                                            {
                                                result = t;
                                                break;
                                            }
                                            // A follow-up that is not itself the target is passed
                                            // to checkFollowUp with topicId, and result takes the
                                            // return value. Each such call replaces whatever an
                                            // earlier call in this loop returned.
                                            result = checkFollowUp(t, topicId);
                                        }
                                    }
                                    // Leaves the choices loop after the first choice whose Label
                                    // equals Response, whether or not that choice had follow-ups.
                                    // The outer scan then continues with the next topic, and that
                                    // topic's follow-ups are handled the same way.
                                    break;
                                }
                            }

                        }
                    }

                }
            }

            // Null when no survey, category or topic matched. With an empty surveys list the loops
            // do nothing and null is returned.
            return result;
		}
	}
}
