/*
 * Writes two parts of the single-site PCI evidence report into a Word document: the table of
 * contents and the default-password test tables. TableOfContents adds a heading, two blank
 * paragraphs, a fixed sequence of hyperlinks to named bookmarks at indent levels up to 3, and then
 * a page break. AddDefaultPwdTestTables reads scan records from AssessmentData, asks the database
 * whether each record has any printers rows, and sorts the records into two groups. Each non-empty
 * group is passed to AddDefaultPwdTestTable along with three ref values that the caller owns and
 * that build up over both calls. Every visible label is looked up through IL8NHelper._getstring
 * with categorySingle, a string key and a default text.
 */
using Independentsoft.Office.Word;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Xml.Serialization;
using Utility;

using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.IL8N;
using NetworkDetectiveHelper;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using ComplianceMonitor.Core;
using System.Windows.Forms;
using MindFusion.Gauges.WinForms;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle
    {
        /// <summary>
        /// Takes only the target document and appends to it, so it has to be called at the point in
        /// the build where the contents page belongs. Each entry has three parts: a bookmark name,
        /// a translated title, and a translated number label.
        /// </summary>
        public static void TableOfContents(WordDocument doc)
        {
            // The title uses the "Heading 1" paragraph style, the same style a top-level heading
            // gets.
            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(categorySingle, "S3", "Table of Contents"), "Heading 1");
            // Inserts two empty paragraphs to separate the heading from the first entry.
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // The first argument names the bookmark the entry jumps to. The link works in Word
            // only if the section-writing code creates a bookmark with exactly this name, such as
            // "Section1". Top-level entries leave out the trailing level argument, and
            // second-level entries pass 1.
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section1", IL8NHelper._getstring(categorySingle, "S4", "Overview"), IL8NHelper._getstring(categorySingle, "S5", "1 - "), doc);
            // The number label "1.1 - " is its own translated string and is not derived from the
            // bookmark name. Renumbering a section therefore means changing the label text and the
            // bookmark separately.
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section1.1", IL8NHelper._getstring(categorySingle, "S6", "Security Officer"), IL8NHelper._getstring(categorySingle, "S7", "1.1 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section1.2", IL8NHelper._getstring(categorySingle, "S8", "Overall Risk"), IL8NHelper._getstring(categorySingle, "S9", "1.2 - "), doc, 1);

            // Section 2 starts the evidence entries. Its children use level 1 for items like 2.1,
            // level 2 for items like 2.1.1, and level 3 for items like 2.5.1.1.
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2", IL8NHelper._getstring(categorySingle, "S10", "PCI DSS Evidence of Compliance"), IL8NHelper._getstring(categorySingle, "S11", "2 - "), doc);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1", IL8NHelper._getstring(categorySingle, "S12", "Install and maintain firewall to protect cardholder data"), IL8NHelper._getstring(categorySingle, "S13", "2.1 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.1.1", IL8NHelper._getstring(categorySingle, "S14", "Requirements for firewall at each Internet connections and between DMZ and internal network zone"), IL8NHelper._getstring(categorySingle, "S15", "2.1.1 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.1.2", IL8NHelper._getstring(categorySingle, "S16", "Business justification for use of all services, protocols and ports allowed"), IL8NHelper._getstring(categorySingle, "S17", "2.1.2 - "), doc, 2);
            // The printed label "2.1.3 - " targets "Section2.1.2". This shows the display numbers
            // follow one after another while the bookmark names follow a different scheme.
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2", IL8NHelper._getstring(categorySingle, "S18", "Build firewall and router configurations that restrict connections between untrusted networks and the cardholder data environment"), IL8NHelper._getstring(categorySingle, "S19", "2.1.3 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.1", IL8NHelper._getstring(categorySingle, "S20", "Restrict inbound and outbound to that which is necessary for the cardholder data environment"), IL8NHelper._getstring(categorySingle, "S21", "2.1.4 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.3", IL8NHelper._getstring(categorySingle, "S22", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet"), IL8NHelper._getstring(categorySingle, "S23", "2.1.5 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.4", IL8NHelper._getstring(categorySingle, "S24", "Permit only \"established\" connections into the network"), IL8NHelper._getstring(categorySingle, "S25", "2.1.6 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.5", IL8NHelper._getstring(categorySingle, "S26", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet"), IL8NHelper._getstring(categorySingle, "S27", "2.1.7 - "), doc, 2);

            // Each top-level group of requirements (2.2, 2.3, and so on) is one level-1 entry
            // followed by its level-2 and level-3 children. Entries appear in the order of these
            // calls.
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.2", IL8NHelper._getstring(categorySingle, "S28", "Prohibition of vendor-supplied default password for systems and security parameters"), IL8NHelper._getstring(categorySingle, "S29", "2.2 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.2.1", IL8NHelper._getstring(categorySingle, "S30", "Always change vendor-supplied defaults and remove or disable unnecessary default accounts"), IL8NHelper._getstring(categorySingle, "S31", "2.2.1 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.2.2", IL8NHelper._getstring(categorySingle, "S32", "Encrypt all non-console administrative access using strong cryptography"), IL8NHelper._getstring(categorySingle, "S33", "2.2.2 - "), doc, 2);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.3", IL8NHelper._getstring(categorySingle, "S34", "Protection of stored cardholder data"), IL8NHelper._getstring(categorySingle, "S35", "2.3 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.3.1", IL8NHelper._getstring(categorySingle, "S36", "Do not store sensitive authentication data after authorization"), IL8NHelper._getstring(categorySingle, "S37", "2.3.1 - "), doc, 2);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.4", IL8NHelper._getstring(categorySingle, "S38", "Encrypt transmission of cardholder data across open, public networks"), IL8NHelper._getstring(categorySingle, "S39", "2.4 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.4.1", IL8NHelper._getstring(categorySingle, "S40", "Never send unprotected Primary Account Numbers (PANs) by end-user messaging technologies"), IL8NHelper._getstring(categorySingle, "S41", "2.4.1 - "), doc, 2);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5", IL8NHelper._getstring(categorySingle, "S42", "Protection against Malicious Software"), IL8NHelper._getstring(categorySingle, "S43", "2.5 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.1", IL8NHelper._getstring(categorySingle, "S44", "Deploy anti-virus software on all systems affected by malicious software"), IL8NHelper._getstring(categorySingle, "S45", "2.5.1 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.1.1", IL8NHelper._getstring(categorySingle, "S46", "Ensure that anti-virus programs can detect, remove and protect against all types of malicious software"), IL8NHelper._getstring(categorySingle, "S47", "2.5.1.1 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.1.2", IL8NHelper._getstring(categorySingle, "S48", "Review systems not commonly affected by malicious software to confirm that systems do not require anti-virus software"), IL8NHelper._getstring(categorySingle, "S49", "2.5.1.2 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.2", IL8NHelper._getstring(categorySingle, "S50", "Ensure that all anti-virus mechanisms are kept current, perform scans and generate logs as required"), IL8NHelper._getstring(categorySingle, "S51", "2.5.2 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.3", IL8NHelper._getstring(categorySingle, "S52", "Ensure that anti-virus mechanisms are running and cannot be disabled unless authorized"), IL8NHelper._getstring(categorySingle, "S53", "2.5.3 - "), doc, 2);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6", IL8NHelper._getstring(categorySingle, "S54", "Develop and maintain secure systems and applications"), IL8NHelper._getstring(categorySingle, "S55", "2.6 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.1", IL8NHelper._getstring(categorySingle, "S56", "Establish process to identify security vulnerabilities using reputable outside sources"), IL8NHelper._getstring(categorySingle, "S57", "2.6.1 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.2", IL8NHelper._getstring(categorySingle, "S58", "Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches"), IL8NHelper._getstring(categorySingle, "S59", "2.6.2 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.3", IL8NHelper._getstring(categorySingle, "S60", "Patch Installation Procedure"), IL8NHelper._getstring(categorySingle, "S61", "2.6.3 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.4", IL8NHelper._getstring(categorySingle, "S62", "Address common code vulnerabilities"), IL8NHelper._getstring(categorySingle, "S63", "2.6.4 - "), doc, 2);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.7", IL8NHelper._getstring(categorySingle, "S64", "Restricted access to cardholder data"), IL8NHelper._getstring(categorySingle, "S65", "2.7 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.7.1", IL8NHelper._getstring(categorySingle, "S66", "Limit access to system components and cardholder data"), IL8NHelper._getstring(categorySingle, "S67", "2.7.1 - "), doc, 2);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8", IL8NHelper._getstring(categorySingle, "S68", "Access to Cardholder Data Environment (CDE) system components"), IL8NHelper._getstring(categorySingle, "S69", "2.8 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1", IL8NHelper._getstring(categorySingle, "S70", "Proper User Identification Management for Non-Consumer Users and Administrators"), IL8NHelper._getstring(categorySingle, "S71", "2.8.1 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.1", IL8NHelper._getstring(categorySingle, "S72", "Unique User Identification"), IL8NHelper._getstring(categorySingle, "S73", "2.8.1.1 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.2", IL8NHelper._getstring(categorySingle, "S74", "Termination Procedures"), IL8NHelper._getstring(categorySingle, "S75", "2.8.1.2 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.3", IL8NHelper._getstring(categorySingle, "S76", "Third-Party User ID Management, System Component Access, and Monitoring"), IL8NHelper._getstring(categorySingle, "S77", "2.8.1.3 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.4", IL8NHelper._getstring(categorySingle, "S78", "Repeated login access attempts"), IL8NHelper._getstring(categorySingle, "S79", "2.8.1.4 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.5", IL8NHelper._getstring(categorySingle, "S80", "User ID lockout duration"), IL8NHelper._getstring(categorySingle, "S81", "2.8.1.5 - "), doc, 3);

            // Each string key (S82, S83, …) is used exactly once in this method. Adding an entry
            // in the middle needs new keys, not a reuse of existing ones.
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2", IL8NHelper._getstring(categorySingle, "S82", "Ensuring proper user-authentication management"), IL8NHelper._getstring(categorySingle, "S83", "2.8.2 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2.1", IL8NHelper._getstring(categorySingle, "S84", "Password strength and complexity"), IL8NHelper._getstring(categorySingle, "S85", "2.8.2.1 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2.2", IL8NHelper._getstring(categorySingle, "S86", "Password expiration policy"), IL8NHelper._getstring(categorySingle, "S87", "2.8.2.2 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2.3", IL8NHelper._getstring(categorySingle, "S88", "New password/phrase requirements"), IL8NHelper._getstring(categorySingle, "S89", "2.8.2.3 - "), doc, 3);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.3", IL8NHelper._getstring(categorySingle, "S90", "Multi-Factor authentication requirement for remote network access by users"), IL8NHelper._getstring(categorySingle, "S91", "2.8.3 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.4", IL8NHelper._getstring(categorySingle, "S92", "Group, shared, and Generic IDs prohibition policy"), IL8NHelper._getstring(categorySingle, "S93", "2.8.4 - "), doc, 2);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.9", IL8NHelper._getstring(categorySingle, "S94", "Controlling physical access to cardholder data"), IL8NHelper._getstring(categorySingle, "S95", "2.9 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.9.1", IL8NHelper._getstring(categorySingle, "S96", "Facility entry controls and monitoring physical access to systems in the cardholder data environment"), IL8NHelper._getstring(categorySingle, "S97", "2.9.1 - "), doc, 2);

            // Section 2.10 goes two levels deeper, with level-2 groups 2.10.1 and 2.10.2 each
            // holding level-3 entries.
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10", IL8NHelper._getstring(categorySingle, "S98", "Track and monitor access to network resources and cardholder data"), IL8NHelper._getstring(categorySingle, "S99", "2.10 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1", IL8NHelper._getstring(categorySingle, "S100", "Automated audit trails for all system components"), IL8NHelper._getstring(categorySingle, "S101", "2.10.1 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1.1", IL8NHelper._getstring(categorySingle, "S102", "Generate audit trail of all actions taken by any individual with root or administrative privileges"), IL8NHelper._getstring(categorySingle, "S103", "2.10.1.1 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1.2", IL8NHelper._getstring(categorySingle, "S104", "Generate audit trails of invalid logical access attempts"), IL8NHelper._getstring(categorySingle, "S105", "2.10.1.2 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1.3", IL8NHelper._getstring(categorySingle, "S106", "Generate audit trails of the use of and changes to identification and authentication mechanisms"), IL8NHelper._getstring(categorySingle, "S107", "2.10.1.3 - "), doc, 3);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.2", IL8NHelper._getstring(categorySingle, "S108", "Review logs and security events for all system components"), IL8NHelper._getstring(categorySingle, "S109", "2.10.2 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.2.1", IL8NHelper._getstring(categorySingle, "S110", "Daily review of security events including logs of system components, critical system components, and servers that perform security functions"), IL8NHelper._getstring(categorySingle, "S111", "2.10.2.1 - "), doc, 3);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.2.2", IL8NHelper._getstring(categorySingle, "S112", "Review logs of all other system components periodically based on risk management strategy and annual risk assessment"), IL8NHelper._getstring(categorySingle, "S113", "2.10.2.2 - "), doc, 3);

            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11", IL8NHelper._getstring(categorySingle, "S114", "Regular testing of security systems and processes"), IL8NHelper._getstring(categorySingle, "S115", "2.11 - "), doc, 1);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11.2.1", IL8NHelper._getstring(categorySingle, "S116", "Perform internal and external scans, and rescans as needed, after any significant change"), IL8NHelper._getstring(categorySingle, "S117", "2.11.1 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11.2", IL8NHelper._getstring(categorySingle, "S118", "Deploy a change-detection mechanism to alert personnel to unauthorized modification of critical system files, configuration files, or content files"), IL8NHelper._getstring(categorySingle, "S119", "2.11.2 - "), doc, 2);
            Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11.2.1", IL8NHelper._getstring(categorySingle, "S120", "Implement a process to respond to any alerts generated by the change-detection solution"), IL8NHelper._getstring(categorySingle, "S121", "2.11.2.1 - "), doc, 3);

            // Ends the contents with a page break, so whatever the caller adds next starts on a
            // new page.
            Util.OfficeWordAPIUtil.AddPageBreak(doc);
        }
        /// <summary>
        /// Neither reads nor resets failedPwdTestCount, hasIssues or areMitigated itself. It passes
        /// them by reference to AddDefaultPwdTestTable for each non-empty group, so the caller must
        /// set their starting values and reads the combined result after both tables. If neither
        /// group has records, the three values come back unchanged.
        /// </summary>
        public static void AddDefaultPwdTestTables(WordDocument doc, AssessmentData ad, ref int failedPwdTestCount, ref bool hasIssues, ref bool areMitigated)
        {
            string bookmarkTitle = "Section2_1";
            List<SqlScanRecord> nonPrinterRecordList = new List<SqlScanRecord>();
            List<SqlScanRecord> printerRecordList = new List<SqlScanRecord>();
            // This list is the only source of records, and every record in it ends up in exactly
            // one of the two groups.
            List<SqlScanRecord> recordlistIpAndHostnameOnly = ad.GetDefaultPwdTestsIpAndHostnameOnly();

            foreach (SqlScanRecord record in recordlistIpAndHostnameOnly)
            {
                // The counter is reset to zero for each record, so a result from the previous
                // record cannot carry over into this record's check.
                int count = 0;
                // Runs one count query per record against the printers table, filtering on
                // scanRecordId equal to this record's id. The filter is built by joining the id
                // onto the text, so a list of n records means n queries.
                ad.db.GetCountFromTable("printers", "scanRecordId = " + record.id, ref count);
                // A count of zero means the scan record has no printers rows, so it goes into the
                // network-device group. Any count of one or more makes it a printer. For example,
                // a record with id 7 and two printers rows gets count 2 and goes into the printer
                // group.
                if (count == 0)
                {
                    nonPrinterRecordList.Add(record);
                }
                else
                {
                    printerRecordList.Add(record);
                }
            }

            // A table is added only for a group that has records, so an empty group adds nothing
            // to the document. The network-device table is written before the printer table.
            if (nonPrinterRecordList.Count > 0)
            {
                // The fourth argument is the group title passed to AddDefaultPwdTestTable, and it
                // is not run through IL8NHelper. The same three ref values are shared with the
                // printer call below, so results from both tables add up.
                AddDefaultPwdTestTable(doc, ad, nonPrinterRecordList, "Network Devices", ref failedPwdTestCount, ref hasIssues, ref areMitigated);
            }
            if (printerRecordList.Count > 0)
            {
                // Runs after the network-device table, so when both groups exist the printer table
                // follows it in the document and works on the values already updated by the first
                // call.
                AddDefaultPwdTestTable(doc, ad, printerRecordList, "Printers", ref failedPwdTestCount, ref hasIssues, ref areMitigated);
            }
        }
    }
}
