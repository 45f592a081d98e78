/*
 * Writes a table of contents into an Independentsoft Word document: a Heading 1 title that may
 * carry a level suffix, an Overview block, an Overall Risk block, then one block per control
 * domain. Numbering comes from three local counters, lead, sublead and subsublead. They are reset
 * and advanced here and passed by reference to TableOfContentsAddSubAndSubsubsection, so any
 * change the helper makes carries into later headings. Each domain heading is written at indent 0
 * and followed by helper calls for its Level 1, 2 and 3 groups in that order. The section ends
 * with a page break.
 */
using System.Collections.Generic;
using static NetworkAssessment.IL8N.IL8NHelper;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
namespace NetworkAssessment.Reports.CMMC.Util
{
	public partial class CMMCEoCHelperNA
	{
        /// <summary>
        /// maxlevel selects the title suffix and is passed unchanged to every helper call.
        /// reportName is used as is when maxlevel is anything other than 1, 2 or 3. Every label
        /// comes from _getstring with a key and English text under the same category member.
        /// </summary>
        public static void TableOfContentsEoC(Independentsoft.Office.Word.WordDocument doc, int maxlevel, string reportName)
        {
            // The default title is reportName with no suffix, and that is what remains for
            // maxlevel 0, 4 or any negative value.
            string reporttitle = reportName;
            // All three level labels are looked up before maxlevel is checked, so every call makes
            // three lookups even though at most one result is used.
            string sLevel1 = _getstring(category, "S1227", "Level 1");
            string sLevel2 = _getstring(category, "S1228", "Level 2");
            string sLevel3 = _getstring(category, "S1229", "Level 3");
            // Example: reportName "Assessment" with maxlevel 2 and the S1228 label "Level 2" gives
            // the title "Assessment (Level 2)". The branches are exclusive, so only one suffix is
            // ever appended.
            if (maxlevel==1)
            { reporttitle = reportName + " (" + sLevel1 + ")"; }
            else if (maxlevel==2)
            { reporttitle = reportName + " (" + sLevel2 + ")"; }
            else if (maxlevel==3)
            { reporttitle = reportName + " (" + sLevel3 + ")"; }

            // The title goes in first in the Heading 1 style, and one empty paragraph separates it
            // from the entries that follow.
            AddParagraphStyle(doc, reporttitle, "Heading 1");
            AddEmptyParagraph(doc, 1);
			// lead numbers top-level blocks and sublead numbers entries under a block. subsublead
			// is only reset here and otherwise handled inside the helper. All three start at 1.
			int lead = 1;
			int sublead = 1;
			int subsublead = 1;

			///// System Information /////
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S38", "Overview"), 0);
			// The six Overview children get no NumDots prefix, only indent 1, so they appear
			// unnumbered beneath the numbered Overview heading written just above.
			AddBookmarkHyperlink(doc, "", _getstring(category, "S39", "System Name"), 1);
			AddBookmarkHyperlink(doc, "", _getstring(category, "S40", "System Categorization"), 1);
			AddBookmarkHyperlink(doc, "", _getstring(category, "S41", "System Identifier"), 1);
			AddBookmarkHyperlink(doc, "", _getstring(category, "S42", "Organization Responsible for Information System"), 1);
			AddBookmarkHyperlink(doc, "", _getstring(category, "S43", "Information Owner"), 1);
			AddBookmarkHyperlink(doc, "", _getstring(category, "S44", "System Owner"), 1);
			AddBookmarkHyperlink(doc, "", _getstring(category, "S45", "Function and Purpose"), 1);

			// Before each top-level block, sublead and subsublead go back to 1 so child numbering
			// restarts, and lead is incremented so the block takes the next number.
			sublead = 1;
			subsublead = 1;
			lead = lead + 1;
			// lead is 2 here, so Overall Risk is numbered from NumDots(2, -1, -1, -1), with -1
			// passed for every deeper position.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S46", "Overall Risk"), 0);
			// The single Overall Risk child uses NumDots(2, 1, -1, -1). sublead is not advanced
			// afterwards because the next block resets it anyway.
			AddBookmarkHyperlink(doc, "", NumDots(lead, sublead, -1, -1) + _getstring(category, "S47", "Overall Risk"), 1);

			///// Access Control (AC) /////
			sublead = 1;
			// Both inner counters are reset even though the next helper call receives them by
			// reference; whatever it leaves in them is discarded at the next block's reset.
			subsublead = 1;
			// lead is certainly 3 here because no helper has run yet. For every later domain, lead
			// is one more than whatever value the previous helper calls left in it, so exact
			// numbers depend on the helper.
			lead = lead + 1;
			// Domain headings fill only the first NumDots position and use indent 0. The first
			// AddBookmarkHyperlink argument is an empty string for every entry in this method.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S48", "Access Control (AC)"), 0);
			// Arguments are: the document, maxlevel, the three counters by reference, the control
			// level of the group (1), a flag that is true only for the first group of each domain,
			// the group label, and the entry labels in display order. Five of the eight entries
			// here start with a digit joined by RFTCOUNTTHENINDENT, while the rest are bare
			// labels. Both forms share one list.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S49", "Access Control - Level 1 Controls"),
			new List<string>
			{
				_getstring(category, "S50", "Information System Access"),
				_getstring(category, "S51", "Authorized Use of Information System"),
				"1" + RFTCOUNTTHENINDENT + _getstring(category, "S338", "Security Groups"),
				_getstring(category, "S52", "External Information Systems"),
				"1" + RFTCOUNTTHENINDENT + _getstring(category, "S373", "External Information Systems"),
				"2" + RFTCOUNTTHENINDENT + _getstring(category, "S381", "External System Access to Organization Information Systems"),
				"3" + RFTCOUNTTHENINDENT + _getstring(category, "S1233", "Limiting and Filtering Access to External Web Systems and Content"),
				_getstring(category, "S53", "Publicly Accessible Information Systems")
			});
			// The Level 2 group passes false for the flag. List order is display order, so
			// inserting an entry shifts every later entry in this group.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S54", "Access Control - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S55", "Privacy and Security Notices"),
				_getstring(category, "S56", "Portable Storage Devices Use on External Systems"),
				_getstring(category, "S57", "Employ Principle of Least Privilege"),
				_getstring(category, "S58", "Limit Access to Nonsecurity Functions"),
				_getstring(category, "S59", "Limit Unsuccessful Logons"),
				_getstring(category, "S60", "Session and Screen Lock"),
				_getstring(category, "S61", "Wireless Access"),
				_getstring(category, "S62", "No Control Requirement Available"),
				_getstring(category, "S63", "Monitor and Control Remote Access"),
				_getstring(category, "S64", "No Control Requirement Available"),
				_getstring(category, "S65", "Remote Access Routing"),
				_getstring(category, "S66", "CUI Access and Flow Control")
			});
			// This is the last group of Access Control. The counters it returns reach the next
			// block, where sublead and subsublead are overwritten but lead is only incremented.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S67", "Access Control - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S68", "Separation of Duties"),
				_getstring(category, "S69", "Privileged Function Access and Audit Logging"),
				_getstring(category, "S1288", "User Session Termination"),
				_getstring(category, "S70", "Wireless Access Security"),
				_getstring(category, "S71", "Control Mobile Device Connections"),
				_getstring(category, "S72", "Remote Access Encryption"),
				_getstring(category, "S73", "Remote Access to Privileged Commands and Security Information"),
				_getstring(category, "S74", "CUI Encryption on Mobile Devices and Computing Platforms")
			});

			///// Asset Management (AM) /////
			sublead = 1;
			// The same reset-and-increment sequence opens every domain. Dropping the reset would
			// continue sublead numbering from the previous domain.
			subsublead = 1;
			// Asset Management takes the lead value after the Access Control helper calls, plus
			// one.
			lead = lead + 1;
			// The domain heading must be written before its helper calls so it appears above its
			// groups in the document.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S75", "Asset Management (AM)"), 0);
			// When a level has no controls, a single placeholder label is passed instead of an
			// empty list, so the group still has one entry.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S76", "Asset Management - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S77", "No Level 1 Control Requirements")
			});
			// The Level 2 group again passes only a placeholder entry.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S78", "Asset Management - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S79", "No Level 2 Control Requirements")
			});
			// Asset Management has one real Level 3 entry, under key S81.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S80", "Asset Management - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S81", "CUI Data Handing Procedures")
			});

			///// Audit and Accountability (AU) /////
			sublead = 1;
			// Inner counters restart for Audit and Accountability.
			subsublead = 1;
			// lead advances from whatever value the Asset Management calls left in it.
			lead = lead + 1;
			// This heading uses the same indent-0, single-position numbering as the other domains.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S82", "Audit and Accountability (AU)"), 0);
			// The Level 1 group carries only a placeholder label, and the flag is true because it
			// is the domain's first group.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S83", "Audit and Accountability - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S84", "No Level 1 Control Requirements")
			});
			// Four Level 2 entries, passed in the order they should appear.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S85", "Audit and Accountability - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S86", "System User Tracing"),
				_getstring(category, "S87", "Audit Logs and Retention"),
				_getstring(category, "S88", "Time Synchronization"),
				_getstring(category, "S89", "Audit Log Review")
			});
			// Seven Level 3 entries close this domain.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S90", "Audit and Accountability - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S91", "Audit Log Review and Updates"),
				_getstring(category, "S92", "Alert on Logging Process Failure"),
				_getstring(category, "S93", "Log Storage Repositories"),
				_getstring(category, "S94", "Audit Logging Tools and Information Protection"),
				_getstring(category, "S95", "Limit Access of Audit Logging Functionality to Privileged Users"),
				_getstring(category, "S96", "Audit Log Correlation and Investigation of Suspicious Activity"),
				_getstring(category, "S97", "Audit Log Analysis and Reporting")
			});

			///// Awareness and Training (AT) /////
			sublead = 1;
			// Inner counters are reset for Awareness and Training.
			subsublead = 1;
			// lead moves to the next domain number.
			lead = lead + 1;
			// The heading label comes from key S98.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S98", "Awareness and Training (AT)"), 0);
			// The trailing comma after the only entry is allowed by C# collection initializer
			// syntax and does not add an empty entry.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S99", "Awareness and Training - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S100", "No Level 1 Control Requirements"),
			});
			// Two Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S101", "Awareness and Training - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S102", "Security Awareness"),
				_getstring(category, "S103", "Personnel Training in Security Duties and Responsibilities")
			});
			// One Level 3 entry, again with a trailing comma that adds nothing.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S104", "Awareness and Training - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S105", "Insider Threat Detection and Reporting Training"),
			});

			///// Configuration Management (CM) /////
			sublead = 1;
			// Reset for Configuration Management.
			subsublead = 1;
			// The next lead number is taken here.
			lead = lead + 1;
			// The heading label comes from key S106.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S106", "Configuration Management (CM)"), 0);
			// The Level 1 group holds only a placeholder.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S107", "Configuration Management - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S108", "No Level 1 Control Requirements")
			});
			// Six Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S109", "Configuration Management - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S110", "Establish and Maintain Baseline System Configurations"),
				_getstring(category, "S111", "Employ Principle of Least Functionality"),
				_getstring(category, "S112", "Control User-Installed Software"),
				_getstring(category, "S113", "Establish and Enforce Security Configurations of Information Technology Products"),
				_getstring(category, "S114", "Implement System Change Management Procedures"),
				_getstring(category, "S115", "Assess Impact of System Changes on Security Prior to Implementation")
			});
			// Three Level 3 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S116", "Configuration Management - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S117", "Define and Enforce Physical and Logical Access Restrictions"),
				_getstring(category, "S118", "Prevent Use of Nonessential Programs, Functions, Ports, Protocols, and Services"),
				_getstring(category, "S119", "Define and Apply Blacklisting or Whitelisting Policies for Software Use")
			});

			///// Identification and Authentication (IA) /////
			sublead = 1;
			// Reset for Identification and Authentication.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S120.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S120", "Identification and Authentication (IA)"), 0);
			// This domain has two real Level 1 entries, not a placeholder.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S121", "Identification and Authentication - Level 1 Controls"),
			new List<string>
			{
				_getstring(category, "S122", "Identify System Users or Processes Acting on Behalf of Users"),
				_getstring(category, "S123", "Grant Access Based upon Authenticated Identities of System Users, Process, or Devices")
			});
			// Five Level 2 entries. The keys are not sequential (S1220 sits between S126 and
			// S127), so key order does not determine position; list order does.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S124", "Identification and Authentication - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S125", "Enforce Password Complexity and Character Variety"),
				_getstring(category, "S126", "Limit Password Reuse"),
				_getstring(category, "S1220", "Temporary Password Use"),
				_getstring(category, "S127", "Password Cryptography"),
				_getstring(category, "S128", "Obscure Authentication Feedback")
			});
			// Four Level 3 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S129", "Identification and Authentication - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S130", "Enable Multifactor Authentication for System Access Accounts"),
				_getstring(category, "S131", "Replay-Resistant Authentication Mechanisms for System Access"),
				_getstring(category, "S132", "Access Identifier Reuse Limits"),
				_getstring(category, "S133", "Disable Inactive Access Identifiers"),
			});

			///// Incident Response (IR) /////
			sublead = 1;
			// Reset for Incident Response.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S134.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S134", "Incident Response (IR)"), 0);
			// The Level 1 group holds only a placeholder.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S135", "Incident Response - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S136", "No Level 1 Control Requirements")
			});
			// Five Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S137", "Incident Response - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S138", "Establish an Incident Response Process"),
				_getstring(category, "S139", "Event Detection and Reporting"),
				_getstring(category, "S140", "Event Analysis"),
				_getstring(category, "S141", "Incident Response Procedures"),
				_getstring(category, "S142", "Root Cause Analysis")
			});
			// Two Level 3 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S143", "Incident Response - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S144", "Reporting to Internal and External Officials and Authorities"),
				_getstring(category, "S145", "Test Incident Response Capability"),
			});

			///// Maintenance (MA) /////
			sublead = 1;
			// Reset for Maintenance.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S146.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S146", "Maintenance (MA)"), 0);
			// The Level 1 group holds only a placeholder.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S147", "Maintenance - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S148", "No Level 1 Control Requirements")
			});
			// Four Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S149", "Maintenance - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S150", "Maintain Systems"),
				_getstring(category, "S151", "Control System Maintenance"),
				_getstring(category, "S152", "External Access to Systems during Maintenance"),
				_getstring(category, "S153", "Supervision of System Maintenance Personnel"),
			});
			// Two Level 3 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S154", "Maintenance - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S155", "Sanitize CUI from Equipment before Maintenance Off-Site"),
				_getstring(category, "S156", "Check Media for Malicious Code before Use in Systems")
			});

			///// Media Protection (MP) /////
			sublead = 1;
			// Reset for Media Protection.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S157.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S157", "Media Protection (MP)"), 0);
			// One real Level 1 entry.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S158", "Media Protection - Level 1 Controls"),
			new List<string>
			{
				_getstring(category, "S159", "Sanitize or Destroy Media before Disposal or Reuse"),
			});
			// Three Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S160", "Media Protection - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S161", "Protect Media Containing CUI"),
				_getstring(category, "S162", "Limit Access to CUI on System Media to Authorized Users"),
				_getstring(category, "S163", "Control Removable Media")
			});
			// Four Level 3 entries, each under its own key.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S164", "Media Protection - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S165", "Media Labeling"),
				_getstring(category, "S166", "Limit Portable Storage Use to Devices with Identifiable Owners"),
				_getstring(category, "S167", "Control Media during Transport"),
				_getstring(category, "S168", "Limit Portable Storage Use to Devices with Identifiable Owners")
			});

			///// Personnel Security (PS) /////
			sublead = 1;
			// Reset for Personnel Security.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S169.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S169", "Personnel Security (PS)"), 0);
			// The Level 1 group holds only a placeholder.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S170", "Personnel Security - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S171", "No Level 1 Control Requirements")
			});
			// Personnel Security gets only Level 1 and Level 2 calls, so no Level 3 group is
			// written for this domain whatever maxlevel is. It is the only domain in this method
			// with two groups instead of three.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S172", "Personnel Security - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S173", "Screen Individuals Prior to Granting"),
				_getstring(category, "S174", "Personnel Termination and Transfers"),
			});

			///// Physical Protection (PE) /////
			sublead = 1;
			// Reset for Physical Protection.
			subsublead = 1;
			// lead advances from the value left after the two Personnel Security calls.
			lead = lead + 1;
			// The heading label comes from key S175.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S175", "Physical Protection (PE)"), 0);
			// Four real Level 1 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S176", "Physical Protection - Level 1 Controls"),
			new List<string>
			{
				_getstring(category, "S177", "Limit Physical Access to Information Systems"),
				_getstring(category, "S178", "Visitor Monitoring"),
				_getstring(category, "S179", "Record Physical Access"),
				_getstring(category, "S180", "Control Physical Access Devices")
			});
			// One Level 2 entry.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S181", "Physical Protection - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S182", "Protect Systems Facility and Infrastructure")
			});
			// One Level 3 entry.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S183", "Physical Protection - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S184", "Enforce CUI Safeguards at All Organization Work Sites"),
			});

			///// Recovery (RE) /////
			sublead = 1;
			// Reset for Recovery.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S185.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S185", "Recovery (RE)"), 0);
			// The Level 1 group holds only a placeholder.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S186", "Recovery - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S187", "No Level 1 Control Requirements")
			});
			// Two Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S188", "Recovery - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S189", "Data Backups"),
				_getstring(category, "S190", "Secure CUI Data Backups in Storage")
			});
			// One Level 3 entry.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S191", "Recovery - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S192", "Regularly Perform Data Backups"),
			});

			///// Risk Management (RM) /////
			sublead = 1;
			// Reset for Risk Management.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S193.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S193", "Risk Management (RM)"), 0);
			// The Level 1 group holds only a placeholder.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S194", "Risk Management - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S195", "No Level 1 Control Requirements"),
			});
			// Three Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S196", "Risk Management - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S197", "Perform Periodic Risk Assessments"),
				_getstring(category, "S198", "Perform Periodic Vulnerability Scans"),
				_getstring(category, "S199", "Remediate Identified Vulnerabilities")
			});
			// Three Level 3 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S200", "Risk Management - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S201", "Identify and Priority Risks"),
				_getstring(category, "S202", "Risk Mitigation Planning"),
				_getstring(category, "S203", "Separate and Restrict Use of Non-Vendor Support Products")
			});

			///// Security Assessment (CA) /////
			sublead = 1;
			// Reset for Security Assessment.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S204.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S204", "Security Assessment (CA)"), 0);
			// The Level 1 group holds only a placeholder.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S205", "Security Assessment - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S206", "No Level 1 Control Requirements")
			});
			// Three Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S207", "Security Assessment - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S208", "System Security Plan"),
				_getstring(category, "S209", "System Security Control Audits"),
				_getstring(category, "S210", "System Vulnerability Remediation Plans")
			});
			// Two Level 3 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S211", "Security Assessment - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S212", "Monitor Effectiveness of Security Controls"),
				_getstring(category, "S213", "Assess Security in Internally Developed Software Programs")
			});

			///// Situational Awareness (SA) /////
			sublead = 1;
			// Reset for Situational Awareness.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S214.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S214", "Situational Awareness (SA)"), 0);
			// The Level 1 group holds only a placeholder.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S215", "Situational Awareness - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S216", "No Level 1 Control Requirements")
			});
			// The Level 2 group also holds only a placeholder, which makes Level 3 the only group
			// here with a real control.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S217", "Situational Awareness - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S218", "No Level 2 Control Requirements")
			});
			// One Level 3 entry.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S219", "Situational Awareness - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S220", "Secure Cyber Threat Intelligence from 3rd Party Sources")
			});

			///// System and Communications Protection (SC) /////
			sublead = 1;
			// Reset for System and Communications Protection.
			subsublead = 1;
			// lead is advanced.
			lead = lead + 1;
			// The heading label comes from key S221.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S221", "Systems and Communications Protection (SC)"), 0);
			// Two real Level 1 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S222", "System and Communications Protection - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S223", "Secure Systems Communications Boundaries"),
				 _getstring(category, "S224", "Implement Subnetworks for Publicly Accessible System Components")
			});
			// Two Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S225", "System and Communications Protection - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S226", "Restrict Remote Activation and Use of Computing Devices"),
				_getstring(category, "S227", "Encrypt Device Management Sessions")
			});
			// Fifteen Level 3 entries, keys S229 through S243 in order. This is the longest list
			// passed to the helper.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S228", "System and Communications Protection - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S229", "Employ FIPS-validated Cryptography when Protecting CUI"),
				_getstring(category, "S230", "Implement Security by Design"),
				_getstring(category, "S231", "Maintain Separation of User and System Management Functionality"),
				_getstring(category, "S232", "Implement Safeguards to Prevent Information Leakage During Transfer"),
				_getstring(category, "S233", "Deny Network Communications Traffic by Default"),
				_getstring(category, "S234", "Prevent Remote Device Split Tunneling"),
				_getstring(category, "S235", "Encrypt Transmission of CUI"),
				_getstring(category, "S236", "Terminate Inactive Communication Sessions"),
				_getstring(category, "S237", "Employ Cryptographic Keys"),
				_getstring(category, "S238", "Control and Monitor Use of Mobile Code"),
				_getstring(category, "S239", "Control and Monitor use of VoIP Technologies"),
				_getstring(category, "S240", "Authenticate Communication Sessions"),
				_getstring(category, "S241", "Implement CUI at Rest Safeguards"),
				_getstring(category, "S242", "Implement Domain Name System (DNS) Filtering"),
				_getstring(category, "S243", "Implement Policy to Restrict Publication of CUI on 3rd Party Systems")
			});

			///// System and Information Integrity (SI) /////
			sublead = 1;
			// Reset for System and Information Integrity, the last domain.
			subsublead = 1;
			// lead gets its final increment, so this domain carries the highest top-level number
			// in the table.
			lead = lead + 1;
			// The heading label comes from key S244.
			AddBookmarkHyperlink(doc, "", NumDots(lead, -1, -1, -1) + _getstring(category, "S244", "System and Information Integrity (SI)"), 0);
			// Four real Level 1 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 1, true,
			_getstring(category, "S245", "System and Information Integrity - Level 1 Controls"),
			new List<string>
			{
				 _getstring(category, "S246", "System and Information Flaw Correction"),
				 _getstring(category, "S247", "Protection from Malicious Code"),
				 _getstring(category, "S248", "Keep Malicious Code Protection Updated"),
				 _getstring(category, "S249", "Scan Information System and File Downloads for Malicious Code")
			});
			// Three Level 2 entries.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 2, false,
			_getstring(category, "S250", "System and Information Integrity - Level 2 Controls"),
			new List<string>
			{
				_getstring(category, "S251", "Respond to Security Alerts and Advisories"),
				_getstring(category, "S252", "Monitor Communications Traffic to Detect Attacks"),
				_getstring(category, "S253", "Detect Unauthorized System Use")
			});
			// Three Level 3 entries. This is the last helper call, and the counter values it
			// leaves are not used again.
			TableOfContentsAddSubAndSubsubsection(doc, maxlevel, ref lead, ref sublead, ref subsublead, 3, false,
			_getstring(category, "S254", "System and Information Integrity - Level 3 Controls"),
			new List<string>
			{
				_getstring(category, "S255", "Employ Spam Protection"),
				_getstring(category, "S256", "Implement Safeguards against Email Forgery"),
				_getstring(category, "S257", "Detect and Block Malicious Email")
			});

			// The page break comes after the final group, so whatever the caller adds next starts
			// on a new page instead of continuing the table.
			AddPageBreak(doc);
		}
    }
}
