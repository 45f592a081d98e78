/*
 * Writes the table-of-contents page of a PCI DSS evidence report into a Word document built with
 * the Independentsoft Office Word library. The page is a translated heading, two empty paragraphs,
 * a run of links to named bookmarks, and a closing page break. The static flag
 * OfficeWordAPIUtil.ReportModernizationEnabled picks one of two ways of writing the links. Both
 * branches cover the same 59 labels in the same order, with the same bookmark names and string
 * keys. Every visible label is fetched through IL8NHelper._getstring under categorySingle, with
 * the English default text written beside its key. The method holds no state between calls and
 * works only on the document it is given.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
namespace NetworkAssessment.Reports.PCIComplianceReports
  {
  // These StyleCop suppressions cover this class only and silence ordering, layout, naming,
  // readability and maintainability rules, such as the ones on omitted braces, public fields and
  // underscores in field names; they affect analyzer output and nothing at run time.
  [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1136:EnumeratorItemsMustBeOnSeparateLines", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1413:UseTrailingCommasInMultiLineInitializers", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1134:AttributesMustNotShareLine", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1128:PutConstructorInitializersOnOwnLine", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1500:BracesForMultiLineStatementsMustNotShareLine", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1503:BracesMustNotBeOmitted", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1513:ClosingBraceMustBeFollowedByBlankLine", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1515:SingleLineCommentMustBePrecededByBlankLine", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.LayoutRules", "SA1516:ElementsMustBeSeparatedByBlankLine", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1401:Fields should be private", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1405:DebugAssertMustProvideMessageText", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:Field names should not contain underscore", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "This stuff really doesn't matter")]
  [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1512:SingleLineCommentsMustNotBeFollowedByBlankLine", Justification = "This stuff really doesn't matter")]

    public partial class EvidenceReportSingle2
      {
      // Static, so categorySingle and the modernization flag it reads must be static or constant
      // members. The document is passed straight to the utility calls without a null check, so
      // those calls decide what happens on a null doc. It returns nothing; its result is the
      // content written into doc.
      public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc)
        {
        // The heading text comes from key S3, but the style name "Heading 1" is a fixed literal
        // that does not go through the string table, so translating the report changes the heading
        // text and leaves the style name untouched.
        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(categorySingle, "S3", "Table of Contents"), "Heading 1");
        // The argument 2 asks for two empty paragraphs, leaving space between the heading and the
        // first link; it runs before the branch, so both styles of contents get the same gap.
        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

        // The flag is read once here. When it is true, each top-level section is written by one
        // call that takes the parent link plus a list of its children. When it is false, every
        // entry, parents included, is written by its own call. The branches share only literals,
        // so adding, renaming or renumbering an entry means editing both with the same bookmark
        // name and keys.
        if (OfficeWordAPIUtil.ReportModernizationEnabled)
          {
          // Despite its name this is an ordered list of pairs, not a dictionary: Key is the target
          // bookmark name and Value the full visible label. The order of the Add calls is the
          // order in which the children are handed on, and a list, unlike a dictionary, does not
          // reject a repeated key. The one list serves both sections.
          var itemDictionary = new List<KeyValuePair<string, string>>();
          // Each label is the number prefix followed by the title, so with the default strings the
          // value is "1.1 - " + "Security Officer" = "1.1 - Security Officer". Keys come in pairs,
          // with the prefix key one above the title key (S7 with S6), and every entry in both
          // branches follows this pattern.
          itemDictionary.Add(new KeyValuePair<string, string>("Section1.1", IL8NHelper._getstring(categorySingle, "S7", "1.1 - ") + IL8NHelper._getstring(categorySingle, "S6", "Security Officer")));
          // This is the second and last child of section 1, and with the defaults its label reads
          // "1.2 - Overall Risk". Section 1 therefore passes exactly two children.
          itemDictionary.Add(new KeyValuePair<string, string>("Section1.2", IL8NHelper._getstring(categorySingle, "S9", "1.2 - ") + IL8NHelper._getstring(categorySingle, "S8", "Overall Risk")));
          // Writes section 1. It passes the parent bookmark name, the parent label "1 - Overview"
          // built from S5 and S4, the section number 1, the document, the two children gathered
          // above and null for the last parameter. The parent label is passed on its own and is
          // not one of the list entries.
          ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Section1", IL8NHelper._getstring(categorySingle, "S5", "1 - ") + IL8NHelper._getstring(categorySingle, "S4", "Overview"), 1, doc, itemDictionary, null);
          // Empties the list before section 2's children are added, so the call for section 2 gets
          // only its own entries and not the two section-1 children in front of them.
          itemDictionary.Clear();

          // Section 2's children run from here to the call that writes section 2. Every child goes
          // into one flat list whatever its depth, so nesting shows only in the numbering inside
          // each label, for example "2.1 - " versus "2.1.1 - ".
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.1", IL8NHelper._getstring(categorySingle, "S13", "2.1 - ") + IL8NHelper._getstring(categorySingle, "S12", "Install and maintain firewall to protect cardholder data")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.1.1.1", IL8NHelper._getstring(categorySingle, "S15", "2.1.1 - ") + IL8NHelper._getstring(categorySingle, "S14", "Requirements for firewall at each Internet connections and between DMZ and internal network zone")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.1.1.2", IL8NHelper._getstring(categorySingle, "S17", "2.1.2 - ") + IL8NHelper._getstring(categorySingle, "S16", "Business justification for use of all services, protocols and ports allowed")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.1.2", IL8NHelper._getstring(categorySingle, "S19", "2.1.3 - ") + IL8NHelper._getstring(categorySingle, "S18", "Build firewall and router configurations that restrict connections between untrusted networks and the cardholder data environment")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.1.2.1", IL8NHelper._getstring(categorySingle, "S21", "2.1.4 - ") + IL8NHelper._getstring(categorySingle, "S20", "Restrict inbound and outbound to that which is necessary for the cardholder data environment")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.1.2.3", IL8NHelper._getstring(categorySingle, "S23", "2.1.5 - ") + IL8NHelper._getstring(categorySingle, "S22", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet")));
          // The inner quotes around the word established are escaped in the C# literal, so the
          // default label holds real double-quote characters: 2.1.6 - Permit only "established"
          // connections into the network.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.1.2.4", IL8NHelper._getstring(categorySingle, "S25", "2.1.6 - ") + IL8NHelper._getstring(categorySingle, "S24", "Permit only \"established\" connections into the network")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.1.2.5", IL8NHelper._getstring(categorySingle, "S27", "2.1.7 - ") + IL8NHelper._getstring(categorySingle, "S26", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet")));
          // Section 2.2 starts here, and its own children 2.2.1 and 2.2.2 follow directly.
          // Sub-sections and their children sit side by side in the list in reading order.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.2", IL8NHelper._getstring(categorySingle, "S29", "2.2 - ") + IL8NHelper._getstring(categorySingle, "S28", "Prohibition of vendor-supplied default password for systems and security parameters")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.2.1", IL8NHelper._getstring(categorySingle, "S31", "2.2.1 - ") + IL8NHelper._getstring(categorySingle, "S30", "Always change vendor-supplied defaults and remove or disable unnecessary default accounts")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.2.2", IL8NHelper._getstring(categorySingle, "S33", "2.2.2 - ") + IL8NHelper._getstring(categorySingle, "S32", "Encrypt all non-console administrative access using strong cryptography")));
          // 2.3 has a single child. A sub-section's entries must stay right after it, because a
          // pair carries no link to its parent and list order is the only grouping passed on.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.3", IL8NHelper._getstring(categorySingle, "S35", "2.3 - ") + IL8NHelper._getstring(categorySingle, "S34", "Protection of stored cardholder data")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.3.1", IL8NHelper._getstring(categorySingle, "S37", "2.3.1 - ") + IL8NHelper._getstring(categorySingle, "S36", "Do not store sensitive authentication data after authorization")));
          // Labels are joined with plain string concatenation, so a translated prefix must carry
          // its own trailing " - " separator. Nothing is inserted between prefix and title: if S39
          // gave "2.4" without the dash, the label would read "2.4Encrypt transmission...".
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.4", IL8NHelper._getstring(categorySingle, "S39", "2.4 - ") + IL8NHelper._getstring(categorySingle, "S38", "Encrypt transmission of cardholder data across open, public networks")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.4.1", IL8NHelper._getstring(categorySingle, "S41", "2.4.1 - ") + IL8NHelper._getstring(categorySingle, "S40", "Never send unprotected Primary Account Numbers (PANs) by end-user messaging technologies")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.5", IL8NHelper._getstring(categorySingle, "S43", "2.5 - ") + IL8NHelper._getstring(categorySingle, "S42", "Protection against Malicious Software")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.5.1", IL8NHelper._getstring(categorySingle, "S45", "2.5.1 - ") + IL8NHelper._getstring(categorySingle, "S44", "Deploy anti-virus software on all systems affected by malicious software")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.5.1.1", IL8NHelper._getstring(categorySingle, "S47", "2.5.1.1 - ") + IL8NHelper._getstring(categorySingle, "S46", "Ensure that anti-virus programs can detect, remove and protect against all types of malicious software")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.5.1.2", IL8NHelper._getstring(categorySingle, "S49", "2.5.1.2 - ") + IL8NHelper._getstring(categorySingle, "S48", "Review systems not commonly affected by malicious software to confirm that systems do not require anti-virus software")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.5.2", IL8NHelper._getstring(categorySingle, "S51", "2.5.2 - ") + IL8NHelper._getstring(categorySingle, "S50", "Ensure that all anti-virus mechanisms are kept current, perform scans and generate logs as required")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.5.3", IL8NHelper._getstring(categorySingle, "S53", "2.5.3 - ") + IL8NHelper._getstring(categorySingle, "S52", "Ensure that anti-virus mechanisms are running and cannot be disabled unless authorized")));
          // 2.6 has four children, 2.6.1 to 2.6.4, and here each bookmark name matches its
          // displayed number.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.6", IL8NHelper._getstring(categorySingle, "S55", "2.6 - ") + IL8NHelper._getstring(categorySingle, "S54", "Develop and maintain secure systems and applications")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.6.1", IL8NHelper._getstring(categorySingle, "S57", "2.6.1 - ") + IL8NHelper._getstring(categorySingle, "S56", "Establish process to identify security vulnerabilities using reputable outside sources")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.6.2", IL8NHelper._getstring(categorySingle, "S59", "2.6.2 - ") + IL8NHelper._getstring(categorySingle, "S58", "Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.6.3", IL8NHelper._getstring(categorySingle, "S61", "2.6.3 - ") + IL8NHelper._getstring(categorySingle, "S60", "Patch Installation Procedure")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.6.4", IL8NHelper._getstring(categorySingle, "S63", "2.6.4 - ") + IL8NHelper._getstring(categorySingle, "S62", "Address common code vulnerabilities")));
          // In this branch only the joined label reaches the utility, so the prefix and the title
          // arrive as one string, unlike in the legacy branch, where they are passed as separate
          // arguments.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.7", IL8NHelper._getstring(categorySingle, "S65", "2.7 - ") + IL8NHelper._getstring(categorySingle, "S64", "Restricted access to cardholder data")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.7.1", IL8NHelper._getstring(categorySingle, "S67", "2.7.1 - ") + IL8NHelper._getstring(categorySingle, "S66", "Limit access to system components and cardholder data")));
          // Section 2.8 is the longest run, with 13 entries counting 2.8 itself: four three-part
          // children, 2.8.1 to 2.8.4, and eight four-part grandchildren, five under 2.8.1 and
          // three under 2.8.2.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8", IL8NHelper._getstring(categorySingle, "S69", "2.8 - ") + IL8NHelper._getstring(categorySingle, "S68", "Access to Cardholder Data Environment (CDE) system components")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.1", IL8NHelper._getstring(categorySingle, "S71", "2.8.1 - ") + IL8NHelper._getstring(categorySingle, "S70", "Proper User Identification Management for Non-Consumer Users and Administrators")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.1.1", IL8NHelper._getstring(categorySingle, "S73", "2.8.1.1 - ") + IL8NHelper._getstring(categorySingle, "S72", "Unique User Identification")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.1.2", IL8NHelper._getstring(categorySingle, "S75", "2.8.1.2 - ") + IL8NHelper._getstring(categorySingle, "S74", "Termination Procedures")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.1.3", IL8NHelper._getstring(categorySingle, "S77", "2.8.1.3 - ") + IL8NHelper._getstring(categorySingle, "S76", "Third-Party User ID Management, System Component Access, and Monitoring")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.1.4", IL8NHelper._getstring(categorySingle, "S79", "2.8.1.4 - ") + IL8NHelper._getstring(categorySingle, "S78", "Repeated login access attempts")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.1.5", IL8NHelper._getstring(categorySingle, "S81", "2.8.1.5 - ") + IL8NHelper._getstring(categorySingle, "S80", "User ID lockout duration")));
          // 2.8.2 opens the second group of grandchildren in section 2.8. Its three children
          // follow directly, and 2.8.3 then returns to three-part numbering.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.2", IL8NHelper._getstring(categorySingle, "S83", "2.8.2 - ") + IL8NHelper._getstring(categorySingle, "S82", "Ensuring proper user-authentication management")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.2.1", IL8NHelper._getstring(categorySingle, "S85", "2.8.2.1 - ") + IL8NHelper._getstring(categorySingle, "S84", "Password strength and complexity")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.2.2", IL8NHelper._getstring(categorySingle, "S87", "2.8.2.2 - ") + IL8NHelper._getstring(categorySingle, "S86", "Password expiration policy")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.2.3", IL8NHelper._getstring(categorySingle, "S89", "2.8.2.3 - ") + IL8NHelper._getstring(categorySingle, "S88", "New password/phrase requirements")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.3", IL8NHelper._getstring(categorySingle, "S91", "2.8.3 - ") + IL8NHelper._getstring(categorySingle, "S90", "Multi-Factor authentication requirement for remote network access by users")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.8.4", IL8NHelper._getstring(categorySingle, "S93", "2.8.4 - ") + IL8NHelper._getstring(categorySingle, "S92", "Group, shared, and Generic IDs prohibition policy")));
          // The key numbers climb by two per entry, from S4/S5 for the overview up to S120/S121
          // for the last one, with the title on the even key and the prefix on the odd key. Here
          // S94 holds the title and S95 holds "2.9 - ".
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.9", IL8NHelper._getstring(categorySingle, "S95", "2.9 - ") + IL8NHelper._getstring(categorySingle, "S94", "Controlling physical access to cardholder data")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.9.1", IL8NHelper._getstring(categorySingle, "S97", "2.9.1 - ") + IL8NHelper._getstring(categorySingle, "S96", "Facility entry controls and monitoring physical access to systems in the cardholder data environment")));
          // From 2.10 onward a segment has two digits. These are plain strings, so 2.10 comes
          // after 2.9 only because it is added after it; nothing sorts the list.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.10", IL8NHelper._getstring(categorySingle, "S99", "2.10 - ") + IL8NHelper._getstring(categorySingle, "S98", "Track and monitor access to network resources and cardholder data")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.10.1", IL8NHelper._getstring(categorySingle, "S101", "2.10.1 - ") + IL8NHelper._getstring(categorySingle, "S100", "Automated audit trails for all system components")));
          // Long default titles like this one are passed whole as the third argument. If the
          // lookup yields them, they appear in full in the contents, because this method does not
          // shorten them.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.10.1.1", IL8NHelper._getstring(categorySingle, "S103", "2.10.1.1 - ") + IL8NHelper._getstring(categorySingle, "S102", "Generate audit trail of all actions taken by any individual with root or administrative privileges")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.10.1.2", IL8NHelper._getstring(categorySingle, "S105", "2.10.1.2 - ") + IL8NHelper._getstring(categorySingle, "S104", "Generate audit trails of invalid logical access attempts")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.10.1.3", IL8NHelper._getstring(categorySingle, "S107", "2.10.1.3 - ") + IL8NHelper._getstring(categorySingle, "S106", "Generate audit trails of the use of and changes to identification and authentication mechanisms")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.10.2", IL8NHelper._getstring(categorySingle, "S109", "2.10.2 - ") + IL8NHelper._getstring(categorySingle, "S108", "Review logs and security events for all system components")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.10.2.1", IL8NHelper._getstring(categorySingle, "S111", "2.10.2.1 - ") + IL8NHelper._getstring(categorySingle, "S110", "Daily review of security events including logs of system components, critical system components, and servers that perform security functions")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.10.2.2", IL8NHelper._getstring(categorySingle, "S113", "2.10.2.2 - ") + IL8NHelper._getstring(categorySingle, "S112", "Review logs of all other system components periodically based on risk management strategy and annual risk assessment")));
          // 2.11 is the last sub-section of section 2, and its children continue the same list up
          // to the call below.
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.11", IL8NHelper._getstring(categorySingle, "S115", "2.11 - ") + IL8NHelper._getstring(categorySingle, "S114", "Regular testing of security systems and processes")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.11.2.1", IL8NHelper._getstring(categorySingle, "S117", "2.11.1 - ") + IL8NHelper._getstring(categorySingle, "S116", "Perform internal and external scans, and rescans as needed, after any significant change")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.11.2", IL8NHelper._getstring(categorySingle, "S119", "2.11.2 - ") + IL8NHelper._getstring(categorySingle, "S118", "Deploy a change-detection mechanism to alert personnel to unauthorized modification of critical system files, configuration files, or content files")));
          itemDictionary.Add(new KeyValuePair<string, string>("Section2.11.2.1", IL8NHelper._getstring(categorySingle, "S121", "2.11.2.1 - ") + IL8NHelper._getstring(categorySingle, "S120", "Implement a process to respond to any alerts generated by the change-detection solution")));
          // Writes section 2 with the 55 entries added since the Clear, the parent label "2 - PCI
          // DSS Evidence of Compliance" from S11 and S10, and section number 2. The list is not
          // cleared afterwards, and it goes out of scope when the method returns.
          ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Section2", IL8NHelper._getstring(categorySingle, "S11", "2 - ") + IL8NHelper._getstring(categorySingle, "S10", "PCI DSS Evidence of Compliance"), 2, doc, itemDictionary, null);
          }
        else
          {
          // Legacy path. Each call takes the bookmark name, then the title, then the number prefix
          // as a separate argument, then the document. That puts the title before the prefix, the
          // reverse of the concatenation order in the modern branch. Top-level entries like this
          // one leave out the trailing number.
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section1", IL8NHelper._getstring(categorySingle, "S4", "Overview"), IL8NHelper._getstring(categorySingle, "S5", "1 - "), doc);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section1.1", IL8NHelper._getstring(categorySingle, "S6", "Security Officer"), IL8NHelper._getstring(categorySingle, "S7", "1.1 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section1.2", IL8NHelper._getstring(categorySingle, "S8", "Overall Risk"), IL8NHelper._getstring(categorySingle, "S9", "1.2 - "), doc, 1);

          // Section 2's parent is written as its own call here, ahead of its children. The modern
          // branch instead gathers the children first and hands parent and children over in one
          // call.
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2", IL8NHelper._getstring(categorySingle, "S10", "PCI DSS Evidence of Compliance"), IL8NHelper._getstring(categorySingle, "S11", "2 - "), doc);
          // Within section 2 each sub-section call passes 1 and is followed by its children at 2
          // and 3, so the order of calls matches the reading order of the contents page.
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1", IL8NHelper._getstring(categorySingle, "S12", "Install and maintain firewall to protect cardholder data"), IL8NHelper._getstring(categorySingle, "S13", "2.1 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.1.1", IL8NHelper._getstring(categorySingle, "S14", "Requirements for firewall at each Internet connections and between DMZ and internal network zone"), IL8NHelper._getstring(categorySingle, "S15", "2.1.1 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.1.2", IL8NHelper._getstring(categorySingle, "S16", "Business justification for use of all services, protocols and ports allowed"), IL8NHelper._getstring(categorySingle, "S17", "2.1.2 - "), doc, 2);
          // Here the prefix "2.1.3 - " and the title reach AddHyperlinkToBookmark as separate
          // arguments instead of as one joined label.
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2", IL8NHelper._getstring(categorySingle, "S18", "Build firewall and router configurations that restrict connections between untrusted networks and the cardholder data environment"), IL8NHelper._getstring(categorySingle, "S19", "2.1.3 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.1", IL8NHelper._getstring(categorySingle, "S20", "Restrict inbound and outbound to that which is necessary for the cardholder data environment"), IL8NHelper._getstring(categorySingle, "S21", "2.1.4 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.3", IL8NHelper._getstring(categorySingle, "S22", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet"), IL8NHelper._getstring(categorySingle, "S23", "2.1.5 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.4", IL8NHelper._getstring(categorySingle, "S24", "Permit only \"established\" connections into the network"), IL8NHelper._getstring(categorySingle, "S25", "2.1.6 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.1.2.5", IL8NHelper._getstring(categorySingle, "S26", "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet"), IL8NHelper._getstring(categorySingle, "S27", "2.1.7 - "), doc, 2);

          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.2", IL8NHelper._getstring(categorySingle, "S28", "Prohibition of vendor-supplied default password for systems and security parameters"), IL8NHelper._getstring(categorySingle, "S29", "2.2 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.2.1", IL8NHelper._getstring(categorySingle, "S30", "Always change vendor-supplied defaults and remove or disable unnecessary default accounts"), IL8NHelper._getstring(categorySingle, "S31", "2.2.1 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.2.2", IL8NHelper._getstring(categorySingle, "S32", "Encrypt all non-console administrative access using strong cryptography"), IL8NHelper._getstring(categorySingle, "S33", "2.2.2 - "), doc, 2);

          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.3", IL8NHelper._getstring(categorySingle, "S34", "Protection of stored cardholder data"), IL8NHelper._getstring(categorySingle, "S35", "2.3 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.3.1", IL8NHelper._getstring(categorySingle, "S36", "Do not store sensitive authentication data after authorization"), IL8NHelper._getstring(categorySingle, "S37", "2.3.1 - "), doc, 2);

          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.4", IL8NHelper._getstring(categorySingle, "S38", "Encrypt transmission of cardholder data across open, public networks"), IL8NHelper._getstring(categorySingle, "S39", "2.4 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.4.1", IL8NHelper._getstring(categorySingle, "S40", "Never send unprotected Primary Account Numbers (PANs) by end-user messaging technologies"), IL8NHelper._getstring(categorySingle, "S41", "2.4.1 - "), doc, 2);

          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5", IL8NHelper._getstring(categorySingle, "S42", "Protection against Malicious Software"), IL8NHelper._getstring(categorySingle, "S43", "2.5 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.1", IL8NHelper._getstring(categorySingle, "S44", "Deploy anti-virus software on all systems affected by malicious software"), IL8NHelper._getstring(categorySingle, "S45", "2.5.1 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.1.1", IL8NHelper._getstring(categorySingle, "S46", "Ensure that anti-virus programs can detect, remove and protect against all types of malicious software"), IL8NHelper._getstring(categorySingle, "S47", "2.5.1.1 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.1.2", IL8NHelper._getstring(categorySingle, "S48", "Review systems not commonly affected by malicious software to confirm that systems do not require anti-virus software"), IL8NHelper._getstring(categorySingle, "S49", "2.5.1.2 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.2", IL8NHelper._getstring(categorySingle, "S50", "Ensure that all anti-virus mechanisms are kept current, perform scans and generate logs as required"), IL8NHelper._getstring(categorySingle, "S51", "2.5.2 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.5.3", IL8NHelper._getstring(categorySingle, "S52", "Ensure that anti-virus mechanisms are running and cannot be disabled unless authorized"), IL8NHelper._getstring(categorySingle, "S53", "2.5.3 - "), doc, 2);

          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6", IL8NHelper._getstring(categorySingle, "S54", "Develop and maintain secure systems and applications"), IL8NHelper._getstring(categorySingle, "S55", "2.6 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.1", IL8NHelper._getstring(categorySingle, "S56", "Establish process to identify security vulnerabilities using reputable outside sources"), IL8NHelper._getstring(categorySingle, "S57", "2.6.1 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.2", IL8NHelper._getstring(categorySingle, "S58", "Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches"), IL8NHelper._getstring(categorySingle, "S59", "2.6.2 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.3", IL8NHelper._getstring(categorySingle, "S60", "Patch Installation Procedure"), IL8NHelper._getstring(categorySingle, "S61", "2.6.3 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.6.4", IL8NHelper._getstring(categorySingle, "S62", "Address common code vulnerabilities"), IL8NHelper._getstring(categorySingle, "S63", "2.6.4 - "), doc, 2);

          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.7", IL8NHelper._getstring(categorySingle, "S64", "Restricted access to cardholder data"), IL8NHelper._getstring(categorySingle, "S65", "2.7 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.7.1", IL8NHelper._getstring(categorySingle, "S66", "Limit access to system components and cardholder data"), IL8NHelper._getstring(categorySingle, "S67", "2.7.1 - "), doc, 2);

          // This group makes 13 calls, one at depth 1 for 2.8, four at depth 2 for its children
          // and eight at depth 3 for the grandchildren, matching the 13 entries of the modern
          // branch.
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8", IL8NHelper._getstring(categorySingle, "S68", "Access to Cardholder Data Environment (CDE) system components"), IL8NHelper._getstring(categorySingle, "S69", "2.8 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1", IL8NHelper._getstring(categorySingle, "S70", "Proper User Identification Management for Non-Consumer Users and Administrators"), IL8NHelper._getstring(categorySingle, "S71", "2.8.1 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.1", IL8NHelper._getstring(categorySingle, "S72", "Unique User Identification"), IL8NHelper._getstring(categorySingle, "S73", "2.8.1.1 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.2", IL8NHelper._getstring(categorySingle, "S74", "Termination Procedures"), IL8NHelper._getstring(categorySingle, "S75", "2.8.1.2 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.3", IL8NHelper._getstring(categorySingle, "S76", "Third-Party User ID Management, System Component Access, and Monitoring"), IL8NHelper._getstring(categorySingle, "S77", "2.8.1.3 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.4", IL8NHelper._getstring(categorySingle, "S78", "Repeated login access attempts"), IL8NHelper._getstring(categorySingle, "S79", "2.8.1.4 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.1.5", IL8NHelper._getstring(categorySingle, "S80", "User ID lockout duration"), IL8NHelper._getstring(categorySingle, "S81", "2.8.1.5 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2", IL8NHelper._getstring(categorySingle, "S82", "Ensuring proper user-authentication management"), IL8NHelper._getstring(categorySingle, "S83", "2.8.2 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2.1", IL8NHelper._getstring(categorySingle, "S84", "Password strength and complexity"), IL8NHelper._getstring(categorySingle, "S85", "2.8.2.1 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2.2", IL8NHelper._getstring(categorySingle, "S86", "Password expiration policy"), IL8NHelper._getstring(categorySingle, "S87", "2.8.2.2 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.2.3", IL8NHelper._getstring(categorySingle, "S88", "New password/phrase requirements"), IL8NHelper._getstring(categorySingle, "S89", "2.8.2.3 - "), doc, 3);
          // 2.8.3 and 2.8.4 drop back to depth 2 after the depth-3 run. Every call passes its
          // depth itself, so no call's depth depends on the call before it.
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.3", IL8NHelper._getstring(categorySingle, "S90", "Multi-Factor authentication requirement for remote network access by users"), IL8NHelper._getstring(categorySingle, "S91", "2.8.3 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.8.4", IL8NHelper._getstring(categorySingle, "S92", "Group, shared, and Generic IDs prohibition policy"), IL8NHelper._getstring(categorySingle, "S93", "2.8.4 - "), doc, 2);

          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.9", IL8NHelper._getstring(categorySingle, "S94", "Controlling physical access to cardholder data"), IL8NHelper._getstring(categorySingle, "S95", "2.9 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.9.1", IL8NHelper._getstring(categorySingle, "S96", "Facility entry controls and monitoring physical access to systems in the cardholder data environment"), IL8NHelper._getstring(categorySingle, "S97", "2.9.1 - "), doc, 2);

          // Depth is 1 for 2.10, 2 for 2.10.1 and 2.10.2, and 3 for the five four-part entries
          // under them. A two-digit segment still counts as one part.
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10", IL8NHelper._getstring(categorySingle, "S98", "Track and monitor access to network resources and cardholder data"), IL8NHelper._getstring(categorySingle, "S99", "2.10 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1", IL8NHelper._getstring(categorySingle, "S100", "Automated audit trails for all system components"), IL8NHelper._getstring(categorySingle, "S101", "2.10.1 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1.1", IL8NHelper._getstring(categorySingle, "S102", "Generate audit trail of all actions taken by any individual with root or administrative privileges"), IL8NHelper._getstring(categorySingle, "S103", "2.10.1.1 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1.2", IL8NHelper._getstring(categorySingle, "S104", "Generate audit trails of invalid logical access attempts"), IL8NHelper._getstring(categorySingle, "S105", "2.10.1.2 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.1.3", IL8NHelper._getstring(categorySingle, "S106", "Generate audit trails of the use of and changes to identification and authentication mechanisms"), IL8NHelper._getstring(categorySingle, "S107", "2.10.1.3 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.2", IL8NHelper._getstring(categorySingle, "S108", "Review logs and security events for all system components"), IL8NHelper._getstring(categorySingle, "S109", "2.10.2 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.2.1", IL8NHelper._getstring(categorySingle, "S110", "Daily review of security events including logs of system components, critical system components, and servers that perform security functions"), IL8NHelper._getstring(categorySingle, "S111", "2.10.2.1 - "), doc, 3);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.10.2.2", IL8NHelper._getstring(categorySingle, "S112", "Review logs of all other system components periodically based on risk management strategy and annual risk assessment"), IL8NHelper._getstring(categorySingle, "S113", "2.10.2.2 - "), doc, 3);

          // This is the final group. With it the branch makes 59 calls, one per label, matching
          // the 2 parents and 57 children written by the modern branch.
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11", IL8NHelper._getstring(categorySingle, "S114", "Regular testing of security systems and processes"), IL8NHelper._getstring(categorySingle, "S115", "2.11 - "), doc, 1);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11.2.1", IL8NHelper._getstring(categorySingle, "S116", "Perform internal and external scans, and rescans as needed, after any significant change"), IL8NHelper._getstring(categorySingle, "S117", "2.11.1 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11.2", IL8NHelper._getstring(categorySingle, "S118", "Deploy a change-detection mechanism to alert personnel to unauthorized modification of critical system files, configuration files, or content files"), IL8NHelper._getstring(categorySingle, "S119", "2.11.2 - "), doc, 2);
          OfficeWordAPIUtil.AddHyperlinkToBookmark("Section2.11.2.1", IL8NHelper._getstring(categorySingle, "S120", "Implement a process to respond to any alerts generated by the change-detection solution"), IL8NHelper._getstring(categorySingle, "S121", "2.11.2.1 - "), doc, 3);
          }
        // Runs after either branch because it sits outside the if/else, so both paths end the
        // contents page the same way and whatever is written next begins on a new page.
        OfficeWordAPIUtil.AddPageBreak(doc);
        }
      }
  }
