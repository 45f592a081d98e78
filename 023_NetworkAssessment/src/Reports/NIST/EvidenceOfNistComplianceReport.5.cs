/*
 * Writes the fixed, numbered table of contents for the NIST evidence report into a Word document,
 * and supplies small helpers that read single survey topics. TableOfContents writes a localized
 * heading and then one bookmark hyperlink per entry. It walks the framework functions, their
 * categories and their subcategories in a hard-coded order, and three local counters feed NumDots
 * to build each entry's number prefix. TopicResponse, TopicPassed and TopicGetNote each look a
 * topic up by id through SurveyHelper and use only the first match. When the topic or field is
 * missing they fall back to an empty string or false.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Drawing;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using Utility;

using Ionic.Zip;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.NIST
{
    public partial class EvidenceOfNistComplianceReport
    {

        /// <summary>
        /// Appends the table of contents: a Heading 1 title, a blank paragraph, three levels of
        /// hyperlink entries and a closing page break. The numbering is held in count (function),
        /// first (category) and second (subcategory). The last argument to AddBookmarkHyperlink is
        /// the depth, 0, 1 or 2, which matches how many numbers NumDots is given. Numbers come from
        /// counters rather than literals, so moving a category block within a function renumbers it
        /// and every block after it.
        /// </summary>
        public void TableOfContents(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys, string reportName)
        {
            // The title text is looked up through IL8NHelper by key within the class's category,
            // with the English wording given in the same call. Heading 1 is a Word paragraph style
            // name.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S886", "Table of Contents"), "Heading 1");
            // One empty paragraph separates the title from the first entry.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // count is the top-level number. It is raised after each childless top-level entry, so
            // Overview is 1 and Overall Risk is 2. Identify is then written with 3 without a
            // further increment on its own line.
            int count = 1;
            
            // Top-level entries use depth 0 and pass NumDots a single number, which gives prefixes
            // such as "1 - ".
            AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S3", "Overview"), 0);
            count++;
            AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S18", "Overall Risk"), 0);
            count++;

            // Identify opens the first function block. Its categories and subcategories are
            // numbered under 3, for example 3.1 for Asset Management and 3.1.1 for its first
            // subcategory.
            AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S24", "Identify (ID)"), 0);
            // first and second start at 1 for every function block. They are set again at the
            // start of Protect, Detect, Respond and Recover.
            int first = 1;
            int second = 1;
            // The category line passes only count and first, so NumDots leaves out the third part:
            // NumDots(3, 1) gives "3.1 - ".
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S25", "Asset Management (ID.AM)"), 1);
            // Each subcategory is written with the current second, and then second is raised. The
            // six Asset Management entries therefore run from 3.1.1 to 3.1.6.
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S27", "Physical devices and system"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S32", "Software platforms and applications"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S37", "Organization communication and data flows"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S44", "External information systems"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S52", "Resource prioritization"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S55", "Cybersecurity Roles and Responsibilities for Workforce and Third-Party Stakeholders"), 2);
            second = second + 1;

            // A new category first raises first and then resets second to 1, before either is
            // used. Business Environment thus becomes 3.2 and its first child 3.2.1. The same
            // two-line step comes before every later category.
            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S62", "Business Environment (ID.BE)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S64", "Role in Supply Chain"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S71", "Role in Critical Infrastructure and Industry Sector"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S77", "Priorities for Organizational Mission, Objectives, and Activities"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S83", "Delivery of Critical Services"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S91", "Resilience Requirements"), 2);
            second = second + 1;

            // Governance follows as 3.3, then Risk Assessment as 3.4 and Risk Management Strategy
            // as 3.5. Risk Management Strategy has a single subcategory, 3.5.1.
            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S99", "Governance (ID.GV)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S101", "Organizational Cybersecurity Policy"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S109", "Cybersecurity Roles and Responsibilities for Internal Roles and External Partners"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S116", "Legal and Regulatory Requirements Regarding Cybersecurity"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S123", "Addressing Cybersecurity Risks"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S126", "Risk Assessment (ID.RA)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S128", "Asset Vulnerabilities"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S136", "Cyber Threat Intelligence"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S145", "Risk Assessment"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S158", "Risk Management Strategy (ID.RM)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S160", "Risk Management Strategy"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            // Supply Chain Risk Management is the sixth category under Identify, so it is numbered
            // 3.6 and its five children 3.6.1 to 3.6.5.
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S170", "Supply Chain Risk Management (ID.SC)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S172", "Supply Chain Risk Management"), 2);
            second = second + 1;
            // Each entry's text is fetched separately by key. The key chooses the words and the
            // counters choose the number, so changing a key changes a title but leaves its number
            // as it was.
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S17200", "Supply Chain Risk Assessment"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S17201", "Supply Chain Contracts"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S194", "Assessment of Suppliers and Third-Party Partners"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S202", "Response and recovery with Suppliers and Third-Party Partners"), 2);
            second = second + 1;

            // The next function block begins by raising count, here to 4 for Protect. Unlike the
            // first two top-level entries, the increment comes before the entry rather than after
            // it.
            count++;
            AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S210", "Protect (PR)"), 0);
            // Both lower counters are reset, so Protect's first category is 4.1 and does not
            // continue from Identify's 3.6.
            first = 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S211", "Identity Management, Authentication and Access Control (PR.AC)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S213", "Identity and Credential Management"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S234", "Physical Access"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S244", "Remote Access"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S251", "Access Permissions and Authorization"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S263", "Network Segregation and Segmentation"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S270", "Use of Identities in Interactions"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S281", "Asset Authentication"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S288", "Awareness and Training (PR.AT)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S290", "All Users"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S300", "Privileged Users"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S310", "Third-party Stakeholders"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S320", "Senior Executives"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S330", "Physical and Cybersecurity Personnel"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S340", "Data Security (PR.DS)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S342", "Data-at-rest"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S350", "Data-in-transit"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S358", "Asset Removal, Transfers, and Disposition"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S366", "Data Capacity"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S373", "Protections Against Data Leaks"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S400", "Software, Firmware, and Information Integrity"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S408", "Separation of Development/Testing from Production Environments"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S416", "Hardware Integrity"), 2);
            second = second + 1;

            // Information Protection Processes and Procedures is Protect's fourth category, 4.4.
            // It has twelve subcategories, numbered 4.4.1 to 4.4.12, so NumDots(4, 4, 12) gives
            // "4.4.12 - ".
            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S424", "Information Protection Processes and Procedures (PR.IP)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S426", "Information Technology/Industrial Control Systems "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S434", "System Development Life Cycle "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S442", "Configuration Change Control Processes "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S450", "Information Backups "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S457", "Physical Operating Environment "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S465", "Data Destruction"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S473", "Protection Process Improvement "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S481", "Protection Process Effectiveness"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S489", "Response and Recovery Plans "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S497", "Response and Recovery Plan Testing"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S505", "Human Resources Practices "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S513", "Vulnerability Management Plan"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S521", "Maintenance (PR.MA)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S523", "Maintenance and Repair of Organizational Assets "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S531", "Remote Maintenance of Organizational Assets "), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S539", "Protective Technology (PR.PT)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S541", "Audit/Log Records "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S549", "Removable Media "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S557", "Principle of Least Functionality"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S565", "Communication and Control Networks"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S91", "Resilience Requirements"), 2);
            second = second + 1;

            // Detect is numbered 5 and follows the same pattern: count is raised first, then first
            // and second are reset.
            count++;
            AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S581", "Detect (DE)"), 0);
            first = 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S582", "Anomalies and Events (DE.AE)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S213", "Identity and Credential Management"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S593", "Event Analysis"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S601", "Event Correlation"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S609", "Event Impact"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S617", "Incident Alert Thresholds"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            // Security Continuous Monitoring is 5.2, with eight subcategories from 5.2.1 to 5.2.8.
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S625", "Security Continuous Monitoring (DE.CM)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S627", "Network Monitoring"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S636", "Physical Environment"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S644", "Personnel Activity"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S652", "Malicious Code Detection"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S660", "Unauthorized Mobile Code"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S668", "External Service Provider Activity"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S676", "Unauthorized Personnel, Connections, Devices, and Software "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S684", "Vulnerability Scans "), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S691", "Detection Processes (DE.DP)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S693", "Roles and Responsibilities "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S701", "Detection Activity Requirements "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S709", "Detection Process Testing "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S718", "Communication of Event Detection Information "), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S726", "Continuous Improvement "), 2);
            second = second + 1;

            // Respond is 6. Several of its categories hold a single subcategory, such as Analysis
            // at 6.3 with only 6.3.1.
            count++;
            AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S734", "Respond (RS)"), 0);
            first = 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S735", "Response Planning (RS.RP)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S737", "Response Plan"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S751", "Communications (RS.CO)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S753", "Personnel Training"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S761", "Incident Reporting"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S769", "Information Sharing"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S777", "Coordination with Stakeholders"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S785", "Information Sharing with External Stakeholders"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S793", "Analysis (RS.AN)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S795", "Incident Analysis"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S802", "Mitigation (RS.MI)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S804", "Incident Mitigation"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S809", "Improvements (RS.IM)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S811", "Lessons Learned"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S819", "Response Strategy Updates"), 2);
            second = second + 1;

            // Recover is 7 and is the last function block. Its three categories run from 7.1 to
            // 7.3.
            count++;
            AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S827", "Recover (RC)"), 0);
            // first and second restart again, so Recover's categories begin at 7.1 and 7.1.1.
            first = 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S735", "Response Planning (RS.RP)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S830", "Recovery Plan"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S842", "Improvements (RC.IM)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S811", "Lessons Learned"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S852", "Recovery Strategy Updates"), 2);
            second = second + 1;

            first = first + 1;
            second = 1;
            // Communications is Recover's third category, 7.3, and holds the last three entries of
            // the table.
            AddBookmarkHyperlink(doc, "", NumDots(count, first) + IL8NHelper._getstring(category, "S860", "Communications (RC.CO)"), 1);
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S862", "Public Relations"), 2);
            second = second + 1;
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S870", "Reputation Repair"), 2);
            second = second + 1;
            // Recovery Activity Communication is the final entry, 7.3.3, and second is not raised
            // after it because no entry follows.
            AddBookmarkHyperlink(doc, "", NumDots(count, first, second) + IL8NHelper._getstring(category, "S878", "Recovery Activity Communication "), 2);

            // A page break closes the table, so whatever is added to doc next starts on a new
            // page.
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        /// <summary>
        /// Builds the number prefix for one table-of-contents entry from up to three levels. A
        /// value of -1, the default, leaves that level out, so callers pass one, two or three
        /// numbers for depth 0, 1 or 2. For example, NumDots(3) gives "3 - " and NumDots(4, 2, 7)
        /// gives "4.2.7 - ".
        /// </summary>
        public string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            // The top-level number is always written; for example, 4 becomes "4".
            string numDots = (count+"") ?? "";
            // Any count2 of 0 or more is appended after a dot, so 0 is printed rather than
            // skipped: NumDots(1, 0) gives "1.0 - ".
            if (count2 > -1) { numDots = numDots + "." + count2; }
            // count3 is checked on its own, not only when count2 is present. NumDots(4, -1, 2)
            // would give "4.2 - ", the same as NumDots(4, 2).
            if (count3 > -1) { numDots = numDots + "." + count3; }
            // The " - " separator sits between the number and the title text, which the caller
            // concatenates after it.
            numDots = numDots + " - ";
            return numDots;
        }

        /// <summary>
        /// Returns the response text of the first topic whose id matches topicId. It returns an
        /// empty string when no topic matches or when the matched response is null or empty, so
        /// callers never receive null. Only element 0 is read, and any further matches are ignored.
        /// </summary>
        public string TopicResponse(Survey.Model.Survey survey, string topicId)
        {
            string response = "";
            // The lookup is run again for each use below rather than kept in a local. The list it
            // returns must not be null, because Count is read on it directly.
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                if (!string.IsNullOrEmpty(SurveyHelper.GetTopicWithId(survey, topicId)[0].Response))
                {
                    response = SurveyHelper.GetTopicWithId(survey, topicId)[0].Response;
                }
            }
            return response;
        }

        /// <summary>
        /// Reports whether the first topic matching topicId has a response equal to
        /// passedTopicResponse. string.Equals(string) compares ordinally and is case-sensitive, so
        /// a response of "yes" does not pass when "Yes" is expected.
        /// </summary>
        public bool TopicPassed(Survey.Model.Survey survey, string topicId, string passedTopicResponse)
        {
            // topic stays null when the lookup returns an empty list, and that leads straight to a
            // false result.
            Survey.Model.Topic topic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }

            // The result starts as false and is set true in one place only. A missing topic, a
            // missing response and a mismatch therefore all return false.
            bool passedTopicResult = false;

            if (topic != null)
            {
                // The empty check comes first, so an empty passedTopicResponse never counts as a
                // pass. A topic with no response returns false even when "" is expected.
                if (!string.IsNullOrEmpty(topic.Response))
                {
                    if (topic.Response.Equals(passedTopicResponse)) { passedTopicResult = true; }
                }
            }

            return passedTopicResult;
        }

        /// <summary>
        /// Returns the note of the first topic matching topicId. It returns an empty string when
        /// the topic is absent or its note is null or empty, so the result is never null.
        /// </summary>
        public string TopicGetNote(Survey.Model.Survey survey, string topicId)
        {
            Survey.Model.Topic topic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }

            if (topic != null)
            {
                // A note made only of whitespace is not empty under this check, so it is returned
                // as it is.
                if (!string.IsNullOrEmpty(topic.Note))
                {
                    return topic.Note;
                }
            }

            // This line is reached both when no topic matched and when the matched topic has no
            // note. Callers cannot tell these two cases apart.
            return "";
        }
    }
}
