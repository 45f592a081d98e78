/*
 * Writes the linked table of contents for the CMMC report when report modernization is switched
 * on, and otherwise passes the same arguments to TableOfContentsEoC. The modern path writes a
 * title in the Heading 1 style, tagged with the chosen level, and then one linked entry per report
 * section: Overview, Overall Risk and seventeen control domains in a fixed order. Each domain runs
 * the same sequence of calls: up to three calls to TableOfContentsAddSubAndSubsubsection for its
 * Level 1, 2 and 3 control groups, then AddBookmarkHyperlinkReportModernization for the domain
 * title, then a clear of the shared subsections list. Three numbering counters travel by ref
 * through every helper call and are reset or advanced between domains, so the section numbers
 * depend on this exact order. All visible text comes from IL8NHelper lookups under the class-level
 * category.
 */
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.CMMC.Util
{
    public partial class CMMCEoCHelperNA
    {
        /// <summary>
        /// Adds the contents page to doc for the given maxlevel and reportName. The flag check
        /// chooses between the layout below and the older TableOfContentsEoC, and both get the same
        /// three arguments, so callers don't need to know which one is active. The modern path adds
        /// its title, its entries and a closing page break to doc in the order of the calls below.
        /// </summary>
        public static void TableOfContentsEoCReportModernization(Independentsoft.Office.Word.WordDocument doc, int maxlevel, string reportName)
        {
            // The flag is read once at entry, so the whole contents page is built with one layout
            // even if the flag changes during the call.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {

                // Starts as the plain name, so a maxlevel outside 1 to 3 (such as 0 or 4) leaves
                // the title with no level suffix, because none of the branches below matches.
                string reportNameUpdated = reportName;

                // All three level labels are looked up under keys S1227 to S1229, with English
                // defaults, although only one of them is used by the suffix chain below.
                string cmmcLevelOne = IL8NHelper._getstring(category, "S1227", "Level 1");
                string cmmcLevelTwo = IL8NHelper._getstring(category, "S1228", "Level 2");
                string cmmcLevelThree = IL8NHelper._getstring(category, "S1229", "Level 3");

                // Numbering counters for sections, subsections and sub-subsections. They are
                // passed by ref into TableOfContentsAddSubAndSubsubsection, so their values after
                // each call come from that helper; this method only resets the lower two and
                // advances the first between domains.
                int sectionNumber = 1;
                int subsectionNumber = 1;
                int subsubsectionNumber = 1;

                // Appends the matching level label in parentheses. Example: with maxlevel 2 and
                // S1228 resolving to its default, a reportName of "Report" becomes "Report (Level
                // 2)".
                if (maxlevel == 1)
                {
                    reportNameUpdated = reportName + " (" + cmmcLevelOne + ")";
                }
                else if (maxlevel == 2)
                {
                    reportNameUpdated = reportName + " (" + cmmcLevelTwo + ")";
                }
                else if (maxlevel == 3)
                {
                    reportNameUpdated = reportName + " (" + cmmcLevelThree + ")";
                }


                // Writes the title in the Word "Heading 1" style and follows it with one empty
                // paragraph, which separates the title from the first entry.
                OfficeWordAPIUtil.AddParagraphStyle(doc, reportNameUpdated, "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The Overview section has a single child, System Name. The pair's key is the
                // bookmark id that SurveyResults.GetBookmarkId derives from the localized text,
                // and its value is that same text shown as the label, so both come from key S39.
                // Unlike the Overall Risk child below, this label has no NumDots prefix.
                subsections.Add(new KeyValuePair<string, string>(
                    SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S39", "System Name")),
                    IL8NHelper._getstring(category, "S39", "System Name")));

                // Writes section 1 under the localized Overview title, with the children gathered
                // so far in the shared subsections list.
                AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S38", "Overview"), subsections);
                // The subsections list is a class-level field reused by every section, so it is
                // emptied right after each write; without the clear, the previous section's
                // children would be repeated under the next section.
                subsections.Clear();
                // Keeps the lower counters at 1 for section 2, whose only child is numbered from
                // subsectionNumber.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 2 is built directly rather than through
                // TableOfContentsAddSubAndSubsubsection; the braces below only limit the scope of
                // the block.
                sectionNumber = sectionNumber + 1;
                {
                    // The child's bookmark id and its label both begin with NumDots(2, 1, -1, -1),
                    // so the id follows the numbering and stays matched to the label; -1 is passed
                    // for the two deeper levels. Key S47 supplies the child text and S46 below
                    // supplies the section title, and both default to "Overall Risk".
                    subsections.Add(new KeyValuePair<string, string>(
                        SurveyResults.GetBookmarkId(NumDots(sectionNumber, subsectionNumber, -1, -1) + IL8NHelper._getstring(category, "S47", "Overall Risk")),
                        NumDots(sectionNumber, subsectionNumber, -1, -1) + IL8NHelper._getstring(category, "S47", "Overall Risk")));

                    // Writes section 2 with its single numbered child.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S46", "Overall Risk"), subsections);

                    // Empties the shared list so the Overall Risk child does not carry over into
                    // the first control domain.
                    subsections.Clear();
                }
                // Resets the lower counters so numbering in the first control domain starts again
                // from 1.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Advances to section 3 for Access Control. If the helper calls leave
                // sectionNumber unchanged, each later domain takes the next number by the same
                // reset-and-advance step: Asset Management 4, through to System and Information
                // Integrity 19.
                sectionNumber = sectionNumber + 1;

                //Insert Control Category Level Sections (ACCESS CONTROL, etc.)
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S49", "Access Control - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S50", "Information System Access"),
                    IL8NHelper._getstring(category, "S51", "Authorized Use of Information System"),
                    1+ RFTCOUNTTHENINDENT + IL8NHelper._getstring(category, "S338", "Security Groups"),
                    IL8NHelper._getstring(category, "S52", "External Information Systems"),
                    1+ RFTCOUNTTHENINDENT + IL8NHelper._getstring(category, "S373", "External Information Systems"),
                    2+ RFTCOUNTTHENINDENT + IL8NHelper._getstring(category, "S381", "External System Access to Organization Information Systems"),
                    3+ RFTCOUNTTHENINDENT + IL8NHelper._getstring(category, "S1233", "Limiting and Filtering Access to External Web Systems and Content")
                    ,IL8NHelper._getstring(category, "S53", "Publicly Accessible Information Systems")
                    });
                    
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S54", "Access Control - Level 2 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S55", "Privacy and Security Notices"),
                    IL8NHelper._getstring(category, "S56", "Portable Storage Devices Use on External Systems"),
                    IL8NHelper._getstring(category, "S57", "Employ Principle of Least Privilege"),
                    IL8NHelper._getstring(category, "S58", "Limit Access to Nonsecurity Functions"),
                    IL8NHelper._getstring(category, "S59", "Limit Unsuccessful Logons"),
                    IL8NHelper._getstring(category, "S60", "Session and Screen Lock"),
                    IL8NHelper._getstring(category, "S61", "Wireless Access"),
                    IL8NHelper._getstring(category, "S62", "No Control Requirement Available"),
                    IL8NHelper._getstring(category, "S63", "Monitor and Control Remote Access"),
                    IL8NHelper._getstring(category, "S64", "No Control Requirement Available"),
                    IL8NHelper._getstring(category, "S65", "Remote Access Routing"),
                    IL8NHelper._getstring(category, "S66", "CUI Access and Flow Control")});
                    
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S67", "Access Control - Level 3 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S68", "Separation of Duties"),
                    IL8NHelper._getstring(category, "S69", "Privileged Function Access and Audit Logging"),
                    IL8NHelper._getstring(category, "S1288", "User Session Termination"),
                    IL8NHelper._getstring(category, "S70", "Wireless Access Security"),
                    IL8NHelper._getstring(category, "S71", "Control Mobile Device Connections"),
                    IL8NHelper._getstring(category, "S72", "Remote Access Encryption"),
                    IL8NHelper._getstring(category, "S73", "Remote Access to Privileged Commands and Security Information"),
                    IL8NHelper._getstring(category, "S74", "CUI Encryption on Mobile Devices and Computing Platforms")});

                    // Writes the Access Control entry after its three level groups (8, 12 and 8
                    // items), so anything those calls left in the shared list goes under this
                    // title. Only this domain's Level 1 list has entries built as a number plus
                    // RFTCOUNTTHENINDENT plus the title; the numbers rise 1, 2, 3 through the
                    // External Information Systems items. As in every domain, only the Level 1
                    // call passes true, and maxlevel is passed next to each call's own level
                    // number.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S48", "Access Control (AC)"), subsections);

                    // Clears the Access Control children before the next domain starts filling the
                    // list.
                    subsections.Clear();
                }


                // Restarts subsection and sub-subsection numbering for the new domain; without
                // this, Asset Management would continue from the counts left by Access Control.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 4, Asset Management, assuming the helper left sectionNumber unchanged.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S76", "Asset Management - Level 1 Controls"), new List<string>() {
                        IL8NHelper._getstring(category, "S77", "No Level 1 Control Requirements")});
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S78", "Asset Management - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S79", "No Level 2 Control Requirements")} );
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S80", "Asset Management - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S81", "CUI Data Handing Procedures")});

                    // Asset Management has one item per level. The Level 1 and Level 2 items are
                    // texts saying there are no requirements, so both groups still appear with a
                    // single line, and only Level 3 lists a real control (key S81).
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S75", "Asset Management (AM)"), subsections);

                    // Empties the list so the Asset Management children do not appear under Audit
                    // and Accountability.
                    subsections.Clear();
                }


                // Lower counters restart at 1 for Audit and Accountability.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 5, Audit and Accountability.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S83", "Audit and Accountability - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S84", "No Level 1 Control Requirements")} );
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S85", "Audit and Accountability - Level 2 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S86", "System User Tracing"),
                    IL8NHelper._getstring(category, "S87", "Audit Logs and Retention"),
                    IL8NHelper._getstring(category, "S88", "Time Synchronization"),
                    IL8NHelper._getstring(category, "S89", "Audit Log Review")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S90", "Audit and Accountability - Level 3 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S91", "Audit Log Review and Updates"),
                    IL8NHelper._getstring(category, "S92", "Alert on Logging Process Failure"),
                    IL8NHelper._getstring(category, "S93", "Log Storage Repositories"),
                    IL8NHelper._getstring(category, "S94", "Audit Logging Tools and Information Protection"),
                    IL8NHelper._getstring(category, "S95", "Limit Access of Audit Logging Functionality to Privileged Users"),
                    IL8NHelper._getstring(category, "S96", "Audit Log Correlation and Investigation of Suspicious Activity"),
                    IL8NHelper._getstring(category, "S97", "Audit Log Analysis and Reporting")});

                    // Writes the Audit and Accountability entry (key S82) after groups of 1, 4 and
                    // 7 items; the single Level 1 item is the no-requirements text under key S84.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S82", "Audit and Accountability (AU)"), subsections);

                    // Clears the list before Awareness and Training.
                    subsections.Clear();
                }


                // Lower counters restart for Awareness and Training.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 6, Awareness and Training.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S99", "Awareness and Training - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S100", "No Level 1 Control Requirements")});
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S101", "Awareness and Training - Level 2 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S102", "Security Awareness"),
                    IL8NHelper._getstring(category, "S103", "Personnel Training in Security Duties and Responsibilities")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S104", "Awareness and Training - Level 3 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S105", "Insider Threat Detection and Reporting Training")});

                    // Writes the Awareness and Training entry (key S98) after groups of 1, 2 and 1
                    // items, where Level 1 holds only the no-requirements text under key S100.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S98", "Awareness and Training (AT)"), subsections);

                    // Clears the list before Configuration Management.
                    subsections.Clear();
                }


                // Lower counters restart for Configuration Management.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 7, Configuration Management.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S107", "Configuration Management - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S108", "No Level 1 Control Requirements")});
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S109", "Configuration Management - Level 2 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S110", "Establish and Maintain Baseline System Configurations"),
                    IL8NHelper._getstring(category, "S111", "Employ Principle of Least Functionality"),
                    IL8NHelper._getstring(category, "S112", "Control User-Installed Software"),
                    IL8NHelper._getstring(category, "S113", "Establish and Enforce Security Configurations of Information Technology Products"),
                    IL8NHelper._getstring(category, "S114", "Implement System Change Management Procedures"),
                    IL8NHelper._getstring(category, "S115", "Assess Impact of System Changes on Security Prior to Implementation")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S116", "Configuration Management - Level 3 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S117", "Define and Enforce Physical and Logical Access Restrictions"),
                    IL8NHelper._getstring(category, "S118", "Prevent Use of Nonessential Programs, Functions, Ports, Protocols, and Services"),
                    IL8NHelper._getstring(category, "S119", "Define and Apply Blacklisting or Whitelisting Policies for Software Use")});

                    // Writes the Configuration Management entry (key S106) after groups of 1, 6
                    // and 3 items; the Level 1 group is the no-requirements text under key S108.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S106", "Configuration Management (CM)"), subsections);

                    // Clears the list before Identification and Authentication.
                    subsections.Clear();
                }


                // Lower counters restart for Identification and Authentication.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 8, Identification and Authentication.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S121", "Identification and Authentication - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S122", "Identify System Users or Processes Acting on Behalf of Users"),
                    IL8NHelper._getstring(category, "S123", "Grant Access Based upon Authenticated Identities of System Users, Process, or Devices")} );
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S124", "Identification and Authentication - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S125", "Enforce Password Complexity and Character Variety"),
                    IL8NHelper._getstring(category, "S126", "Limit Password Reuse"),
                    IL8NHelper._getstring(category, "S1220", "Temporary Password Use"),
                    IL8NHelper._getstring(category, "S127", "Password Cryptography"),
                    IL8NHelper._getstring(category, "S128", "Obscure Authentication Feedback")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S129", "Identification and Authentication - Level 3 Controls"), new List<string>() {
                   IL8NHelper._getstring(category, "S130", "Enable Multifactor Authentication for System Access Accounts"),
                    IL8NHelper._getstring(category, "S131", "Replay-Resistant Authentication Mechanisms for System Access"),
                    IL8NHelper._getstring(category, "S132", "Access Identifier Reuse Limits"),
                    IL8NHelper._getstring(category, "S133", "Disable Inactive Access Identifiers")});

                    // Writes the Identification and Authentication entry (key S120) after groups
                    // of 2, 5 and 4 items. Every level in this domain lists real controls, and key
                    // S1220 sits among the Level 2 items in between S126 and S127, which fixes its
                    // place in the list.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S120", "Identification and Authentication (IA)"), subsections);

                    // Clears the list before Incident Response.
                    subsections.Clear();
                }


                // Lower counters restart for Incident Response.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 9, Incident Response.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S135", "Incident Response - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S136", "No Level 1 Control Requirements")});
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S137", "Incident Response - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S138", "Establish an Incident Response Process"),
                    IL8NHelper._getstring(category, "S139", "Event Detection and Reporting"),
                    IL8NHelper._getstring(category, "S140", "Event Analysis"),
                    IL8NHelper._getstring(category, "S141", "Incident Response Procedures"),
                    IL8NHelper._getstring(category, "S142", "Root Cause Analysis")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S143", "Incident Response - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S144", "Reporting to Internal and External Officials and Authorities"),
                    IL8NHelper._getstring(category, "S145", "Test Incident Response Capability")});

                    // Writes the Incident Response entry (key S134) after groups of 1, 5 and 2
                    // items; Level 1 holds only the no-requirements text under key S136.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S134", "Incident Response (IR)"), subsections);

                    // Clears the list before Maintenance.
                    subsections.Clear();
                }


                // Lower counters restart for Maintenance.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 10, Maintenance.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S147", "Maintenance - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S148", "No Level 1 Control Requirements")} );
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S149", "Maintenance - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S150", "Maintain Systems"),
                    IL8NHelper._getstring(category, "S151", "Control System Maintenance"),
                    IL8NHelper._getstring(category, "S152", "External Access to Systems during Maintenance"),
                    IL8NHelper._getstring(category, "S153", "Supervision of System Maintenance Personnel")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S154", "Maintenance - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S155", "Sanitize CUI from Equipment before Maintenance Off-Site"),
                    IL8NHelper._getstring(category, "S156", "Check Media for Malicious Code before Use in Systems")});

                    // Writes the Maintenance entry (key S146) after groups of 1, 4 and 2 items;
                    // the Level 1 item is the no-requirements text under key S148.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S146", "Maintenance (MA)"), subsections);

                    // Clears the list before Media Protection.
                    subsections.Clear();
                }


                // Lower counters restart for Media Protection.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 11, Media Protection.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S158", "Media Protection - Level 1 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S159", "Sanitize or Destroy Media before Disposal or Reuse")} );
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S160", "Media Protection - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S161", "Protect Media Containing CUI"),
                    IL8NHelper._getstring(category, "S162", "Limit Access to CUI on System Media to Authorized Users"),
                    IL8NHelper._getstring(category, "S163", "Control Removable Media")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S164", "Media Protection - Level 3 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S165", "Media Labeling"),
                    IL8NHelper._getstring(category, "S166", "Limit Portable Storage Use to Devices with Identifiable Owners"),
                    IL8NHelper._getstring(category, "S167", "Control Media during Transport"),
                    IL8NHelper._getstring(category, "S168", "Limit Portable Storage Use to Devices with Identifiable Owners")});

                    // Writes the Media Protection entry (key S157) after groups of 1, 3 and 4
                    // items. Here the Level 1 group holds a real control (key S159) rather than
                    // the no-requirements text.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S157", "Media Protection (MP)"), subsections);

                    // Clears the list before Personnel Security.
                    subsections.Clear();
                }


                // Lower counters restart for Personnel Security.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 12, Personnel Security.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S170", "Personnel Security - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S171", "No Level 1 Control Requirements")} );
                   
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S172", "Personnel Security - Level 2 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S173", "Screen Individuals Prior to Granting"),
                    IL8NHelper._getstring(category, "S174", "Personnel Termination and Transfers")});

                    // Personnel Security is the only domain with just two group calls, Level 1
                    // (the no-requirements text, key S171) and Level 2 (two items). No Level 3
                    // call is made, so whatever that helper does for a level 3 group does not
                    // happen for this domain.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S169", "Personnel Security (PS)"), subsections);

                    // Clears the list before Physical Protection.
                    subsections.Clear();
                }


                // Lower counters restart for Physical Protection.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 13, Physical Protection.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S176", "Physical Protection - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S177", "Limit Physical Access to Information Systems"),
                    IL8NHelper._getstring(category, "S178", "Visitor Monitoring"),
                    IL8NHelper._getstring(category, "S179", "Record Physical Access"),
                    IL8NHelper._getstring(category, "S180", "Control Physical Access Devices")});
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S181", "Physical Protection - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S182", "Protect Systems Facility and Infrastructure")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S183", "Physical Protection - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S184", "Enforce CUI Safeguards at All Organization Work Sites")});

                    // Writes the Physical Protection entry (key S175) after groups of 4, 1 and 1
                    // items; all three levels list real controls.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S175", "Physical Protection (PE)"), subsections);

                    // Clears the list before Recovery.
                    subsections.Clear();
                }


                // Lower counters restart for Recovery.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 14, Recovery.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S186", "Recovery - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S187", "No Level 1 Control Requirements")});                     
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S188", "Recovery - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S189", "Data Backups"),
                    IL8NHelper._getstring(category, "S190", "Secure CUI Data Backups in Storage")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S191", "Recovery - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S192", "Regularly Perform Data Backups")});

                    // Writes the Recovery entry (key S185) after groups of 1, 2 and 1 items; Level
                    // 1 is the no-requirements text under key S187.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S185", "Recovery (RE)"), subsections);

                    // Clears the list before Risk Management.
                    subsections.Clear();
                }


                // Lower counters restart for Risk Management.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 15, Risk Management.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S194", "Risk Management - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S195", "No Level 1 Control Requirements")} );
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S196", "Risk Management - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S197", "Perform Periodic Risk Assessments"),
                    IL8NHelper._getstring(category, "S198", "Perform Periodic Vulnerability Scans"),
                    IL8NHelper._getstring(category, "S199", "Remediate Identified Vulnerabilities")});
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S200", "Risk Management - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S201", "Identify and Priority Risks"),
                    IL8NHelper._getstring(category, "S202", "Risk Mitigation Planning"),
                    IL8NHelper._getstring(category, "S203", "Separate and Restrict Use of Non-Vendor Support Products")});

                    // Writes the Risk Management entry (key S193) after groups of 1, 3 and 3
                    // items; the Level 1 item is the no-requirements text under key S195.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S193", "Risk Management (RM)"), subsections);

                    // Clears the list before Security Assessment.
                    subsections.Clear();
                }


                // Lower counters restart for Security Assessment.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 16, Security Assessment.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S205", "Security Assessment - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S206", "No Level 1 Control Requirements")});
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S207", "Security Assessment - Level 2 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S208", "System Security Plan"),
                    IL8NHelper._getstring(category, "S209", "System Security Control Audits"),
                    IL8NHelper._getstring(category, "S210", "System Vulnerability Remediation Plans") });
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S211", "Security Assessment - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S212", "Monitor Effectiveness of Security Controls"),
                    IL8NHelper._getstring(category, "S213", "Assess Security in Internally Developed Software Programs")});

                    // Writes the Security Assessment entry (key S204, abbreviated CA in its
                    // default text) after groups of 1, 3 and 2 items; Level 1 holds the
                    // no-requirements text under key S206.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S204", "Security Assessment (CA)"), subsections);

                    // Clears the list before Situational Awareness.
                    subsections.Clear();
                }


                // Lower counters restart for Situational Awareness.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 17, Situational Awareness.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S215", "Situational Awareness - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S216", "No Level 1 Control Requirements")});

                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S217", "Situational Awareness - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S218", "No Level 2 Control Requirements") });

                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S219", "Situational Awareness - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S220", "Secure Cyber Threat Intelligence from 3rd Party Sources")});

                    // Writes the Situational Awareness entry (key S214) after three single-item
                    // groups. This is the only domain where both Level 1 and Level 2 hold the
                    // no-requirements texts (keys S216 and S218), leaving Level 3 (key S220) as
                    // its one real control.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S214", "Situational Awareness (SA)"), subsections);

                    // Clears the list before System and Communications Protection.
                    subsections.Clear();
                }


                // Lower counters restart for System and Communications Protection.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 18, System and Communications Protection.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S222", "System and Communications Protection - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S223", "Secure Systems Communications Boundaries"),
                    IL8NHelper._getstring(category, "S224", "Implement Subnetworks for Publicly Accessible System Components")});
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S225", "System and Communications Protection - Level 2 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S226", "Restrict Remote Activation and Use of Computing Devices"),
                    IL8NHelper._getstring(category, "S227", "Encrypt Device Management Sessions") });
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S228", "System and Communications Protection - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S229", "Employ FIPS-validated Cryptography when Protecting CUI"),
                    IL8NHelper._getstring(category, "S230", "Implement Security by Design"),
                    IL8NHelper._getstring(category, "S231", "Maintain Separation of User and System Management Functionality"),
                    IL8NHelper._getstring(category, "S232", "Implement Safeguards to Prevent Information Leakage During Transfer"),
                    IL8NHelper._getstring(category, "S233", "Deny Network Communications Traffic by Default"),
                    IL8NHelper._getstring(category, "S234", "Prevent Remote Device Split Tunneling"),
                    IL8NHelper._getstring(category, "S235", "Encrypt Transmission of CUI"),
                    IL8NHelper._getstring(category, "S236", "Terminate Inactive Communication Sessions"),
                    IL8NHelper._getstring(category, "S237", "Employ Cryptographic Keys"),
                    IL8NHelper._getstring(category, "S238", "Control and Monitor Use of Mobile Code"),
                    IL8NHelper._getstring(category, "S239", "Control and Monitor use of VoIP Technologies"),
                    IL8NHelper._getstring(category, "S240", "Authenticate Communication Sessions"),
                    IL8NHelper._getstring(category, "S241", "Implement CUI at Rest Safeguards"),
                    IL8NHelper._getstring(category, "S242", "Implement Domain Name System (DNS) Filtering"),
                    IL8NHelper._getstring(category, "S243", "Implement Policy to Restrict Publication of CUI on 3rd Party Systems") });

                    // Writes the Systems and Communications Protection entry (key S221) after
                    // groups of 2, 2 and 15 items. Its Level 3 list, keys S229 to S243 in order,
                    // is the longest group in the contents page, so any counter limits in the
                    // helper are reached here first.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S221", "Systems and Communications Protection (SC)"), subsections);

                    // Clears the list before the last domain.
                    subsections.Clear();
                }


                // Lower counters restart for System and Information Integrity.
                subsectionNumber = 1;
                subsubsectionNumber = 1;

                // Section 19, System and Information Integrity, the last domain written.
                sectionNumber = sectionNumber + 1;
                {
                    //Level 1 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 1, true, IL8NHelper._getstring(category, "S245", "System and Information Integrity - Level 1 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S246", "System and Information Flaw Correction"),
                    IL8NHelper._getstring(category, "S247", "Protection from Malicious Code"),
                    IL8NHelper._getstring(category, "S248", "Keep Malicious Code Protection Updated"),
                    IL8NHelper._getstring(category, "S249", "Scan Information System and File Downloads for Malicious Code")});
                    
                    //Level 2 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 2, false, IL8NHelper._getstring(category, "S250", "System and Information Integrity - Level 2 Controls"), new List<string>() { 
                    IL8NHelper._getstring(category, "S251", "Respond to Security Alerts and Advisories"),
                    IL8NHelper._getstring(category, "S252", "Monitor Communications Traffic to Detect Attacks"),
                    IL8NHelper._getstring(category, "S253", "Detect Unauthorized System Use") });
                    
                    //Level 3 controls
                    TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref sectionNumber, ref subsectionNumber, ref subsubsectionNumber, 3, false, IL8NHelper._getstring(category, "S254", "System and Information Integrity - Level 3 Controls"), new List<string>() {
                    IL8NHelper._getstring(category, "S255", "Employ Spam Protection"),
                    IL8NHelper._getstring(category, "S256", "Implement Safeguards against Email Forgery"),
                    IL8NHelper._getstring(category, "S257", "Detect and Block Malicious Email") });

                    // Writes the final domain entry (key S244) after groups of 4, 3 and 3 items;
                    // all three levels list real controls.
                    AddBookmarkHyperlinkReportModernization(doc, sectionNumber, IL8NHelper._getstring(category, "S244", "System and Information Integrity (SI)"), subsections);

                    // Leaves the shared list empty on exit, so any later section that uses it
                    // starts without children from this contents page.
                    subsections.Clear();
                }

                // Ends the contents with a page break, so whatever is added to doc next starts on
                // a new page.
                OfficeWordAPIUtil.AddPageBreak(doc);

            }
            else
            {
                // Older layout path, reached only when the modernization flag is off. It gets the
                // same doc, maxlevel and reportName, and none of the local counters or level
                // labels above are used on this path.
                TableOfContentsEoC(doc, maxlevel, reportName);
            }

        }
    }

}
