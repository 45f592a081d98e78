/*
 * Builds one Word report per qualifying standard that scores an assessment with the DoD weighted
 * method, in which 110 security requirements start from a maximum of 110 and lose 1, 3 or 5 points
 * each when unmet. GenerateDocumentBytes deserializes the assessment, keeps only CMMC 2.0 Level 2,
 * CMMC 2.13 Level 2, NIST 800-171 and 800-171A standards, and hands each one to GenerateDocument
 * inside a DoDAssessmentVariables bag. GenerateDocument turns every requirement into a PlanRow
 * through CreateRow and sums the deductions overall and by family. It then lays out headings, text
 * and tables and saves the result through PageChunkManager. Status labels are localized strings
 * that are compared by equality throughout.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using NetworkAssessment.Reports.CMMC;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Instance members carry the per-standard scoring path (GenerateDocumentBytes,
    /// GenerateDocument, CreateRow and the two name helpers). The table, heading, bookmark and
    /// status helpers are static and need no instance, so other code can build the same bordered
    /// tables without creating this report.
    /// </summary>
    public class DoDAssessmentScoreReport
    {
        /// <summary>
        /// Localization category for every IL8NHelper lookup in this class and in
        /// DoDAssessmentVariables. The status helpers further down pass the same text as a literal
        /// instead of this constant, so changing this value alone would send their lookups to a
        /// different category than the rest of the report.
        /// </summary>
        public const string category = "CM GRC NIST SP 800-171 DoD Assessment Score Report";

        /// <summary>
        /// Hex shading values handed to OfficeWordAPIUtil.SetCellShadeHex. Each highlight shade is
        /// paired with one implementation status, and the same pairing is applied in the legend
        /// table built by GetFastDictTableDod2Col and in the per-requirement tables built by
        /// GetFastDictDod4ColTable, so a change to one shade has to be made in both places to keep
        /// the legend accurate.
        /// </summary>
        public const string lightBlueHex = "548DD4";
        public const string blueHex = "0070C0";
        public const string redHighlightHex = "FFC7CE";
        public const string greenHighlightHex = "C7EFCE";
        public const string yellowHighlightHex = "FFFF99";
        public const string grayHighlightHex = "D9D9D9";
        public const string orangeHighlightHex = "FFB765";

        /// <summary>
        /// Text colors for status cells that have no simple named color: iowColorBrown goes on the
        /// yellow Planned shade, iowColorDarkGreen on the Implemented shade and
        /// iowColorBrownForOrange on the orange Partially Implemented shade. They are static
        /// objects shared by every cell that uses them.
        /// </summary>
        public static Independentsoft.Office.Word.Color iowColorBrown = new Independentsoft.Office.Word.Color(System.Drawing.Color.Brown);
        public static Independentsoft.Office.Word.Color iowColorDarkGreen = new Independentsoft.Office.Word.Color("008000");
        public static Independentsoft.Office.Word.Color iowColorBrownForOrange = new Independentsoft.Office.Word.Color("A64800");

        /// <summary>
        /// Shared single underline, applied to the hyperlink text in section 2.1 and to any run
        /// picked out by the underline list in GetSpecialFormattingParagraphAddPeriod.
        /// </summary>
        public static Independentsoft.Office.Word.Underline singleUnderline = new Independentsoft.Office.Word.Underline(Independentsoft.Office.Word.UnderlinePattern.Single);
        /// <summary>
        /// Run holding a lone period. It is appended after the hyperlink sentence in section 2.1
        /// and whenever GetSpecialFormattingParagraphAddPeriod is called with addPeriod true.
        /// </summary>
        public static Independentsoft.Office.Word.Run periodRun = new Independentsoft.Office.Word.Run(".");
        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Independentsoft.Office.Word.Run(".");
        public static Independentsoft.Office.Word.Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("CM GRC NIST SP 800-171 DoD Assessment Score Report", "S9999", "RED"), false, false, false, "red");

        public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new Independentsoft.Office.Word.RunContentColor();

        public static Independentsoft.Office.ExtendedBoolean italicOn = Independentsoft.Office.ExtendedBoolean.False;

        /// <summary>
        /// Style selectors for GetFastDictTableDod2Col. These strings are not colors: each is
        /// compared with a row's key or value selector to choose text color, boldness, shading and
        /// vertical centering. Any selector that contains CALCULATE_NUMERIC also makes the table
        /// parse the value text as an integer so that a negative number can be flagged.
        /// </summary>
        public const string CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER = "CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER";
        public const string CALCULATE_NUMERIC_HEX_VCENTER = "CALCULATE_NUMERIC_HEX_VCENTER";
        public const string CALCULATE_TEXT_HEX_VCENTER = "CALCULATE_TEXT_HEX";
        public const string BOLD_BLACK_VCENTER = "BOLD_BLACK_VCENTER";
        public const string BLUEHEX_WHITETEXT_BOLD_VCENTER = "BLUEHEX_WHITETEXT_BOLD_VCENTER";
        public const string CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER = "CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER";
        public const string WHITEBG_BLACKTEXT = "WHITEBG_BLACKTEXT";
        public const string LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER = "LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER";

        /// <summary>
        /// Key-cell selectors for the legend of implementation statuses. Each names a shade and a
        /// text color that mirror how GetFastDictDod4ColTable formats the same status in its second
        /// column.
        /// </summary>
        public const string GREENBG_GREENTEXT_BOLD = "GREENBG_GREENTEXT_BOLD";
        public const string REDBG_REDTEXT_BOLD = "REDBG_REDTEXT_BOLD";
        public const string YELLOWBG_BROWNTEXT_BOLD = "YELLOWBG_BROWNTEXT_BOLD";
        public const string GRAYBG_BLACKTEXT_BOLD = "GRAYBG_BLACKTEXT_BOLD";
        public const string ORANGEBG_BROWNTEXT_BOLD = "ORANGEBG_BROWNTEXT_BOLD";

        /// <summary>
        /// Entry point. It rebuilds the selected standards, assessment controls, requirements,
        /// tenant controls and POA&amp;M from their serialized strings, then produces one report
        /// for each standard that is CMMC 2.0 Level 2, CMMC 2.13 Level 2, NIST 800-171 or NIST
        /// 800-171A. Other standards are skipped without any message, so a selection with none of
        /// these kinds yields no document. GenerateDocument writes each report through pcm, so
        /// several qualifying standards give several saved chunks and the method itself returns
        /// nothing.
        /// </summary>
        public void GenerateDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, AssessmentData ad, string serializedRequirementsAssessment, string serializedControlsAssessment, string selectedStandards, string selectedControls, string poam, string iso)
        {
            // Empty containers are created first because the deserialization helper receives all
            // of them as ref parameters and fills or replaces them.
            List<Standard> Standards = new List<Standard>();
            List<AssessmentControlItem> Controls = new List<AssessmentControlItem>();
            List<AssessmentRequirementsItem> Requirements = new List<AssessmentRequirementsItem>();
            List<Control> TenantsControls = new List<Control>();
            POAM POAM = new POAM();
            CMGRCUtil.DeserializeCommonStandardsAssessmentControlsAssessmentRequirementsSelectedControlsPOAMs(ref Standards, ref Controls, ref Requirements, ref TenantsControls, ref POAM, selectedStandards, serializedControlsAssessment, serializedRequirementsAssessment, selectedControls, poam);
            // Each standard gets its own DoDAssessmentVariables carrying the standard and iso. The
            // report wording, the requirement ids searched and the file name all branch on which
            // kind of standard it is.
            foreach (var standard in Standards)
            {
                DoDAssessmentVariables ReportVariables = new DoDAssessmentVariables(standard, iso);
                // Only these four kinds of standard have requirement ids that CreateRow knows how
                // to look up, so anything else is skipped before any document work begins.
                if (!ReportVariables.standard.IsCmmc20Level2() && !ReportVariables.standard.IsCmmc213Level2() && !ReportVariables.standard.IsNist800171() && !ReportVariables.standard.IsNist800171A())
                {
                    continue;
                }

                // Every qualifying standard starts from the same deserialized Controls and
                // Requirements lists. PopulateStandardAssessment receives the fields by ref, so
                // whatever it writes back into them is what CreateRow later searches for this
                // standard.
                ReportVariables.controls = Controls;
                ReportVariables.requirements = Requirements;
                CMGRCUtil.PopulateStandardAssessment(standard, TenantsControls, ref ReportVariables.requirements, ref ReportVariables.controls);
                // The single deserialized POA&M is shared by all standards. CreateRow reads its
                // ControlIssues and StandardsIssues to refine the status of requirements that are
                // not simply Addressed.
                ReportVariables.poam = POAM;
                // GenerateDocument catches and logs its own exceptions, so a failure while
                // building one standard's report does not stop the loop from reaching the next
                // standard.
                GenerateDocument(pcm, theme, reportStyle, ad, serializedRequirementsAssessment, serializedControlsAssessment, selectedStandards, selectedControls, poam, iso, ReportVariables);
            }
        }

        /// <summary>
        /// Builds and saves one complete report for the standard in reportVariables. The order of
        /// work is fixed: document setup and cover, table of contents, scoring of all 110
        /// requirements into PlanRows, the four numbered sections, then saving. All scores are
        /// computed before any section is written because sections 2 and 4 print the totals and
        /// section 3 prints the per-family rows.
        /// </summary>
        public void GenerateDocument(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, AssessmentData ad, string serializedRequirementsAssessment, string serializedControlsAssessment, string selectedStandards, string selectedControls, string poam, string iso, DoDAssessmentVariables reportVariables)
        {
            // The run date is set on the style that was passed in and, when ad is present, also on
            // the style held by ad. A null ad only skips the second call.
            reportStyle.SetRunDateAd(ad);
            if (ad != null)
            {
                ad.reportStyle.SetRunDateAd(ad);
            }

            // The thread culture is captured before the try so that it can be put back after the
            // try/catch, on both the path where the report is saved and the path where an
            // exception is logged.
            var prev = Thread.CurrentThread.CurrentCulture;
            try
            {
                var worditems = new OfficeWordAPIUtil(theme);
                var cAndG = new ChartsAndGraphs(theme);

                // A fresh WordDocument is created for each call. Landscape is flagged on the style
                // before the headers and page size are derived from it, and the section receives
                // the shared margins, the modern style definitions and the list style before any
                // content is added.
                var doc = new WordDocument();
                reportStyle.IsLandscape = true;
                var pm = OfficeWordAPIUtil.Margins;
                doc.Body.Section = new Section { PageMargins = pm };
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // The localized report title feeds the headers and footers and the second entry of
                // ReportName. HeaderPadding is set before SetHeadersAndFootersReportModernization
                // is called, so the headers are built with that padding.
                var tableTitle = IL8NHelper._getstring(category, "S3", "NIST SP 800-171 DoD Assessment Score Report");
                reportStyle.HeaderPadding = 81;
                reportStyle.SetHeadersAndFootersReportModernization(doc, tableTitle, "", reportStyle, theme);
                reportStyle.ReportName = new List<string> { "", tableTitle };

                // Page size comes from the style's landscape size. The cover table is added next,
                // followed by a page break, so the table of contents starts on its own page.
                doc.Body.Section.PageSize = reportStyle.GetLandscapePageSize();
                reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                DoDAssessmentScoreReport.TableOfContents(doc);

                // Family titles are localized once here and passed to CreateRow. The section
                // headings and the table of contents later look up the same keys S11 to S24, so a
                // change to one translation shows the same text in all three places.
                var accessControl = IL8NHelper._getstring(category, "S11", "3.1 - Access Control");
                var awarenessAndTraining = IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training");
                var auditAndAccountability = IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability");
                var configurationManagement = IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management");
                var identificationAndAuthentication = IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication");
                var incidentResponse = IL8NHelper._getstring(category, "S16", "3.6 - Incident Response");
                var maintenance = IL8NHelper._getstring(category, "S17", "3.7 - Maintenance");
                var mediaProtection = IL8NHelper._getstring(category, "S18", "3.8 - Media Protection");
                var personnelSecurity = IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security");
                var physicalProtection = IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection");
                var riskManagement = IL8NHelper._getstring(category, "S21", "3.11 - Risk Management");
                var securityAssessment = IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment");
                var systemAndCommunicationsProtection = IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection");
                var systemAndInformationIntegrity = IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity");

                // Requirement texts, one per NIST 800-171 requirement. Each default begins with
                // the requirement number and a colon, for example '3.1.8: Limit unsuccessful logon
                // attempts.'. GetFastDictDod4ColTable splits the text at the first colon to print
                // the number in bold, so a translation that drops the colon prints the whole text
                // plain.
                string claf1 = IL8NHelper._getstring(category, "S94", "3.1.1: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems).");
                string claf2 = IL8NHelper._getstring(category, "S95", "3.1.2: Limit information system access to the types of transactions and functions that authorized users are permitted to execute.");
                string claf3 = IL8NHelper._getstring(category, "S96", "3.1.3: Control the flow of CUI in accordance with approved authorizations.");
                string claf4 = IL8NHelper._getstring(category, "S97", "3.1.4: Separate the duties of individuals to reduce the risk of malevolent activity without collusion.");
                string claf5 = IL8NHelper._getstring(category, "S98", "3.1.5: Employ the principle of least privilege, including for specific security functions and privileged accounts.");
                string claf6 = IL8NHelper._getstring(category, "S99", "3.1.6: Use non-privileged accounts or roles when accessing nonsecurity functions.");
                string claf7 = IL8NHelper._getstring(category, "S100", "3.1.7: Prevent non-privileged users from executing privileged functions and audit the execution of such functions.");
                string claf8 = IL8NHelper._getstring(category, "S101", "3.1.8: Limit unsuccessful logon attempts.");
                string claf9 = IL8NHelper._getstring(category, "S102", "3.1.9: Provide privacy and security notices consistent with applicable CUI rules.");
                string claf10 = IL8NHelper._getstring(category, "S103", "3.1.10: Use session lock with pattern-hiding displays to prevent access/viewing of data after period of inactivity.");
                string claf11 = IL8NHelper._getstring(category, "S104", "3.1.11: Terminate (automatically) a user session after a defined condition.");
                string claf12 = IL8NHelper._getstring(category, "S105", "3.1.12: Monitor and control remote access sessions.");
                string claf13 = IL8NHelper._getstring(category, "S106", "3.1.13: Employ cryptographic mechanisms to protect the confidentiality of remote access sessions.");
                string claf14 = IL8NHelper._getstring(category, "S107", "3.1.14: Route remote access via managed access control points.");
                string claf15 = IL8NHelper._getstring(category, "S108", "3.1.15: Authorize remote execution of privileged commands and remote access to security-relevant information.");
                string claf16 = IL8NHelper._getstring(category, "S109", "3.1.16: Authorize wireless access prior to allowing such connections.");
                string claf17 = IL8NHelper._getstring(category, "S110", "3.1.17: Protect wireless access using authentication and encryption.");
                string claf18 = IL8NHelper._getstring(category, "S111", "3.1.18: Control connection of mobile devices.");
                string claf19 = IL8NHelper._getstring(category, "S112", "3.1.19: Encrypt CUI on mobile devices.");
                string claf20 = IL8NHelper._getstring(category, "S113", "3.1.20: Verify and control/limit connections to and use of external information systems.");
                string claf21 = IL8NHelper._getstring(category, "S114", "3.1.21: Limit use of organizational portable storage devices on external information systems.");
                string claf22 = IL8NHelper._getstring(category, "S115", "3.1.22: Control information posted or processed on publicly accessible information systems.");

                string clat1 = IL8NHelper._getstring(category, "S116", "3.2.1: Ensure that managers, systems administrators, and users of organizational information systems are made aware of the security risks associated with their activities and of the applicable policies, standards, and procedures related to the security of organizational information systems.");
                string clat2 = IL8NHelper._getstring(category, "S117", "3.2.2: Ensure that organizational personnel are adequately trained to carry out their assigned information security-related duties and responsibilities.");
                string clat3 = IL8NHelper._getstring(category, "S118", "3.2.3: Provide security awareness training on recognizing and reporting potential indicators of insider threat.");

                string claa1 = IL8NHelper._getstring(category, "S119", "3.3.1: Create, protect, and retain information system audit records to the extent needed to enable the monitoring, analysis, investigation, and reporting of unlawful, unauthorized, or inappropriate information system activity.");
                string claa2 = IL8NHelper._getstring(category, "S120", "3.3.2: Ensure that the actions of individual information system users can be uniquely traced to those users so they can be held accountable for their actions.");
                string claa3 = IL8NHelper._getstring(category, "S121", "3.3.3: Review and update audited events.");
                string claa4 = IL8NHelper._getstring(category, "S122", "3.3.4: Alert in the event of an audit process failure.");
                string claa5 = IL8NHelper._getstring(category, "S123", "3.3.5: Use automated mechanisms to integrate and correlate audit review, analysis, and reporting processes for investigation and response to indications of inappropriate, suspicious, or unusual activity.");
                string claa6 = IL8NHelper._getstring(category, "S124", "3.3.6: Provide audit reduction and report generation to support on-demand analysis and reporting.");
                string claa7 = IL8NHelper._getstring(category, "S125", "3.3.7: Provide an information system capability that compares and synchronizes internal system clocks with an authoritative source to generate time stamps for audit records.");
                string claa8 = IL8NHelper._getstring(category, "S126", "3.3.8: Protect audit information and audit tools from unauthorized access, modification, and deletion.");
                string claa9 = IL8NHelper._getstring(category, "S127", "3.3.9: Limit management of audit functionality to a subset of privileged users.");

                string claca1 = IL8NHelper._getstring(category, "S128", "3.4.1: Establish and maintain baseline configurations and inventories of organizational information systems (including hardware, software, firmware, and documentation) throughout the respective system development life cycles.");
                string claca2 = IL8NHelper._getstring(category, "S129", "3.4.2: Establish and enforce security configuration settings for information technology products employed in organizational information systems.");
                string claca3 = IL8NHelper._getstring(category, "S130", "3.4.3: Track, review, approve/disapprove, and audit changes to information systems.");
                string claca4 = IL8NHelper._getstring(category, "S131", "3.4.4: Analyze the security impact of changes prior to implementation.");
                string claca5 = IL8NHelper._getstring(category, "S132", "3.4.5: Define, document, approve, and enforce physical and logical access restrictions associated with changes to the information system.");
                string claca6 = IL8NHelper._getstring(category, "S133", "3.4.6: Employ the principle of least functionality by configuring the information system to provide only essential capabilities.");
                string claca7 = IL8NHelper._getstring(category, "S134", "3.4.7: Restrict, disable, and prevent the use of nonessential programs, functions, ports, protocols, and services.");
                string claca8 = IL8NHelper._getstring(category, "S135", "3.4.8: Apply deny-by-exception (blacklist) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software.");
                string claca9 = IL8NHelper._getstring(category, "S136", "3.4.9: Control and monitor user-installed software.");

                string claia1 = IL8NHelper._getstring(category, "S137", "3.5.1: Identify information system users, processes acting on behalf of users, or devices.");
                string claia2 = IL8NHelper._getstring(category, "S138", "3.5.2: Authenticate (or verify) the identities of those users, processes, or devices, as a prerequisite to allowing access to organizational information systems.");
                string claia3 = IL8NHelper._getstring(category, "S139", "3.5.3: Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts.");
                string claia4 = IL8NHelper._getstring(category, "S140", "3.5.4: Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts.");
                string claia5 = IL8NHelper._getstring(category, "S141", "3.5.5: Prevent reuse of identifiers for a defined period.");
                string claia6 = IL8NHelper._getstring(category, "S142", "3.5.6: Disable identifiers after a defined period of inactivity.");
                string claia7 = IL8NHelper._getstring(category, "S143", "3.5.7: Enforce a minimum password complexity and change of characters when new passwords are created.");
                string claia8 = IL8NHelper._getstring(category, "S144", "3.5.8: Prohibit password reuse for a specified number of generations.");
                string claia9 = IL8NHelper._getstring(category, "S145", "3.5.9: Allow temporary password use for system logons with an immediate change to a permanent password.");
                string claia10 = IL8NHelper._getstring(category, "S146", "3.5.10: Store and transmit only encrypted representation of passwords.");
                string claia11 = IL8NHelper._getstring(category, "S147", "3.5.11: Obscure feedback of authentication information.");

                string clair1 = IL8NHelper._getstring(category, "S148", "3.6.1: Establish an operational incident-handling capability for organizational information systems that includes adequate preparation, detection, analysis, containment, recovery, and user response activities.");
                string clair2 = IL8NHelper._getstring(category, "S149", "3.6.2: Track, document, and report incidents to appropriate officials and/or authorities both internal and external to the organization.");
                string clair3 = IL8NHelper._getstring(category, "S150", "3.6.3: Test the organizational incident response capability.");

                string clama1 = IL8NHelper._getstring(category, "S151", "3.7.1: Perform maintenance on organizational information systems.");
                string clama2 = IL8NHelper._getstring(category, "S152", "3.7.2: Provide effective controls on the tools, techniques, mechanisms, and personnel used to conduct information system maintenance.");
                string clama3 = IL8NHelper._getstring(category, "S153", "3.7.3: Ensure equipment removed for off-site maintenance is sanitized of any CUI.");
                string clama4 = IL8NHelper._getstring(category, "S154", "3.7.4: Check media containing diagnostic and test programs for malicious code before the media are used in the information system.");
                string clama5 = IL8NHelper._getstring(category, "S155", "3.7.5: Require multifactor authentication to establish nonlocal maintenance sessions via external network connections and terminate such connections when nonlocal maintenance is complete.");
                string clama6 = IL8NHelper._getstring(category, "S156", "3.7.6: Supervise the maintenance activities of maintenance personnel without required access authorization.");

                string clamp1 = IL8NHelper._getstring(category, "S157", "3.8.1: Protect (i.e., physically control and securely store) information system media containing CUI, both paper and digital.");
                string clamp2 = IL8NHelper._getstring(category, "S158", "3.8.2: Limit access to CUI on information system media to authorized users.");
                string clamp3 = IL8NHelper._getstring(category, "S159", "3.8.3: Sanitize or destroy information system media containing CUI before disposal or release for reuse.");
                string clamp4 = IL8NHelper._getstring(category, "S160", "3.8.4: Mark media with necessary CUI markings and distribution limitations.");
                string clamp5 = IL8NHelper._getstring(category, "S161", "3.8.5: Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas.");
                string clamp6 = IL8NHelper._getstring(category, "S162", "3.8.6: Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards.");
                string clamp7 = IL8NHelper._getstring(category, "S163", "3.8.7: Control the use of removable media on information system components.");
                string clamp8 = IL8NHelper._getstring(category, "S164", "3.8.8: Prohibit the use of portable storage devices when such devices have no identifiable owner.");
                string clamp9 = IL8NHelper._getstring(category, "S165", "3.8.9: Protect the confidentiality of backup CUI at storage locations.");


                string claps1 = IL8NHelper._getstring(category, "S166", "3.9.1: Screen individuals prior to authorizing access to information systems containing CUI.");
                string claps2 = IL8NHelper._getstring(category, "S167", "3.9.2: Ensure that CUI and information systems containing CUI are protected during and after personnel actions such as terminations and transfers.");

                string claph1 = IL8NHelper._getstring(category, "S168", "3.10.1: Limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals.");
                string claph2 = IL8NHelper._getstring(category, "S169", "3.10.2: Protect and monitor the physical facility and support infrastructure for those information systems.");
                string claph3 = IL8NHelper._getstring(category, "S170", "3.10.3: Escort visitors and monitor visitor activity.");
                string claph4 = IL8NHelper._getstring(category, "S171", "3.10.4: Maintain audit logs of physical access.");
                string claph5 = IL8NHelper._getstring(category, "S172", "3.10.5: Control and manage physical access devices.");
                string claph6 = IL8NHelper._getstring(category, "S173", "3.10.6: Enforce safeguarding measures for CUI at alternate work sites (e.g., telework sites).");

                string clara1 = IL8NHelper._getstring(category, "S174", "3.11.1: Periodically assess the risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals, resulting from the operation of organizational information systems and the associated processing, storage, or transmission of CUI.");
                string clara2 = IL8NHelper._getstring(category, "S175", "3.11.2: Scan for vulnerabilities in the information system and applications periodically and when new vulnerabilities affecting the system are identified.");
                string clara3 = IL8NHelper._getstring(category, "S176", "3.11.3: Remediate vulnerabilities in accordance with assessments of risk.");

                string clasa1 = IL8NHelper._getstring(category, "S177", "3.12.1: Periodically assess the security controls in organizational information systems to determine if the controls are effective in their application.");
                string clasa2 = IL8NHelper._getstring(category, "S178", "3.12.2: Develop and implement plans of action designed to correct deficiencies and reduce or eliminate vulnerabilities in organizational information systems.");
                string clasa3 = IL8NHelper._getstring(category, "S179", "3.12.3: Monitor information system security controls on an ongoing basis to ensure the continued effectiveness of the controls.");
                string clasa4 = IL8NHelper._getstring(category, "S180", "3.12.4: Develop, document, and periodically update system security plans that describe system boundaries, system environments of operation, how security requirements are implemented, and the relationships with or connections to other systems.");

                string classa1 = IL8NHelper._getstring(category, "S182", "3.13.1: Monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems.");
                string classa2 = IL8NHelper._getstring(category, "S183", "3.13.2: Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational information systems.");
                string classa3 = IL8NHelper._getstring(category, "S184", "3.13.3: Separate user functionality from information system management functionality.");
                string classa4 = IL8NHelper._getstring(category, "S185", "3.13.4: Prevent unauthorized and unintended information transfer via shared system resources.");
                string classa5 = IL8NHelper._getstring(category, "S186", "3.13.5: Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks.");
                string classa6 = IL8NHelper._getstring(category, "S187", "3.13.6: Deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception).");
                string classa7 = IL8NHelper._getstring(category, "S188", "3.13.7: Prevent remote devices from simultaneously establishing non-remote connections with the information system and communicating via some other connection to resources in external networks.");
                string classa8 = IL8NHelper._getstring(category, "S189", "3.13.8: Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards.");
                string classa9 = IL8NHelper._getstring(category, "S190", "3.13.9: Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity.");
                string classa10 = IL8NHelper._getstring(category, "S191", "3.13.10: Establish and manage cryptographic keys for cryptography employed in the information system.");
                string classa11 = IL8NHelper._getstring(category, "S192", "3.13.11: Employ FIPS-validated cryptography when used to protect the confidentiality of CUI.");
                string classa12 = IL8NHelper._getstring(category, "S193", "3.13.12: Prohibit remote activation of collaborative computing devices and provide indication of devices in use to users present at the device.");
                string classa13 = IL8NHelper._getstring(category, "S194", "3.13.13: Control and monitor the use of mobile code.");
                string classa14 = IL8NHelper._getstring(category, "S195", "3.13.14: Control and monitor the use of Voice over Internet Protocol (VoIP) technologies.");
                string classa15 = IL8NHelper._getstring(category, "S196", "3.13.15: Protect the authenticity of communications sessions.");
                string classa16 = IL8NHelper._getstring(category, "S197", "3.13.16: Protect the confidentiality of CUI at rest.");

                string clsisa1 = IL8NHelper._getstring(category, "S198", "3.14.1: Identify, report, and correct information and information system flaws in a timely manner.");
                string clsisa2 = IL8NHelper._getstring(category, "S199", "3.14.2: Provide protection from malicious code at appropriate locations within organizational information systems.");
                string clsisa3 = IL8NHelper._getstring(category, "S200", "3.14.3: Monitor information system security alerts and advisories and take appropriate actions in response.");
                string clsisa4 = IL8NHelper._getstring(category, "S201", "3.14.4: Update malicious code protection mechanisms when new releases are available.");
                string clsisa5 = IL8NHelper._getstring(category, "S202", "3.14.5: Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed.");
                string clsisa6 = IL8NHelper._getstring(category, "S203", "3.14.6: Monitor the information system including inbound and outbound communications traffic, to detect attacks and indicators of potential attacks.");
                string clsisa7 = IL8NHelper._getstring(category, "S204", "3.14.7: Identify unauthorized use of the information system.");

                // One list per control family. The lists feed three consumers: the overall totals,
                // the per-family deduction sums shown in section 2.3, and the per-family tables in
                // section 3, whose own total rows recompute the same sums from the same PlanRow
                // objects.
                List<PlanRow> accessControlRows = new List<PlanRow>();
                List<PlanRow> awarenessAndTrainingRows = new List<PlanRow>();
                List<PlanRow> auditAndAccountabilityRows = new List<PlanRow>();
                List<PlanRow> configurationManagementRows = new List<PlanRow>();
                List<PlanRow> identificationAndAuthenticationRows = new List<PlanRow>();
                List<PlanRow> incidentResponseRows = new List<PlanRow>();
                List<PlanRow> maintenanceRows = new List<PlanRow>();
                List<PlanRow> mediaProtectionRows = new List<PlanRow>();
                List<PlanRow> personnelSecurityRows = new List<PlanRow>();
                List<PlanRow> physicalProtectionRows = new List<PlanRow>();
                List<PlanRow> riskManagementRows = new List<PlanRow>();
                List<PlanRow> securityAssessmentRows = new List<PlanRow>();
                List<PlanRow> systemAndCommunicationsProtectionRows = new List<PlanRow>();
                List<PlanRow> systemAndInformationIntegrityRows = new List<PlanRow>();

                // 3.1 - Access Control
                PlanRow af0 = CreateRow(5, accessControl, claf1, reportVariables, "AC.L1-3.1.1", "3.1.1", 0, "AC.L2-3.1.1");
                accessControlRows.Add(af0);
                PlanRow af1 = CreateRow(5, accessControl, claf2, reportVariables, "AC.L1-3.1.2", "3.1.2", 0, "AC.L2-3.1.2");
                accessControlRows.Add(af1);
                // Rows without a CMMC 2.13 id fall back to the CMMC 2.0 id for CMMC 2.13
                // standards, so AC.L2-3.1.3 is searched for both CMMC variants. A 1-point
                // requirement left Planned yields -1.
                PlanRow af2 = CreateRow(1, accessControl, claf3, reportVariables, "AC.L2-3.1.3", "3.1.3");
                accessControlRows.Add(af2);
                PlanRow af3 = CreateRow(1, accessControl, claf4, reportVariables, "AC.L2-3.1.4", "3.1.4");
                accessControlRows.Add(af3);
                // 3.1.5 is one of two 3-point requirements in access control; the other is 3.1.19.
                // With every access control requirement unmet the family deducts 7×5 + 2×3 + 13×1
                // = -54.
                PlanRow af4 = CreateRow(3, accessControl, claf5, reportVariables, "AC.L2-3.1.5", "3.1.5");
                accessControlRows.Add(af4);
                PlanRow af5 = CreateRow(1, accessControl, claf6, reportVariables, "AC.L2-3.1.6", "3.1.6");
                accessControlRows.Add(af5);
                PlanRow af6 = CreateRow(1, accessControl, claf7, reportVariables, "AC.L2-3.1.7", "3.1.7");
                accessControlRows.Add(af6);
                PlanRow af7 = CreateRow(1, accessControl, claf8, reportVariables, "AC.L2-3.1.8", "3.1.8");
                accessControlRows.Add(af7);
                PlanRow af8 = CreateRow(1, accessControl, claf9, reportVariables, "AC.L2-3.1.9", "3.1.9");
                accessControlRows.Add(af8);
                PlanRow af9 = CreateRow(1, accessControl, claf10, reportVariables, "AC.L2-3.1.10", "3.1.10");
                accessControlRows.Add(af9);
                PlanRow af10 = CreateRow(1, accessControl, claf11, reportVariables, "AC.L2-3.1.11", "3.1.11");
                accessControlRows.Add(af10);
                PlanRow af11 = CreateRow(5, accessControl, claf12, reportVariables, "AC.L2-3.1.12", "3.1.12");
                // DodComment fills the fourth column of the family table. It is text only:
                // CreateRow has already fixed the deduction from the status, so the row deducts 5
                // whenever its status is Not Implemented or Planned.
                af11.DodComment = IL8NHelper._getstring(category, "S205", "Do not subtract points if remote access not permitted");
                accessControlRows.Add(af11);
                PlanRow af12 = CreateRow(5, accessControl, claf13, reportVariables, "AC.L2-3.1.13", "3.1.13");
                af12.DodComment = IL8NHelper._getstring(category, "S205", "Do not subtract points if remote access not permitted");
                accessControlRows.Add(af12);
                PlanRow af13 = CreateRow(1, accessControl, claf14, reportVariables, "AC.L2-3.1.14", "3.1.14");
                accessControlRows.Add(af13);
                PlanRow af14 = CreateRow(1, accessControl, claf15, reportVariables, "AC.L2-3.1.15", "3.1.15");
                accessControlRows.Add(af14);
                PlanRow af15 = CreateRow(5, accessControl, claf16, reportVariables, "AC.L2-3.1.16", "3.1.16");
                af15.DodComment = IL8NHelper._getstring(category, "S206", "Do not subtract points if wireless access not permitted");
                accessControlRows.Add(af15);
                PlanRow af16 = CreateRow(5, accessControl, claf17, reportVariables, "AC.L2-3.1.17", "3.1.17");
                af16.DodComment = IL8NHelper._getstring(category, "S206", "Do not subtract points if wireless access not permitted");
                accessControlRows.Add(af16);
                PlanRow af17 = CreateRow(5, accessControl, claf18, reportVariables, "AC.L2-3.1.18", "3.1.18");
                af17.DodComment = IL8NHelper._getstring(category, "S207", "Do not subtract points if connection of mobile devices is not permitted");
                accessControlRows.Add(af17);
                // 3.1.19 carries 3 points rather than 5, so an unmet status deducts -3 here; its
                // comment is printed alongside in the fourth column.
                PlanRow af18 = CreateRow(3, accessControl, claf19, reportVariables, "AC.L2-3.1.19", "3.1.19");
                af18.DodComment = IL8NHelper._getstring(category, "S208", "Exposure limited to CUI on mobile platform");
                accessControlRows.Add(af18);
                // 3.1.20 and 3.1.22 have both a Level 1 CMMC 2.0 id and a Level 2 CMMC 2.13 id,
                // like 3.1.1 and 3.1.2, but carry only 1 point each.
                PlanRow af19 = CreateRow(1, accessControl, claf20, reportVariables, "AC.L1-3.1.20", "3.1.20", 0, "AC.L2-3.1.20");
                accessControlRows.Add(af19);
                PlanRow af20 = CreateRow(1, accessControl, claf21, reportVariables, "AC.L2-3.1.21", "3.1.21");
                accessControlRows.Add(af20);
                PlanRow af21 = CreateRow(1, accessControl, claf22, reportVariables, "AC.L1-3.1.22", "3.1.22", 0, "AC.L2-3.1.22");
                accessControlRows.Add(af21);

                // 3.2 - Awareness and Training
                PlanRow at0 = CreateRow(5, awarenessAndTraining, clat1, reportVariables, "AT.L2-3.2.1", "3.2.1");
                // Awareness and training holds three requirements worth 5, 5 and 1, so this family
                // can deduct at most -11.
                awarenessAndTrainingRows.Add(at0);
                PlanRow at1 = CreateRow(5, awarenessAndTraining, clat2, reportVariables, "AT.L2-3.2.2", "3.2.2");
                awarenessAndTrainingRows.Add(at1);
                PlanRow at2 = CreateRow(1, awarenessAndTraining, clat3, reportVariables, "AT.L2-3.2.3", "3.2.3");
                awarenessAndTrainingRows.Add(at2);

                // 3.3 - Audit and Accountability
                PlanRow aa0 = CreateRow(5, auditAndAccountability, claa1, reportVariables, "AU.L2-3.3.1", "3.3.1");
                // 3.3.2 is the only 3-point requirement in this family; 3.3.1 and 3.3.5 carry 5
                // and the rest carry 1, giving a family maximum of -19.
                auditAndAccountabilityRows.Add(aa0);
                PlanRow aa1 = CreateRow(3, auditAndAccountability, claa2, reportVariables, "AU.L2-3.3.2", "3.3.2");
                auditAndAccountabilityRows.Add(aa1);
                PlanRow aa2 = CreateRow(1, auditAndAccountability, claa3, reportVariables, "AU.L2-3.3.3", "3.3.3");
                auditAndAccountabilityRows.Add(aa2);
                PlanRow aa3 = CreateRow(1, auditAndAccountability, claa4, reportVariables, "AU.L2-3.3.4", "3.3.4");
                auditAndAccountabilityRows.Add(aa3);
                PlanRow aa4 = CreateRow(5, auditAndAccountability, claa5, reportVariables, "AU.L2-3.3.5", "3.3.5");
                auditAndAccountabilityRows.Add(aa4);
                PlanRow aa5 = CreateRow(1, auditAndAccountability, claa6, reportVariables, "AU.L2-3.3.6", "3.3.6");
                auditAndAccountabilityRows.Add(aa5);
                PlanRow aa6 = CreateRow(1, auditAndAccountability, claa7, reportVariables, "AU.L2-3.3.7", "3.3.7");
                auditAndAccountabilityRows.Add(aa6);
                PlanRow aa7 = CreateRow(1, auditAndAccountability, claa8, reportVariables, "AU.L2-3.3.8", "3.3.8");
                auditAndAccountabilityRows.Add(aa7);
                PlanRow aa8 = CreateRow(1, auditAndAccountability, claa9, reportVariables, "AU.L2-3.3.9", "3.3.9");
                auditAndAccountabilityRows.Add(aa8);

                // 3.4 - Configuration Management
                PlanRow ca0 = CreateRow(5, configurationManagement, claca1, reportVariables, "CM.L2-3.4.1", "3.4.1");
                // Six of the nine configuration management requirements carry 5 points, so a
                // family with every row Not Implemented deducts 6×5 + 3×1 = -33.
                configurationManagementRows.Add(ca0);
                PlanRow ca1 = CreateRow(5, configurationManagement, claca2, reportVariables, "CM.L2-3.4.2", "3.4.2");
                configurationManagementRows.Add(ca1);
                PlanRow ca2 = CreateRow(1, configurationManagement, claca3, reportVariables, "CM.L2-3.4.3", "3.4.3");
                configurationManagementRows.Add(ca2);
                PlanRow ca3 = CreateRow(1, configurationManagement, claca4, reportVariables, "CM.L2-3.4.4", "3.4.4");
                configurationManagementRows.Add(ca3);
                PlanRow ca4 = CreateRow(5, configurationManagement, claca5, reportVariables, "CM.L2-3.4.5", "3.4.5");
                configurationManagementRows.Add(ca4);
                PlanRow ca5 = CreateRow(5, configurationManagement, claca6, reportVariables, "CM.L2-3.4.6", "3.4.6");
                configurationManagementRows.Add(ca5);
                PlanRow ca6 = CreateRow(5, configurationManagement, claca7, reportVariables, "CM.L2-3.4.7", "3.4.7");
                configurationManagementRows.Add(ca6);
                PlanRow ca7 = CreateRow(5, configurationManagement, claca8, reportVariables, "CM.L2-3.4.8", "3.4.8");
                configurationManagementRows.Add(ca7);
                PlanRow ca8 = CreateRow(1, configurationManagement, claca9, reportVariables, "CM.L2-3.4.9", "3.4.9");
                configurationManagementRows.Add(ca8);

                // 3.5 - Identification and Authentication
                PlanRow ia0 = CreateRow(5, identificationAndAuthentication, claia1, reportVariables, "IA.L1-3.5.1", "3.5.1", 0, "IA.L2-3.5.1");
                // These two rows have Level 1 ids for CMMC 2.0 and Level 2 ids for CMMC 2.13,
                // following the same pattern as in access control.
                identificationAndAuthenticationRows.Add(ia0);
                PlanRow ia1 = CreateRow(5, identificationAndAuthentication, claia2, reportVariables, "IA.L1-3.5.2", "3.5.2", 0, "IA.L2-3.5.2");
                identificationAndAuthenticationRows.Add(ia1);
                // The only requirement in this family with a partial value: it deducts 5 when Not
                // Implemented or Planned and 3 when Partially Implemented. Rows created with the
                // default partial value of 0 deduct nothing when Partially Implemented.
                PlanRow ia2 = CreateRow(5, identificationAndAuthentication, claia3, reportVariables, "IA.L2-3.5.3", "3.5.3", 3);
                ia2.DodComment = IL8NHelper._getstring(category, "S209", "Subtract 5 points if MFA not implemented. Subtract 3 points if implemented for remote and privileged users, but not the general user");
                identificationAndAuthenticationRows.Add(ia2);
                PlanRow ia3 = CreateRow(1, identificationAndAuthentication, claia4, reportVariables, "IA.L2-3.5.4", "3.5.4");
                identificationAndAuthenticationRows.Add(ia3);
                PlanRow ia4 = CreateRow(1, identificationAndAuthentication, claia5, reportVariables, "IA.L2-3.5.5", "3.5.5");
                identificationAndAuthenticationRows.Add(ia4);
                PlanRow ia5 = CreateRow(1, identificationAndAuthentication, claia6, reportVariables, "IA.L2-3.5.6", "3.5.6");
                identificationAndAuthenticationRows.Add(ia5);
                PlanRow ia6 = CreateRow(1, identificationAndAuthentication, claia7, reportVariables, "IA.L2-3.5.7", "3.5.7");
                identificationAndAuthenticationRows.Add(ia6);
                PlanRow ia7 = CreateRow(1, identificationAndAuthentication, claia8, reportVariables, "IA.L2-3.5.8", "3.5.8");
                identificationAndAuthenticationRows.Add(ia7);
                PlanRow ia8 = CreateRow(1, identificationAndAuthentication, claia9, reportVariables, "IA.L2-3.5.9", "3.5.9");
                identificationAndAuthenticationRows.Add(ia8);
                PlanRow ia9 = CreateRow(5, identificationAndAuthentication, claia10, reportVariables, "IA.L2-3.5.10", "3.5.10");
                // 3.5.10 carries 5 points; its comment adds DoD guidance in the fourth column.
                // With every row unmet this family deducts 4×5 + 7×1 = -27.
                ia9.DodComment = IL8NHelper._getstring(category, "S210", "Encrypted representations of passwords include, for example, encrypted versions of passwords and one-way cryptographic hashes of passwords");
                identificationAndAuthenticationRows.Add(ia9);
                PlanRow ia10 = CreateRow(1, identificationAndAuthentication, claia11, reportVariables, "IA.L2-3.5.11", "3.5.11");
                identificationAndAuthenticationRows.Add(ia10);

                // 3.6 - Incident Response
                PlanRow ia11 = CreateRow(5, incidentResponse, clair1, reportVariables, "IR.L2-3.6.1", "3.6.1");
                // Incident response rows keep the ia prefix of the previous family, but they are
                // added to incidentResponseRows, and that list is what decides their family for
                // totals and tables. Family maximum is -11.
                incidentResponseRows.Add(ia11);
                PlanRow ia12 = CreateRow(5, incidentResponse, clair2, reportVariables, "IR.L2-3.6.2", "3.6.2");
                incidentResponseRows.Add(ia12);
                PlanRow ia13 = CreateRow(1, incidentResponse, clair3, reportVariables, "IR.L2-3.6.3", "3.6.3");
                incidentResponseRows.Add(ia13);

                // 3.7 - Maintenance
                PlanRow ib0 = CreateRow(3, maintenance, clama1, reportVariables, "MA.L2-3.7.1", "3.7.1");
                // Maintenance values are 3, 5, 1, 3, 5 and 1, so the family deducts at most -18.
                maintenanceRows.Add(ib0);
                PlanRow ib1 = CreateRow(5, maintenance, clama2, reportVariables, "MA.L2-3.7.2", "3.7.2");
                maintenanceRows.Add(ib1);
                PlanRow ib2 = CreateRow(1, maintenance, clama3, reportVariables, "MA.L2-3.7.3", "3.7.3");
                maintenanceRows.Add(ib2);
                PlanRow ib3 = CreateRow(3, maintenance, clama4, reportVariables, "MA.L2-3.7.4", "3.7.4");
                maintenanceRows.Add(ib3);
                PlanRow ib4 = CreateRow(5, maintenance, clama5, reportVariables, "MA.L2-3.7.5", "3.7.5");
                maintenanceRows.Add(ib4);
                PlanRow ib5 = CreateRow(1, maintenance, clama6, reportVariables, "MA.L2-3.7.6", "3.7.6");
                maintenanceRows.Add(ib5);

                // 3.8 - Media Protection
                PlanRow ic0 = CreateRow(3, mediaProtection, clamp1, reportVariables, "MP.L2-3.8.1", "3.8.1");
                // 3.8.1 and 3.8.2 are 3-point requirements sharing the S211 comment; 3.8.3 is a
                // 5-point requirement with both Level 1 and Level 2 CMMC ids. The whole media
                // protection family can deduct at most -23.
                ic0.DodComment = IL8NHelper._getstring(category, "S211", "Exposure limited to CUI on media");
                mediaProtectionRows.Add(ic0);
                PlanRow ic1 = CreateRow(3, mediaProtection, clamp2, reportVariables, "MP.L2-3.8.2", "3.8.2");
                ic1.DodComment = IL8NHelper._getstring(category, "S211", "Exposure limited to CUI on media");
                mediaProtectionRows.Add(ic1);
                PlanRow ic2 = CreateRow(5, mediaProtection, clamp3, reportVariables, "MP.L1-3.8.3", "3.8.3", 0, "MP.L2-3.8.3");
                ic2.DodComment = IL8NHelper._getstring(category, "S212", "While exposure limited to CUI on media, failure to sanitize can result in continual exposure of CUI");
                mediaProtectionRows.Add(ic2);
                PlanRow ic3 = CreateRow(1, mediaProtection, clamp4, reportVariables, "MP.L2-3.8.4", "3.8.4");
                mediaProtectionRows.Add(ic3);
                PlanRow ic4 = CreateRow(1, mediaProtection, clamp5, reportVariables, "MP.L2-3.8.5", "3.8.5");
                mediaProtectionRows.Add(ic4);
                PlanRow ic5 = CreateRow(1, mediaProtection, clamp6, reportVariables, "MP.L2-3.8.6", "3.8.6");
                mediaProtectionRows.Add(ic5);
                PlanRow ic6 = CreateRow(5, mediaProtection, clamp7, reportVariables, "MP.L2-3.8.7", "3.8.7");
                mediaProtectionRows.Add(ic6);
                PlanRow ic7 = CreateRow(3, mediaProtection, clamp8, reportVariables, "MP.L2-3.8.8", "3.8.8");
                mediaProtectionRows.Add(ic7);
                PlanRow ic8 = CreateRow(1, mediaProtection, clamp9, reportVariables, "MP.L2-3.8.9", "3.8.9");
                mediaProtectionRows.Add(ic8);

                // 3.9 - Personnel Security
                PlanRow id0 = CreateRow(3, personnelSecurity, claps1, reportVariables, "PS.L2-3.9.1", "3.9.1");
                // Personnel security holds a 3-point and a 5-point requirement, so the family
                // deducts at most -8.
                personnelSecurityRows.Add(id0);
                PlanRow id1 = CreateRow(5, personnelSecurity, claps2, reportVariables, "PS.L2-3.9.2", "3.9.2");
                personnelSecurityRows.Add(id1);

                // 3.10 - Physical Protection
                PlanRow ie0 = CreateRow(5, physicalProtection, claph1, reportVariables, "PE.L1-3.10.1", "3.10.1", 0, "PE.L2-3.10.1");
                // Four of the six physical protection rows carry a Level 1 CMMC 2.0 id and a
                // separate Level 2 CMMC 2.13 id; the family maximum is -14.
                physicalProtectionRows.Add(ie0);
                PlanRow ie1 = CreateRow(5, physicalProtection, claph2, reportVariables, "PE.L2-3.10.2", "3.10.2");
                physicalProtectionRows.Add(ie1);
                PlanRow ie2 = CreateRow(1, physicalProtection, claph3, reportVariables, "PE.L1-3.10.3", "3.10.3", 0, "PE.L2-3.10.3");
                physicalProtectionRows.Add(ie2);
                PlanRow ie3 = CreateRow(1, physicalProtection, claph4, reportVariables, "PE.L1-3.10.4", "3.10.4", 0, "PE.L2-3.10.4");
                physicalProtectionRows.Add(ie3);
                PlanRow ie4 = CreateRow(1, physicalProtection, claph5, reportVariables, "PE.L1-3.10.5", "3.10.5", 0, "PE.L2-3.10.5");
                physicalProtectionRows.Add(ie4);
                PlanRow ie5 = CreateRow(1, physicalProtection, claph6, reportVariables, "PE.L2-3.10.6", "3.10.6");
                physicalProtectionRows.Add(ie5);

                // 3.11 - Risk Management
                PlanRow if0 = CreateRow(3, riskManagement, clara1, reportVariables, "RA.L2-3.11.1", "3.11.1");
                // Risk management values are 3, 5 and 1, for a family maximum of -9.
                riskManagementRows.Add(if0);
                PlanRow if1 = CreateRow(5, riskManagement, clara2, reportVariables, "RA.L2-3.11.2", "3.11.2");
                riskManagementRows.Add(if1);
                PlanRow if2 = CreateRow(1, riskManagement, clara3, reportVariables, "RA.L2-3.11.3", "3.11.3");
                riskManagementRows.Add(if2);

                // 3.12 - Security Assessment
                PlanRow ig0 = CreateRow(5, securityAssessment, clasa1, reportVariables, "CA.L2-3.12.1", "3.12.1");
                securityAssessmentRows.Add(ig0);
                PlanRow ig1 = CreateRow(3, securityAssessment, clasa2, reportVariables, "CA.L2-3.12.2", "3.12.2");
                securityAssessmentRows.Add(ig1);
                PlanRow ig2 = CreateRow(5, securityAssessment, clasa3, reportVariables, "CA.L2-3.12.3", "3.12.3");
                securityAssessmentRows.Add(ig2);
                // -9999 acts as a sentinel: CreateRow still derives a status but skips every
                // deduction, leaving 0. The status is then overwritten with Not Applicable, so
                // this row never counts as implemented, shows the NA marker in its deduction
                // column and adds nothing to any total, whatever the assessment says. The other
                // three rows give this family a maximum of -13.
                PlanRow ig3 = CreateRow(-9999, securityAssessment, clasa4, reportVariables, "CA.L2-3.12.4", "3.12.4");
                ig3.ColCControlImplementationStatus = notApplicableString();
                ig3.DodComment = IL8NHelper._getstring(category, "S213", "The absence of a system security plan would result in a finding that 'an assessment could not be completed due to incomplete information and noncompliance with DFARS clause 252.204-7012.'");
                securityAssessmentRows.Add(ig3);

                // 3.13 - System and Communications Protection
                PlanRow ih0 = CreateRow(5, systemAndCommunicationsProtection, classa1, reportVariables, "SC.L1-3.13.1", "3.13.1", 0, "SC.L2-3.13.1");
                // System and communications protection has 16 rows: six worth 5, one worth 3 and
                // nine worth 1, so the family deducts at most -42.
                systemAndCommunicationsProtectionRows.Add(ih0);
                PlanRow ih1 = CreateRow(5, systemAndCommunicationsProtection, classa2, reportVariables, "SC.L2-3.13.2", "3.13.2");
                systemAndCommunicationsProtectionRows.Add(ih1);
                PlanRow ih2 = CreateRow(1, systemAndCommunicationsProtection, classa3, reportVariables, "SC.L2-3.13.3", "3.13.3");
                systemAndCommunicationsProtectionRows.Add(ih2);
                PlanRow ih3 = CreateRow(1, systemAndCommunicationsProtection, classa4, reportVariables, "SC.L2-3.13.4", "3.13.4");
                systemAndCommunicationsProtectionRows.Add(ih3);
                PlanRow ih4 = CreateRow(5, systemAndCommunicationsProtection, classa5, reportVariables, "SC.L1-3.13.5", "3.13.5", 0, "SC.L2-3.13.5");
                systemAndCommunicationsProtectionRows.Add(ih4);
                PlanRow ih5 = CreateRow(5, systemAndCommunicationsProtection, classa6, reportVariables, "SC.L2-3.13.6", "3.13.6");
                systemAndCommunicationsProtectionRows.Add(ih5);
                PlanRow ih6 = CreateRow(1, systemAndCommunicationsProtection, classa7, reportVariables, "SC.L2-3.13.7", "3.13.7");
                systemAndCommunicationsProtectionRows.Add(ih6);
                PlanRow ih7 = CreateRow(3, systemAndCommunicationsProtection, classa8, reportVariables, "SC.L2-3.13.8", "3.13.8");
                systemAndCommunicationsProtectionRows.Add(ih7);
                PlanRow ih8 = CreateRow(1, systemAndCommunicationsProtection, classa9, reportVariables, "SC.L2-3.13.9", "3.13.9");
                systemAndCommunicationsProtectionRows.Add(ih8);
                PlanRow ih9 = CreateRow(1, systemAndCommunicationsProtection, classa10, reportVariables, "SC.L2-3.13.10", "3.13.10");
                systemAndCommunicationsProtectionRows.Add(ih9);
                // Same 5/3 split as 3.5.3: Partially Implemented deducts 3, while Not Implemented
                // or Planned deducts 5.
                PlanRow ih10 = CreateRow(5, systemAndCommunicationsProtection, classa11, reportVariables, "SC.L2-3.13.11", "3.13.11", 3);
                ih10.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");
                systemAndCommunicationsProtectionRows.Add(ih10);
                PlanRow ih11 = CreateRow(1, systemAndCommunicationsProtection, classa12, reportVariables, "SC.L2-3.13.12", "3.13.12");
                systemAndCommunicationsProtectionRows.Add(ih11);
                PlanRow ih12 = CreateRow(1, systemAndCommunicationsProtection, classa13, reportVariables, "SC.L2-3.13.13", "3.13.13");
                systemAndCommunicationsProtectionRows.Add(ih12);
                PlanRow ih13 = CreateRow(1, systemAndCommunicationsProtection, classa14, reportVariables, "SC.L2-3.13.14", "3.13.14");
                systemAndCommunicationsProtectionRows.Add(ih13);
                PlanRow ih14 = CreateRow(5, systemAndCommunicationsProtection, classa15, reportVariables, "SC.L2-3.13.15", "3.13.15");
                systemAndCommunicationsProtectionRows.Add(ih14);
                PlanRow ih15 = CreateRow(1, systemAndCommunicationsProtection, classa16, reportVariables, "SC.L2-3.13.16", "3.13.16");
                systemAndCommunicationsProtectionRows.Add(ih15);

                // 3.14 - System and Information Integrity
                PlanRow ii0 = CreateRow(5, systemAndInformationIntegrity, clsisa1, reportVariables, "SI.L1-3.14.1", "3.14.1", 0, "SI.L2-3.14.1");
                // Last family, worth at most -31. With it the fourteen lists hold 110 rows in all,
                // matching the maximum score used below.
                systemAndInformationIntegrityRows.Add(ii0);
                PlanRow ii1 = CreateRow(5, systemAndInformationIntegrity, clsisa2, reportVariables, "SI.L1-3.14.2", "3.14.2", 0, "SI.L2-3.14.2");
                systemAndInformationIntegrityRows.Add(ii1);
                PlanRow ii2 = CreateRow(5, systemAndInformationIntegrity, clsisa3, reportVariables, "SI.L2-3.14.3", "3.14.3");
                systemAndInformationIntegrityRows.Add(ii2);
                PlanRow ii3 = CreateRow(5, systemAndInformationIntegrity, clsisa4, reportVariables, "SI.L1-3.14.4", "3.14.4", 0, "SI.L2-3.14.4");
                systemAndInformationIntegrityRows.Add(ii3);
                PlanRow ii4 = CreateRow(3, systemAndInformationIntegrity, clsisa5, reportVariables, "SI.L1-3.14.5", "3.14.5", 0, "SI.L2-3.14.5");
                systemAndInformationIntegrityRows.Add(ii4);
                PlanRow ii5 = CreateRow(5, systemAndInformationIntegrity, clsisa6, reportVariables, "SI.L2-3.14.6", "3.14.6");
                systemAndInformationIntegrityRows.Add(ii5);
                PlanRow ii6 = CreateRow(3, systemAndInformationIntegrity, clsisa7, reportVariables, "SI.L2-3.14.7", "3.14.7");
                systemAndInformationIntegrityRows.Add(ii6);

                // All rows in family order, used only for the overall deduction sum and the
                // implemented count.
                List<PlanRow> prs = new List<PlanRow>();
                prs.AddRange(accessControlRows);
                prs.AddRange(awarenessAndTrainingRows);
                prs.AddRange(auditAndAccountabilityRows);
                prs.AddRange(configurationManagementRows);
                prs.AddRange(identificationAndAuthenticationRows);
                prs.AddRange(incidentResponseRows);
                prs.AddRange(maintenanceRows);
                prs.AddRange(mediaProtectionRows);
                prs.AddRange(personnelSecurityRows);
                prs.AddRange(physicalProtectionRows);
                prs.AddRange(riskManagementRows);
                prs.AddRange(securityAssessmentRows);
                prs.AddRange(systemAndCommunicationsProtectionRows);
                prs.AddRange(systemAndInformationIntegrityRows);


                // cvd is the maximum score and the denominator in section 4; rda accumulates the
                // deductions, which are zero or negative; adizm counts rows whose status is none
                // of the four non-implemented statuses.
                int cvd = 110;
                int rda = 0;
                int adizm = 0;
                foreach (var planRow in prs)
                {
                    // Plain addition works because CreateRow stores deductions as negative
                    // numbers. With every requirement unmet the family maxima add up to rda =
                    // -313.
                    rda += planRow.ResultDodPointValue;
                    // Because CreateRow produces only the five statuses, this counts rows whose
                    // status is Implemented. Not Applicable rows, including 3.12.4 and any
                    // requirement missing from the assessment, are left out of the count but
                    // remain in the 110 denominator.
                    if (!(planRow.ColCControlImplementationStatus.Equals(notImplementedString()) || planRow.ColCControlImplementationStatus.Equals(partiallyImplementedString()) || planRow.ColCControlImplementationStatus.Equals(plannedString()) || planRow.ColCControlImplementationStatus.Equals(notApplicableString())))
                    {
                        adizm++;
                    }
                }
                // Score is 110 plus the deductions. Example: 3.1.1 Not Implemented (-5), 3.5.3
                // Partially Implemented (-3) and 3.3.3 Planned (-1) give rda = -9 and a score of
                // 101. With every requirement unmet the score is 110 - 313 = -203, which is why
                // the text in section 3 says a negative score is possible.
                int dsrc = cvd + rda;
                // Per-family sums in the same order as the rows of the section 2.3 table. Each
                // equals the total row that GetFastDictDod4ColTable prints under that family's
                // table in section 3.
                int acafv = 0;
                foreach (var planRow in accessControlRows)
                {
                    acafv += planRow.ResultDodPointValue;
                }
                int attav = 0;
                foreach (var planRow in awarenessAndTrainingRows)
                {
                    attav += planRow.ResultDodPointValue;
                }
                int aauv = 0;
                foreach (var planRow in auditAndAccountabilityRows)
                {
                    aauv += planRow.ResultDodPointValue;
                }
                int acmv = 0;
                foreach (var planRow in configurationManagementRows)
                {
                    acmv += planRow.ResultDodPointValue;
                }
                int aiav = 0;
                foreach (var planRow in identificationAndAuthenticationRows)
                {
                    aiav += planRow.ResultDodPointValue;
                }
                int airv = 0;
                foreach (var planRow in incidentResponseRows)
                {
                    airv += planRow.ResultDodPointValue;
                }
                int amav = 0;
                foreach (var planRow in maintenanceRows)
                {
                    amav += planRow.ResultDodPointValue;
                }
                int ampv = 0;
                foreach (var planRow in mediaProtectionRows)
                {
                    ampv += planRow.ResultDodPointValue;
                }
                int apsv = 0;
                foreach (var planRow in personnelSecurityRows)
                {
                    apsv += planRow.ResultDodPointValue;
                }
                int apphv = 0;
                foreach (var planRow in physicalProtectionRows)
                {
                    apphv += planRow.ResultDodPointValue;
                }
                int arav = 0;
                foreach (var planRow in riskManagementRows)
                {
                    arav += planRow.ResultDodPointValue;
                }
                int asav = 0;
                foreach (var planRow in securityAssessmentRows)
                {
                    asav += planRow.ResultDodPointValue;
                }
                int ascpv = 0;
                foreach (var planRow in systemAndCommunicationsProtectionRows)
                {
                    ascpv += planRow.ResultDodPointValue;
                }
                int asiiv = 0;
                foreach (var planRow in systemAndInformationIntegrityRows)
                {
                    asiiv += planRow.ResultDodPointValue;
                }

                // Section 1 is fixed localized text; none of the computed scores appear in it.
                OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S25", "1 - Overview"));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S26", "We perform a periodic assessment of our information system environment with regards to the principles and functions set as part of the CMMC and NIST 800-171. The assessment consists of automated scans in conjunction with a review by an Internal Assessor."));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S27", "The report contains an overview of the NIST 800-171 Rev. 2 security requirements and the current state of compliance with the requirements."));
                AddEmptyPara(doc);

                // The three pieces become separate runs, and the run whose text equals the
                // localized 'Plan of Action and Milestones' is underlined. addPeriod is false
                // because the last piece already ends the sentence.
                doc.Body.Add(DoDAssessmentScoreReport.GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S28", "The methodology for the review and supporting documentation can be found in the various assessment worksheets and documents. Issues are noted in the "), IL8NHelper._getstring(category, "S35", "Plan of Action and Milestones"), IL8NHelper._getstring(category, "S36", " report.") }, new List<string> { IL8NHelper._getstring(category, "S35", "Plan of Action and Milestones") }, new List<string> { "" }, new List<string> { "" }, null, false));

                OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S37", "2 - Assessment Methodology and NIST SP 800-171 DoD Assessment Scoring"));
                AddEmptyPara(doc);

                // Headings added through AddH2 also receive a bookmark from their text, which is
                // what the table of contents entries link to.
                AddH2(doc, IL8NHelper._getstring(category, "S38", "2.1 - DoD Assessment Score Determination"));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S39", "We have performed a Security Plan Risk Assessment as part of our routine CMMC and NIST 800-171 Rev. 2 compliance review."));
                AddEmptyPara(doc);

                // Sentence with an embedded hyperlink: a plain run, then a Hyperlink wrapping a
                // blue underlined run whose target and tooltip are both r15URL, then the shared
                // period run, all in one paragraph.
                Independentsoft.Office.Word.Run r12 = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S40", "Based on the results of the Risk Assessment, we formulated an assessment score.  This score is derived from our documented compliance with the "));
                Independentsoft.Office.Word.Run r15run = new Independentsoft.Office.Word.Run();
                var r15URL = "https://www.acq.osd.mil/asda/dpc/cp/cyber/docs/safeguarding/NIST-SP-800-171-Assessment-Methodology-Version-1.2.1-6.24.2020.pdf";
                var r15text = new Independentsoft.Office.Word.Text(IL8NHelper._getstring(category, "S41", "NIST SP 800-171 DoD Assessment Methodology, Version 1.2.1 published on June 24, 2020"));
                r15run.Add(r15text);
                var r15color = new Independentsoft.Office.Word.Color();
                r15color.SystemColor = System.Drawing.Color.Blue;
                r15run.Color = new Independentsoft.Office.Word.RunContentColor(r15color);
                r15run.Underline = singleUnderline;
                var r15 = new Independentsoft.Office.Word.Hyperlink { ToolTip = r15URL, History = Independentsoft.Office.ExtendedBoolean.True, Target = r15URL };
                r15.Add(r15run);
                var par2 = new Independentsoft.Office.Word.Paragraph();
                par2.Add(r12);
                par2.Add(r15);
                par2.Add(periodRun);
                doc.Body.Add(par2);


                // The names of the system security plan and the assessment report depend on the
                // kind of standard, so the sentence uses CMMC or NIST wording to match.
                // Underlining is by text match, so l1a, l1c and l1e are underlined wherever those
                // exact strings occur among the runs.
                var l1a = GetSystemSecurityPlanText(reportVariables);
                var l1b = ", ";
                var l1c = GetAssessmentReportText(reportVariables);
                var l1d = IL8NHelper._getstring(category, "S45000", "the ");
                var l1e = IL8NHelper._getstring(category, "S46", "Plan of Action and Milestones");
                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S43", "See the "), l1a, l1b, l1c, IL8NHelper._getstring(category, "S45", " and "), l1d, l1e, IL8NHelper._getstring(category, "S47", " report associated with the System assessed.") }, new List<string> { l1a, l1c, l1e }, new List<string> { "" }, new List<string> { "" }, null, false));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // Section 2.2 shows the maximum and the deductions in one table and the resulting
                // score in a second, separately styled table.
                AddH2(doc, IL8NHelper._getstring(category, "S48", "2.2 - NIST SP 800-171 DoD Assessment Score"));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S49", "Below is the DoD assessment score."));
                AddEmptyPara(doc);


                // Tables built with GetFastDictTableDod2Col take three parallel lists with one
                // entry per row: label and value, key and value style selectors, and key and value
                // alignments. They must stay the same length, because the table reads all three by
                // row position.
                var t1l = new List<KeyValuePair<string, string>>();
                var t1lc = new List<KeyValuePair<string, string>>();
                var t1lr = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();
                // lightBlueHex as the key selector matches no named style, so the label cell gets
                // white text on that shade. The value style turns the number red only when it is
                // negative, so 110 prints black and a deduction such as -9 prints red.
                t1l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S50", "Maximum Assessment Score Value"), cvd.ToString()));
                t1lc.Add(new KeyValuePair<string, string>(lightBlueHex, CALCULATE_NUMERIC_HEX_VCENTER));
                t1lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));
                t1l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S51", "Accumulated Control Point Value Deduction"), rda.ToString()));
                t1lc.Add(new KeyValuePair<string, string>(lightBlueHex, CALCULATE_NUMERIC_HEX_VCENTER));
                t1lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));
                // Widths 22 and 7 are relative column sizes; GetFastDictTableDod2Col sets the
                // table width to their sum in the library's percent unit.
                var table1 = GetFastDictTableDod2Col(22, 7, t1l, t1lc, t1lr);
                doc.Body.Add(table1);

                AddEmptyPara(doc);

                var t2l = new List<KeyValuePair<string, string>>();
                var t2lc = new List<KeyValuePair<string, string>>();
                var t2lr = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();
                // The final score uses the bold-if-red selector, so a score of -10 prints bold red
                // and a score of 101 prints plain black. The key cell reaches the fallback branch
                // with blueHex and gets white text on that shade.
                t2l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S52", "DoD Assessment Score"), dsrc.ToString()));
                t2lc.Add(new KeyValuePair<string, string>(blueHex, CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER));
                t2lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));
                var table2 = GetFastDictTableDod2Col(22, 7, t2l, t2lc, t2lr);
                doc.Body.Add(table2);
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S53", "See section 3 of this report for the individual score value determined for each NIST SP 800-171 security control requirement."));


                // Section 2.3 lists the deductions per family, one row per family, in the same
                // order as the section 3 tables.
                OfficeWordAPIUtil.AddPageBreakH2Real(doc, IL8NHelper._getstring(category, "S55", "2.3 - Accumulated Security Control Point Value Deductions by NIST 800-171 Control Family"));
                AddEmptyPara(doc);


                var t3l = new List<KeyValuePair<string, string>>();
                var t3lc = new List<KeyValuePair<string, string>>();
                var t3lr = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();
                t3l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S56", "NIST 800-171 Control Family"), IL8NHelper._getstring(category, "S57", "Accumulated Control Point Value Deductions")));
                // Header row: both cells get the blue header style, which applies white bold text,
                // blueHex shading and vertical centering.
                t3lc.Add(new KeyValuePair<string, string>(BLUEHEX_WHITETEXT_BOLD_VCENTER, BLUEHEX_WHITETEXT_BOLD_VCENTER));
                t3lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));

                List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S11", "3.1 - Access Control"), acafv.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training"), attav.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability"), aauv.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management"), acmv.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication"), aiav.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S16", "3.6 - Incident Response"), airv.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S17", "3.7 - Maintenance"), amav.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S18", "3.8 - Media Protection"), ampv.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security"), apsv.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection"), apphv.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S21", "3.11 - Risk Management"), arav.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment"), asav.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection"), ascpv.ToString()));
                pairs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity"), asiiv.ToString()));

                foreach (var pair in pairs)
                {
                    t3l.Add(pair);
                    // Family labels use the plain black style. Values use the highlight selector,
                    // so a family with any deduction, for example -6, gets redHighlightHex shading
                    // while a 0 stays unshaded.
                    t3lc.Add(new KeyValuePair<string, string>(WHITEBG_BLACKTEXT, CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER));
                    t3lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Left, HorizontalAlignmentType.Center));
                }

                // The total row repeats rda. Its value cell is white bold on lightBlueHex, and its
                // key cell is white on lightBlueHex through the fallback branch.
                t3l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S72", "Total Scores"), rda.ToString()));
                t3lc.Add(new KeyValuePair<string, string>(lightBlueHex, LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER));
                t3lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));
                var table3 = GetFastDictTableDod2Col(35, 35, t3l, t3lc, t3lr);
                doc.Body.Add(table3);
                // Section 3 opens with fixed text explaining the 110 baseline and a legend of
                // statuses, followed by the per-family tables.
                OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S73", "3 - System Security Requirements and Scoring"));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S74", "We assessed our implementation of security requirements using the NIST 800-171 DoD Assessment Methodology."));
                AddEmptyPara(doc);

                // This text and the legend below describe the rule CreateRow applies: Not
                // Implemented and Planned deduct the full value, Partially Implemented deducts
                // only where a partial value was given, and Implemented and Not Applicable deduct
                // nothing.
                AddPara(doc, IL8NHelper._getstring(category, "S75", "When a NIST 800-171 security control is determined to be either \"Not Implemented\" or \"Planned\" to be implemented, point values are deducted from a total score of 110. The value 110 reflects the total number of NIST 800-171 security control requirements."));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S76", "The Control Point Value deductions are based on the point values referenced in the following document published by the DoD:"));
                AddEmptyPara(doc);

                AddParaUnderline(doc, IL8NHelper._getstring(category, "S77", "NIST SP 800-171 DoD Assessment Methodology, Version 1.2.1, June 24, 2020"));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S78", "A score resulting in a negative value can be determined based on the DoD Assessment's weighted scoring methodology."));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S79", "The following is a key of \"Control Implementation Status\" types referenced in the assessment of the NIST 800-171 security requirements. This key presents how the control implementation status types impact the number of points that may be deducted during the DoD Assessment scoring process."));
                AddEmptyPara(doc);

                // Legend of statuses. Each key selector reproduces the shading and text color that
                // GetFastDictDod4ColTable gives the same status, so both need the same change when
                // a status color changes.
                var t4l = new List<KeyValuePair<string, string>>();
                var t4lc = new List<KeyValuePair<string, string>>();
                var t4lr = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();
                t4l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S80", "Control Implementation Status"), IL8NHelper._getstring(category, "S81", "Control Point Values Deducted?")));
                t4lc.Add(new KeyValuePair<string, string>(blueHex, BLUEHEX_WHITETEXT_BOLD_VCENTER));
                t4lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));
                t4l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S84", "Implemented"), IL8NHelper._getstring(category, "S82", "No")));
                t4lc.Add(new KeyValuePair<string, string>(GREENBG_GREENTEXT_BOLD, BOLD_BLACK_VCENTER));
                t4lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));
                t4l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S219", "Partially Implemented"), IL8NHelper._getstring(category, "S83", "Yes")));
                t4lc.Add(new KeyValuePair<string, string>(ORANGEBG_BROWNTEXT_BOLD, BOLD_BLACK_VCENTER));
                t4lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));
                t4l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S85", "Not Implemented"), IL8NHelper._getstring(category, "S83", "Yes")));
                t4lc.Add(new KeyValuePair<string, string>(REDBG_REDTEXT_BOLD, BOLD_BLACK_VCENTER));
                t4lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));
                t4l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S86", "Planned"), IL8NHelper._getstring(category, "S83", "Yes")));
                t4lc.Add(new KeyValuePair<string, string>(YELLOWBG_BROWNTEXT_BOLD, BOLD_BLACK_VCENTER));
                t4lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));
                t4l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S87", "Not Applicable"), IL8NHelper._getstring(category, "S82", "No")));
                t4lc.Add(new KeyValuePair<string, string>(GRAYBG_BLACKTEXT_BOLD, BOLD_BLACK_VCENTER));
                t4lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));
                var table4 = GetFastDictTableDod2Col(15, 14, t4l, t4lc, t4lr);
                doc.Body.Add(table4);
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S88", "Below is an overview of NIST 800-171 control implementation status associated with each security requirement for the system assessed."));

                // Section 3 starts on a new page. Each family then gets a level-2 heading, which
                // AddH2 bookmarks for the table of contents, followed by its four-column table.
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                // 3.1 - Access Control
                AddH2(doc, IL8NHelper._getstring(category, "S11", "3.1 - Access Control"));
                AddEmptyPara(doc);
                // The table is built from the same PlanRow objects that fed the totals above, so
                // the family total row it prints equals acafv.
                doc.Body.Add(GetFastDictDod4ColTable(accessControlRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.2 - Awareness and Training
                AddH2(doc, IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(awarenessAndTrainingRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.3 - Audit and Accountability
                AddH2(doc, IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(auditAndAccountabilityRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.4 - Configuration Management
                AddH2(doc, IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(configurationManagementRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.5 - Identification and Authentication
                AddH2(doc, IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(identificationAndAuthenticationRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.6 - Incident Response
                AddH2(doc, IL8NHelper._getstring(category, "S16", "3.6 - Incident Response"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(incidentResponseRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.7 - Maintenance
                AddH2(doc, IL8NHelper._getstring(category, "S17", "3.7 - Maintenance"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(maintenanceRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.8 - Media Protection
                AddH2(doc, IL8NHelper._getstring(category, "S18", "3.8 - Media Protection"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(mediaProtectionRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.9 - Personnel Security
                AddH2(doc, IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(personnelSecurityRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.10 - Physical Protection
                AddH2(doc, IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(physicalProtectionRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.11 - Risk Management
                AddH2(doc, IL8NHelper._getstring(category, "S21", "3.11 - Risk Management"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(riskManagementRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.12 - Security Assessment
                AddH2(doc, IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(securityAssessmentRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.13 - System and Communications Protection
                AddH2(doc, IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(systemAndCommunicationsProtectionRows));
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // 3.14 - System and Information Integrity
                AddH2(doc, IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity"));
                AddEmptyPara(doc);
                doc.Body.Add(GetFastDictDod4ColTable(systemAndInformationIntegrityRows));


                // Section 4 reports how many of the 110 requirements count as implemented.
                OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S215", "4 - Number of NIST 800-171 Security Requirements Implemented"));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S216", "Below is a summary of the number of NIST 800-171 security requirements that have been identified as being implemented based upon the NIST SP 800-171 DoD Assessment process."));
                AddEmptyPara(doc);

                var t5l = new List<KeyValuePair<string, string>>();
                var t5lc = new List<KeyValuePair<string, string>>();
                var t5lr = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();
                // The text is count, localized ' out of ', maximum, for example '97 out of 110'.
                // The blue key selector falls to the fallback branch, and the value is printed
                // bold black.
                var ssru = adizm.ToString() + IL8NHelper._getstring(category, "S218", " out of ") + cvd.ToString();
                t5l.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S217", "Number of Security Requirements Implemented"), ssru));
                t5lc.Add(new KeyValuePair<string, string>(blueHex, BOLD_BLACK_VCENTER));
                t5lr.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));
                var table5 = GetFastDictTableDod2Col(22, 14, t5l, t5lc, t5lr);
                doc.Body.Add(table5);

                // The file name depends on the kind of standard; the finished document is handed
                // to pcm under that name.
                var fileNamePart = reportVariables.GetReportFilenameNoExtension();
                pcm.SaveChunk(doc, fileNamePart);
            }
            catch (Exception ex)
            {
                // Any exception during construction is logged as text and swallowed. The partly
                // built document is not saved, so no chunk exists for this standard.
                NetworkAssessment.Util.ReportLogger.Log(ex.ToString());
            }

            // Restores the culture captured on entry; this line runs after both the normal path
            // and the logged-exception path.
            System.Threading.Thread.CurrentThread.CurrentCulture = prev;
        }

        /// <summary>
        /// Returns the name of the system security plan for the kind of standard, checking in the
        /// same order as the filter in GenerateDocumentBytes. A standard of none of the four kinds
        /// gets an empty string, and that empty run is then included in the section 2.1 sentence.
        /// </summary>
        public string GetSystemSecurityPlanText(DoDAssessmentVariables reportVariables)
        {
            string retString = "";
            if (reportVariables.standard.IsCmmc20Level2())
            {
                retString = IL8NHelper._getstring(category, "S44000", "CMMC 2.0 - Level 2 System Security Plan");
            }
            else if (reportVariables.standard.IsCmmc213Level2())
            {
                retString = IL8NHelper._getstring(category, "S224", "CMMC 2.13 - Level 2 System Security Plan");
            }
            else if (reportVariables.standard.IsNist800171())
            {
                retString = IL8NHelper._getstring(category, "S44001", "NIST 800-171 System Security Plan");
            }
            else if (reportVariables.standard.IsNist800171A())
            {
                retString = IL8NHelper._getstring(category, "S44002", "NIST 800-171A System Security Plan");
            }
            return retString;
        }
        /// <summary>
        /// Same branching as GetSystemSecurityPlanText, returning the assessment report name
        /// instead; any other kind of standard gets an empty string.
        /// </summary>
        public string GetAssessmentReportText(DoDAssessmentVariables reportVariables)
        {
            string retString = "";
            if (reportVariables.standard.IsCmmc20Level2())
            {
                retString = IL8NHelper._getstring(category, "S440000", "CMMC 2.0 - Level 2 Assessment Report");
            }
            else if (reportVariables.standard.IsCmmc213Level2())
            {
                retString = IL8NHelper._getstring(category, "S225", "CMMC 2.13 - Level 2 Assessment Report");
            }
            else if (reportVariables.standard.IsNist800171())
            {
                retString = IL8NHelper._getstring(category, "S440010", "NIST 800-171 Assessment Report");
            }
            else if (reportVariables.standard.IsNist800171A())
            {
                retString = IL8NHelper._getstring(category, "S440020", "NIST 800-171A Assessment Report");
            }
            return retString;
        }
        /// <summary>
        /// Maps one requirement to a PlanRow in three steps: find the requirement record for the
        /// standard, derive a status from its Response and, where relevant, from the POA&amp;M,
        /// then turn the status and point values into a signed deduction. The row keeps only
        /// controlNumber, the status and the deduction; DodComment starts empty for the caller to
        /// fill.
        /// </summary>
        public PlanRow CreateRow(int dodPointValue, string controlFamily, string controlNumber, DoDAssessmentVariables reportVariables, string cmmcReq, string nistReq, int partialDodPointValue = 0, string cmmc213Requirement = "")
        {
            AssessmentRequirementsItem req = new AssessmentRequirementsItem();
            // The id searched depends on the standard. CMMC 2.13 uses cmmc213Requirement when it
            // is given and cmmcReq otherwise, CMMC 2.0 always uses cmmcReq, and both NIST kinds
            // use nistReq. If ids repeat, the first match wins.
            if (reportVariables.standard.IsCmmc213Level2())
            {
                if (!String.IsNullOrEmpty(cmmc213Requirement))
                {
                    req = reportVariables.requirements.Where(x => x.RequirementObj.RequirementId == cmmc213Requirement).FirstOrDefault();
                }
                else
                {
                    req = reportVariables.requirements.Where(x => x.RequirementObj.RequirementId == cmmcReq).FirstOrDefault();
                }
            }
            else if (reportVariables.standard.IsCmmc20Level2())
            {
                req = reportVariables.requirements.Where(x => x.RequirementObj.RequirementId == cmmcReq).FirstOrDefault();
            }
            else if (reportVariables.standard.IsNist800171() || reportVariables.standard.IsNist800171A())
            {
                req = reportVariables.requirements.Where(x => x.RequirementObj.RequirementId == nistReq).FirstOrDefault();
            }
            // A requirement absent from the assessment gets a placeholder whose Response 'N/A'
            // matches none of the checks below, so it ends as Not Applicable with no deduction.
            if (req == null)
            {
                req = new AssessmentRequirementsItem();
                req.Response = "N/A";
            }

            string controlImplementationStatus;
            int resultDodPointValue = 0;
            // Addressed is taken at face value as Implemented, without looking at linked controls
            // or the POA&M.
            if (req.Response.Equals("Addressed"))
            {
                controlImplementationStatus = implementedString();
            }
            else if (req.Response.Equals("Addressed by Controls"))
            {
                // For Addressed by Controls the status comes from the answers of the linked
                // controls; an empty control list means Not Implemented.
                if (req.Controls.Any())
                {
                    int implementedCount = 0, notImplementedCount = 0;
                    // Only the exact answer 'Yes, Fully' counts as implemented. Any other answer,
                    // including partial ones, is counted as not implemented.
                    foreach (var aci in req.Controls)
                    {
                        if (aci.Response == "Yes, Fully")
                        {
                            implementedCount++;
                        }
                        else
                        {
                            notImplementedCount++;
                        }
                    }
                    if (notImplementedCount > 0)
                    {
                        if (reportVariables.poam.ControlIssues != null)
                        {
                            foreach (var requirement in req.Controls)
                            {
                                var controlIssue = reportVariables.poam.ControlIssues.Where(x => x.Id == requirement.Control).FirstOrDefault();
                                if (controlIssue == null) controlIssue = new ControlIssue();
                                if (controlIssue.ScheduledCompletionDate != null)
                                {
                                    controlImplementationStatus = plannedString();
                                }
                            }
                        }

                        // With at least one control short of 'Yes, Fully', the two counts decide:
                        // some controls fully answered and some not gives Partially Implemented
                        // (for example 2 of 3), and none fully answered gives Not Implemented.
                        if (notImplementedCount > 0 && implementedCount > 0)
                        {
                            controlImplementationStatus = partiallyImplementedString();
                        }
                        else
                        {
                            controlImplementationStatus = notImplementedString();
                        }
                    }
                    else
                    {
                        // Every linked control was answered 'Yes, Fully'.
                        controlImplementationStatus = implementedString();
                    }
                }
                else controlImplementationStatus = notImplementedString();
            }
            else if (req.Response.Equals("Not Addressed"))
            {
                // Not Addressed requirements are looked up among the POA&M standards issues by
                // req.Requirement. When there is no StandardsIssues list the status is Not
                // Implemented.
                if (reportVariables.poam.StandardsIssues != null)
                {
                    var si = reportVariables.poam.StandardsIssues.Where(x => x.Id == req.Requirement).FirstOrDefault();
                    // A missing issue is replaced by a fresh StandardsIssue, so the checks below
                    // run against that type's default values instead of failing on null.
                    if (si == null) si = new StandardsIssue();
                    // Order matters: Complete or Implemented wins first, then Planned or any
                    // scheduled completion date. An issue marked Not Applicable or Partially
                    // Implemented that also carries a date is therefore reported as Planned.
                    if (si.ImplementationStatus == "Complete" || si.ImplementationStatus == "Implemented")
                    {
                        controlImplementationStatus = implementedString();
                    }
                    else if (si.ImplementationStatus == "Planned" || si.ScheduledCompletionDate != null)
                    {
                        controlImplementationStatus = plannedString();
                    }
                    else if (si.ImplementationStatus == "Not Applicable")
                    {
                        controlImplementationStatus = notApplicableString();
                    }
                    else if (si.ImplementationStatus == "Partially Implemented")
                    {
                        controlImplementationStatus = partiallyImplementedString();
                    }
                    else controlImplementationStatus = notImplementedString();
                }
                else controlImplementationStatus = notImplementedString();
            }
            else
            {
                // Any other Response, including the 'N/A' placeholder for missing requirements,
                // becomes Not Applicable and never deducts.
                controlImplementationStatus = notApplicableString();
            }

            // Deduction step: the full value for Not Implemented or Planned, the partial value
            // only for Partially Implemented with partialDodPointValue above 0, and 0 otherwise.
            // Examples: value 5 and Planned gives -5; value 5 with partial 3 and Partially
            // Implemented gives -3; value 3 with no partial and Partially Implemented gives 0. The
            // -9999 sentinel skips all of this.
            if (!(dodPointValue == -9999))
            {
                if (controlImplementationStatus.Equals(notImplementedString()) || controlImplementationStatus.Equals(plannedString()))
                {
                    // deduct points referenced above in parameter for this controls point value
                    resultDodPointValue = 0 - dodPointValue;
                }
                else if (controlImplementationStatus.Equals(partiallyImplementedString()) && partialDodPointValue > 0)
                {
                    // deduct points referenced above in parameter for this controls point value
                    resultDodPointValue = 0 - partialDodPointValue;
                }
            }

            // Status strings come from the localized helpers, so the later Equals checks in
            // GenerateDocument and GetFastDictDod4ColTable compare them against the same lookups.
            var row = new PlanRow(resultDodPointValue, controlNumber, controlImplementationStatus);
            return row;
        }

        /// <summary>
        /// Writes the report title as a bookmarked heading, then a table of contents. With report
        /// modernization on, top-level entries are numbered and carry their subsections as pairs of
        /// bookmark id and text. Otherwise each entry is a hyperlink line indented 0 for sections
        /// and 1 for subsections. Both paths link to bookmark ids derived from heading text, so a
        /// link resolves only when its text converts to the same id as its heading.
        /// </summary>
        public static void TableOfContents(WordDocument doc)
        {
            AddH1(doc, IL8NHelper._getstring(category, "S3", "NIST SP 800-171 DoD Assessment Score Report"));
            AddEmptyPara(doc);
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The list is reused: it is cleared after the section 2 subsections are handed
                // over and then refilled for section 3. Sections 1 and 4 pass no subsections.
                List<KeyValuePair<string, string>> l = new List<KeyValuePair<string, string>>();

                // Numbered entries get ids built from the number and the title, so 1 and
                // 'Overview' target the bookmark for '1 - Overview'.
                AddBookmarkHyperlink(doc, 1, IL8NHelper._getstring(category, "S220", "Overview"));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S7", "2.1 - DoD Assessment Score Determination")), IL8NHelper._getstring(category, "S7", "2.1 - DoD Assessment Score Determination")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S8", "2.2 - NIST SP 800-171 DoD Assessment Score")), IL8NHelper._getstring(category, "S8", "2.2 - NIST SP 800-171 DoD Assessment Score")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S9", "2.3 - Accumulated Security Control Point Value Deductions by NIST 800-171 Control Family")), IL8NHelper._getstring(category, "S9", "2.3 - Accumulated Security Control Point Value Deductions by NIST 800-171 Control Family")));
                AddBookmarkHyperlink(doc, 2, IL8NHelper._getstring(category, "S221", "Assessment Methodology and NIST SP 800-171 DoD Assessment Scoring"), l);
                l.Clear();

                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S11", "3.1 - Access Control")), IL8NHelper._getstring(category, "S11", "3.1 - Access Control")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training")), IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability")), IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management")), IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication")), IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S16", "3.6 - Incident Response")), IL8NHelper._getstring(category, "S16", "3.6 - Incident Response")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S17", "3.7 - Maintenance")), IL8NHelper._getstring(category, "S17", "3.7 - Maintenance")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S18", "3.8 - Media Protection")), IL8NHelper._getstring(category, "S18", "3.8 - Media Protection")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security")), IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection")), IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S21", "3.11 - Risk Management")), IL8NHelper._getstring(category, "S21", "3.11 - Risk Management")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment")), IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection")), IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection")));
                l.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity")), IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity")));
                AddBookmarkHyperlink(doc, 3, IL8NHelper._getstring(category, "S222", "System Security Requirements and Scoring"), l);

                AddBookmarkHyperlink(doc, 4, IL8NHelper._getstring(category, "S223", "Number of NIST 800-171 Security Requirements Implemented"));
            }
            else
            {
                // Legacy layout: an empty prefix text, the full numbered title as link text, and
                // an indent level of 0 or 1.
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S5", "1 - Overview"), 0);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S6", "2 - Assessment Methodology and NIST SP 800-171 DoD Assessment Scoring"), 0);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S7", "2.1 - DoD Assessment Score Determination"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S8", "2.2 - NIST SP 800-171 DoD Assessment Score"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S9", "2.3 - Accumulated Security Control Point Value Deductions by NIST 800-171 Control Family"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S10", "3 - System Security Requirements and Scoring"), 0);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S11", "3.1 - Access Control"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S16", "3.6 - Incident Response"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S17", "3.7 - Maintenance"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S18", "3.8 - Media Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S21", "3.11 - Risk Management"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S215", "4 - Number of NIST 800-171 Security Requirements Implemented"), 0);
            }
        }

        /// <summary>
        /// An Implemented Control Implementation Status
        /// </summary>
        public static string implementedString()
        {
            // Every status comparison in this class goes through these helpers, so a row's status
            // and the string it is compared with always come from the same lookup.
            return IL8NHelper._getstring("CM GRC NIST SP 800-171 DoD Assessment Score Report", "S84", "Implemented");
        }
        public static string implementedStarString()
        {
            // Implemented with a trailing asterisk. GetFastDictDod4ColTable styles it like
            // Implemented; CreateRow does not produce it.
            return IL8NHelper._getstring("CM GRC NIST SP 800-171 DoD Assessment Score Report", "S84", "Implemented") + "*";
        }

        /// <summary>
        /// A Partially Implemented Control Implementation Status
        /// </summary>
        public static string partiallyImplementedString()
        {
            return IL8NHelper._getstring("CM GRC NIST SP 800-171 DoD Assessment Score Report", "S219", "Partially Implemented");
        }

        /// <summary>
        /// A Not Implemented Control Implementation Status
        /// </summary>
        public static string notImplementedString()
        {
            return IL8NHelper._getstring("CM GRC NIST SP 800-171 DoD Assessment Score Report", "S85", "Not Implemented");
        }

        /// <summary>
        /// A Planned Control Implementation Status
        /// </summary>
        public static string plannedString()
        {
            return IL8NHelper._getstring("CM GRC NIST SP 800-171 DoD Assessment Score Report", "S86", "Planned");
        }

        /// <summary>
        /// A Not Applicable Control Implementation Status
        /// </summary>
        public static string notApplicableString()
        {
            return IL8NHelper._getstring("CM GRC NIST SP 800-171 DoD Assessment Score Report", "S87", "Not Applicable");
        }

        /// <summary>
        /// Builds a two-column bordered table from the three parallel lists, one row per index. The
        /// key selector picks a named key style or is otherwise used as a hex shade with white
        /// text. The value selector picks a named value style, a numeric style that reacts to
        /// negative values, or is otherwise used as a hex shade. Empty input returns a table with
        /// its width set but no rows.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table GetFastDictTableDod2Col(int leftColWidth, int rightColWidth, List<KeyValuePair<string, string>> leftAndRightColKvps, List<KeyValuePair<string, string>> leftAndRightColKvpsColors, List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>> leftAndRightColKvpsAligns)
        {
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            // The table width in the library's percent unit is the sum of the two column widths;
            // for example 22 + 7 gives 29.
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, leftColWidth + rightColWidth);

            if (leftAndRightColKvps.Count == 0)
            {
                return table;
            }

            int[] widths = { leftColWidth, rightColWidth };
            // All three lists are read at index i, so the colors and alignments lists must be at
            // least as long as the label list or indexing throws.
            for (int i = 0; i < leftAndRightColKvps.Count; i++)
            {
                var kv = leftAndRightColKvps[i];
                var colors = leftAndRightColKvpsColors[i];
                var aligns = leftAndRightColKvpsAligns[i];
                var row = new Independentsoft.Office.Word.Tables.Row();
                var key = kv.Key;
                var val = kv.Value;

                Paragraph k1 = null;
                Independentsoft.Office.Word.Tables.Cell k = null;

                // Key text is created with CreateParagraph's flag on. The per-row alignment then
                // replaces the left alignment passed in.
                k1 = OfficeWordAPIUtil.CreateParagraph(key, HorizontalAlignmentType.Left, true);
                k1.HorizontalTextAlignment = aligns.Key;
                k = OfficeWordAPIUtil.CreateCell(k1, widths[0]);

                // WHITEBG_BLACKTEXT turns boldness off again and adds no shading, giving plain
                // black labels.
                if (colors.Key.Equals(WHITEBG_BLACKTEXT))
                {
                    OfficeWordAPIUtil.SetCellTextColor(k, "black");
                    OfficeWordAPIUtil.SetCellTextBoldness(k, false);
                }
                else if (colors.Key.Equals(BLUEHEX_WHITETEXT_BOLD_VCENTER))
                {
                    OfficeWordAPIUtil.SetCellTextColor(k, "white");
                    OfficeWordAPIUtil.SetCellTextBoldness(k, true);
                    OfficeWordAPIUtil.SetCellShadeHex(k, blueHex);
                    k.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Key.Equals(GREENBG_GREENTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(k, iowColorDarkGreen);
                    OfficeWordAPIUtil.SetCellTextBoldness(k, true);
                    OfficeWordAPIUtil.SetCellShadeHex(k, greenHighlightHex);
                    k.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Key.Equals(REDBG_REDTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(k, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(k, true);
                    OfficeWordAPIUtil.SetCellShadeHex(k, redHighlightHex);
                    k.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Key.Equals(ORANGEBG_BROWNTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(k, iowColorBrownForOrange);
                    OfficeWordAPIUtil.SetCellTextBoldness(k, true);
                    OfficeWordAPIUtil.SetCellShadeHex(k, orangeHighlightHex);
                    k.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Key.Equals(YELLOWBG_BROWNTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(k, iowColorBrown);
                    OfficeWordAPIUtil.SetCellTextBoldness(k, true);
                    OfficeWordAPIUtil.SetCellShadeHex(k, yellowHighlightHex);
                    k.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Key.Equals(GRAYBG_BLACKTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(k, "black");
                    OfficeWordAPIUtil.SetCellTextBoldness(k, true);
                    OfficeWordAPIUtil.SetCellShadeHex(k, grayHighlightHex);
                    k.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else
                {
                    // Fallback: the selector itself is used as a hex shade, which is how the
                    // blueHex and lightBlueHex keys reach here; the text is set to white.
                    OfficeWordAPIUtil.SetCellTextColor(k, "white");
                    OfficeWordAPIUtil.SetCellShadeHex(k, colors.Key);
                }
                row.Add(k);

                Paragraph v1 = null;
                Independentsoft.Office.Word.Tables.Cell v = null;

                // Value text is created with the flag off, the opposite of the key text, and
                // colored black before the style branches add to it.
                v1 = OfficeWordAPIUtil.CreateParagraph(val, HorizontalAlignmentType.Left, false);
                v1.HorizontalTextAlignment = aligns.Value;
                v = OfficeWordAPIUtil.CreateCell(v1, widths[1]);
                OfficeWordAPIUtil.SetCellTextColor(v, "black");

                // ddvi stays 0 unless the selector contains CALCULATE_NUMERIC and the text parses
                // as an integer. Text that fails to parse is treated as 0, so it is never flagged
                // as negative.
                int ddvi = 0;
                if (colors.Value.Contains("CALCULATE_NUMERIC"))
                {
                    try { ddvi = int.Parse(val); } catch (Exception) { }
                }

                // The three numeric styles differ only in how a negative value is flagged: red
                // text, bold red text, or redHighlightHex shading. Zero and positive values keep
                // black text in all three.
                if (colors.Value.Equals(CALCULATE_NUMERIC_HEX_VCENTER))
                {
                    if (ddvi < 0)
                    {
                        OfficeWordAPIUtil.SetCellTextColor(v, "red");
                    }
                    v.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Value.Equals(CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER))
                {
                    if (ddvi < 0)
                    {
                        OfficeWordAPIUtil.SetCellTextColor(v, "red");
                        OfficeWordAPIUtil.SetCellTextBoldness(v, true);
                    }
                    v.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Value.Equals(CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER))
                {
                    if (ddvi < 0)
                    {
                        OfficeWordAPIUtil.SetCellShadeHex(v, redHighlightHex);
                    }
                    v.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Value.Equals(BOLD_BLACK_VCENTER))
                {
                    OfficeWordAPIUtil.SetCellTextColor(v, "black");
                    OfficeWordAPIUtil.SetCellTextBoldness(v, true);
                    v.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Value.Equals(BLUEHEX_WHITETEXT_BOLD_VCENTER))
                {
                    OfficeWordAPIUtil.SetCellTextColor(v, "white");
                    OfficeWordAPIUtil.SetCellTextBoldness(v, true);
                    OfficeWordAPIUtil.SetCellShadeHex(v, blueHex);
                    v.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Value.Equals(LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER))
                {
                    OfficeWordAPIUtil.SetCellTextColor(v, "white");
                    OfficeWordAPIUtil.SetCellTextBoldness(v, true);
                    OfficeWordAPIUtil.SetCellShadeHex(v, lightBlueHex);
                    v.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (colors.Key.Equals(WHITEBG_BLACKTEXT))
                {
                    OfficeWordAPIUtil.SetCellTextColor(k, "black");
                }
                else
                {
                    // Any other value selector is used directly as a hex shade for the value cell.
                    OfficeWordAPIUtil.SetCellShadeHex(v, colors.Value);
                    v.VerticalAlignment = VerticalAlignmentType.Center;
                }
                row.Add(v);
                // Borders and padding are added to both cells and the row is appended to the
                // table.
                AddColoredRowToDodLeftRightColTable(table, row);
            }

            return table;
        }


        /// <summary>
        /// Gives every cell in the row equal paragraph spacing above and below, equal left and
        /// right cell margins in dxa, and black single borders on all four sides, then appends the
        /// row to the table and returns it. Each item in a cell's content is cast to Paragraph, so
        /// cells passed here must contain only paragraphs.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddColoredRowToDodLeftRightColTable(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row)
        {
            var c1 = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
            foreach (var cell in row.Content)
            {
                // The same value is used for paragraph spacing and for the dxa cell margins.
                int borderSize = 113;
                foreach (Independentsoft.Office.Word.Paragraph p2 in cell.Content)
                {
                    p2.Spacing = new Independentsoft.Office.Word.Spacing();
                    p2.Spacing.Before = borderSize;
                    p2.Spacing.After = borderSize;
                }

                cell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, borderSize);
                cell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, borderSize);
                cell.TopBorder = new Independentsoft.Office.Word.TopBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);
                cell.TopBorder.Color = c1;
                cell.LeftBorder = new Independentsoft.Office.Word.LeftBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);
                cell.LeftBorder.Color = c1;
                cell.BottomBorder = new Independentsoft.Office.Word.BottomBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);
                cell.BottomBorder.Color = c1;
                cell.RightBorder = new Independentsoft.Office.Word.RightBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);
                cell.RightBorder.Color = c1;
            }

            table.Add(row);
            return row;
        }

        /// <summary>
        /// Builds the requirement table for one control family: a blue header row, one row per
        /// PlanRow in list order, and a blue total row summing the deductions. Column widths 39,
        /// 13, 9 and 39 add up to the table width of 100 in the library's percent unit. An empty
        /// list returns the table with no rows at all, not even the header.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table GetFastDictDod4ColTable(List<PlanRow> prs)
        {
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);

            if (prs.Count == 0)
            {
                return table;
            }

            int[] widths = { 39, 13, 9, 39 };

            Paragraph[] ps = new Paragraph[4];
            ps[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S89", "Security Requirement"), HorizontalAlignmentType.Center, true);
            ps[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S90", "Control Implementation Status"), HorizontalAlignmentType.Center, true);
            ps[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Control Point Value Deducted"), HorizontalAlignmentType.Center, true);
            ps[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Comments (DoD Supplied Guidance)"), HorizontalAlignmentType.Center, true);

            Independentsoft.Office.Word.Tables.Row cs = new Independentsoft.Office.Word.Tables.Row();
            // Header cells are built by index, each caption paired with the width at the same
            // position, with blue shading, white bold text and vertical centering.
            for (int j = 0; j < ps.Length; j++)
            {
                var cell = OfficeWordAPIUtil.CreateCell(ps[j], widths[j]);
                OfficeWordAPIUtil.SetCellTextColor(cell, "white");
                OfficeWordAPIUtil.SetCellTextBoldness(cell, true);
                OfficeWordAPIUtil.SetCellShadeHex(cell, blueHex);
                cell.VerticalAlignment = VerticalAlignmentType.Center;
                cs.Add(cell);
            }
            // The Header flag on this row is set to False, so it is not marked as a table header
            // row.
            cs.Header = Independentsoft.Office.ExtendedBoolean.False;
            AddColoredRowToDodLeftRightColTable(table, cs);

            foreach (var pr in prs)
            {
                var row = new Independentsoft.Office.Word.Tables.Row();
                string ColBControlNumber = pr.ColBControlNumber;

                string ColCControlImplementationStatus = pr.ColCControlImplementationStatus;
                string ColDResultDodPointValue = pr.ResultDodPointValue.ToString();
                string ColEDodComment = pr.DodComment;

                // Not Applicable rows show the NA marker from the POA&M report in place of their
                // numeric value, which is 0 for every such row.
                if (ColCControlImplementationStatus.Equals(notApplicableString()))
                {
                    ColDResultDodPointValue = CMMCCUIPlanofActionandMilestonesReport.NAString();
                }

                // Some of the Control Number Column have Actual Control Control Numbers in them like NIST 800-171 3.1.3 (NIST). These require bold fonts and other formatting options.

                Paragraph k21 = null;
                Independentsoft.Office.Word.Tables.Cell k2 = null;
                string cncOriginal = ColBControlNumber;
                string cnc = cncOriginal;
                string cncpost = "";
                // Text containing a colon is split at the first one: '3.1.8: Limit unsuccessful
                // logon attempts.' becomes a bold '3.1.8:' paragraph followed by a plain ' Limit
                // unsuccessful logon attempts.' run. Text without a colon becomes a single plain
                // paragraph.
                if (ColBControlNumber.Contains(":"))
                {
                    var index = cncOriginal.IndexOf(':');
                    cnc = cncOriginal.Substring(0, index + 1);
                    cncpost = cncOriginal.Substring(index + 1);
                    k21 = OfficeWordAPIUtil.CreateParagraph(cnc, HorizontalAlignmentType.Left, true);
                    var cncpostrun = new Run(cncpost);
                    k21.Add(cncpostrun);
                }
                else
                {
                    k21 = OfficeWordAPIUtil.CreateParagraph(ColBControlNumber, HorizontalAlignmentType.Left, false);
                }
                k2 = OfficeWordAPIUtil.CreateCell(k21, widths[0]);
                OfficeWordAPIUtil.SetCellTextColor(k2, "black");
                row.Add(k2);

                Paragraph v31 = null;
                Independentsoft.Office.Word.Tables.Cell v3c = null;
                v31 = OfficeWordAPIUtil.CreateParagraph(ColCControlImplementationStatus, HorizontalAlignmentType.Center, true);
                v3c = OfficeWordAPIUtil.CreateCell(v31, widths[1]);
                // Status cells are colored by matching the localized status strings. A status that
                // matches none of them keeps only its default paragraph formatting.
                if (ColCControlImplementationStatus.Equals(implementedString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(v3c, iowColorDarkGreen);
                    OfficeWordAPIUtil.SetCellTextBoldness(v3c, true);
                    OfficeWordAPIUtil.SetCellShadeHex(v3c, greenHighlightHex);
                    v3c.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (ColCControlImplementationStatus.Equals(implementedStarString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(v3c, iowColorDarkGreen);
                    OfficeWordAPIUtil.SetCellTextBoldness(v3c, true);
                    OfficeWordAPIUtil.SetCellShadeHex(v3c, greenHighlightHex);
                    v3c.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (ColCControlImplementationStatus.Equals(notImplementedString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(v3c, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(v3c, true);
                    OfficeWordAPIUtil.SetCellShadeHex(v3c, redHighlightHex);
                    v3c.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (ColCControlImplementationStatus.Equals(partiallyImplementedString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(v3c, iowColorBrownForOrange);
                    OfficeWordAPIUtil.SetCellTextBoldness(v3c, true);
                    OfficeWordAPIUtil.SetCellShadeHex(v3c, orangeHighlightHex);
                    v3c.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (ColCControlImplementationStatus.Equals(plannedString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(v3c, iowColorBrown);
                    OfficeWordAPIUtil.SetCellTextBoldness(v3c, true);
                    OfficeWordAPIUtil.SetCellShadeHex(v3c, yellowHighlightHex);
                    v3c.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (ColCControlImplementationStatus.Equals(notApplicableString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(v3c, "black");
                    OfficeWordAPIUtil.SetCellTextBoldness(v3c, true);
                    OfficeWordAPIUtil.SetCellShadeHex(v3c, grayHighlightHex);
                    v3c.VerticalAlignment = VerticalAlignmentType.Center;
                }
                row.Add(v3c);

                Paragraph v41 = null;
                Independentsoft.Office.Word.Tables.Cell v45 = null;
                // Deduction column shows the signed number, for example -5, or the NA marker; it
                // is centered and gets no color change even when negative.
                v41 = OfficeWordAPIUtil.CreateParagraph(ColDResultDodPointValue, HorizontalAlignmentType.Center, false);
                v45 = OfficeWordAPIUtil.CreateCell(v41, widths[2]);
                v45.VerticalAlignment = VerticalAlignmentType.Center;
                row.Add(v45);

                Paragraph v55 = null;
                Independentsoft.Office.Word.Tables.Cell v5 = null;
                // The comment column holds DodComment, which is empty for most rows.
                v55 = OfficeWordAPIUtil.CreateParagraph(ColEDodComment, HorizontalAlignmentType.Left, false);
                v5 = OfficeWordAPIUtil.CreateCell(v55, widths[3]);
                row.Add(v5);

                AddColoredRowToDodLeftRightColTable(table, row);
            }

            // The total row recomputes the family sum from the rows, with Not Applicable rows
            // contributing 0, so it matches the figure for this family in section 2.3.
            Independentsoft.Office.Word.Tables.Row row1 = new Independentsoft.Office.Word.Tables.Row();
            int counter = 0;
            foreach (var pr in prs)
            {
                counter = counter + pr.ResultDodPointValue;
            }

            string t1 = IL8NHelper._getstring(category, "S93", "Total Points to be Deducted for this Control Family");
            string t2 = "";
            string t3 = counter.ToString();
            // Only the label and the total carry text. The second and fourth cells are empty but
            // shaded the same as the rest of the row.
            string t4 = "";

            Paragraph c1 = null;
            Independentsoft.Office.Word.Tables.Cell d1 = null;
            c1 = OfficeWordAPIUtil.CreateParagraph(t1, HorizontalAlignmentType.Center, true);
            d1 = OfficeWordAPIUtil.CreateCell(c1, widths[0]);
            OfficeWordAPIUtil.SetCellTextColor(d1, "white");
            OfficeWordAPIUtil.SetCellTextBoldness(d1, true);
            OfficeWordAPIUtil.SetCellShadeHex(d1, blueHex);
            d1.VerticalAlignment = VerticalAlignmentType.Center;
            row1.Add(d1);

            Paragraph c2 = null;
            Independentsoft.Office.Word.Tables.Cell d2 = null;
            c2 = OfficeWordAPIUtil.CreateParagraph(t2, HorizontalAlignmentType.Center, true);
            d2 = OfficeWordAPIUtil.CreateCell(c2, widths[1]);
            OfficeWordAPIUtil.SetCellTextColor(d2, "white");
            OfficeWordAPIUtil.SetCellTextBoldness(d2, true);
            OfficeWordAPIUtil.SetCellShadeHex(d2, blueHex);
            d2.VerticalAlignment = VerticalAlignmentType.Center;
            row1.Add(d2);

            Paragraph c3 = null;
            Independentsoft.Office.Word.Tables.Cell d3 = null;
            c3 = OfficeWordAPIUtil.CreateParagraph(t3, HorizontalAlignmentType.Center, false);
            d3 = OfficeWordAPIUtil.CreateCell(c3, widths[2]);
            OfficeWordAPIUtil.SetCellTextColor(d3, "white");
            OfficeWordAPIUtil.SetCellTextBoldness(d3, true);
            OfficeWordAPIUtil.SetCellShadeHex(d3, blueHex);
            d3.VerticalAlignment = VerticalAlignmentType.Center;
            row1.Add(d3);

            Paragraph c4 = null;
            Independentsoft.Office.Word.Tables.Cell d4 = null;
            c4 = OfficeWordAPIUtil.CreateParagraph(t4, HorizontalAlignmentType.Left, false);
            d4 = OfficeWordAPIUtil.CreateCell(c4, widths[3]);
            OfficeWordAPIUtil.SetCellTextColor(d4, "white");
            OfficeWordAPIUtil.SetCellTextBoldness(d4, true);
            OfficeWordAPIUtil.SetCellShadeHex(d4, blueHex);
            d4.VerticalAlignment = VerticalAlignmentType.Center;
            row1.Add(d4);

            AddColoredRowToDodLeftRightColTable(table, row1);
            return table;
        }


        public static void AddH1(WordDocument doc, string text)
        {
            // The bookmark is added before the heading paragraph, with an id from
            // SurveyResults.GetBookmarkId on the heading text, the same conversion the table of
            // contents entries use.
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Legacy table of contents entry: the bookmark id is derived from the link text alone, so
        /// that text must equal the heading it points to.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string bid = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bid, hyperlinkText, nonBMText, doc, indent);
        }

        public static void AddBookmarkHyperlink(WordDocument doc, int num, string hyperlinkText, List<KeyValuePair<string, string>> subsections = null)
        {
            // Modern entry: the id is derived from num, a spaced hyphen and the text, so 4 and
            // 'Number of NIST 800-171 Security Requirements Implemented' produce the id for '4 -
            // Number of NIST 800-171 Security Requirements Implemented', the section 4 heading
            // text.
            string bid = SurveyResults.GetBookmarkId(num.ToString() + " - " + hyperlinkText);
            NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization(bid, hyperlinkText, num, doc, subsections);
        }

        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            // Bookmark ids go through SurveyResults.GetBookmarkId so that headings and links agree
            // on the same text conversion.
            OfficeWordAPIUtil.AddBookmark(NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }

        /// <summary>
        /// Builds one paragraph from the given strings, one run each, in order. A run is
        /// underlined, italicized or bolded when its exact text appears in the matching list, so
        /// every run with that text is affected; a list holding only an empty string matches only
        /// empty runs. A non-empty textColor colors every run, and with addPeriod true the shared
        /// period run is appended.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null, List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null, Boolean addPeriod = true)
        {
            Independentsoft.Office.Word.Color textColorObj = null;
            Independentsoft.Office.Word.RunContentColor textColorObj2 = null;
            if (!String.IsNullOrEmpty(textColor))
            {
                // The color object is created once and shared by every run in the paragraph.
                textColorObj = OfficeWordAPIUtil.SetColor(textColor);
                textColorObj2 = new Independentsoft.Office.Word.RunContentColor(textColorObj);
            }

            var pp = new Independentsoft.Office.Word.Paragraph();
            foreach (var run in allRuns)
            {
                var runO = new Independentsoft.Office.Word.Run(run);
                if (underlineRuns != null)
                {
                    if (underlineRuns.Contains(run))
                    {
                        runO.Underline = singleUnderline;
                    }
                }
                if (italicRuns != null)
                {
                    if (italicRuns.Contains(run))
                    {
                        runO.Italic = italicOn;
                    }
                }
                if (boldRuns != null)
                {
                    if (boldRuns.Contains(run))
                    {
                        runO.Bold = italicOn;
                    }
                }
                if (!String.IsNullOrEmpty(textColor))
                {
                    runO.Color = textColorObj2;
                }
                pp.Add(runO);
            }
            if (addPeriod)
            {
                pp.Add(periodRun);
            }
            return pp;
        }

        /// <summary>
        /// Per-standard state passed from GenerateDocumentBytes into GenerateDocument and
        /// CreateRow. The standard decides lookup ids, wording and file name, while requirements
        /// and poam decide statuses. The fields are public and assigned after construction, so
        /// requirements and poam must be set before CreateRow runs.
        /// </summary>
        public class DoDAssessmentVariables
        {
            public Standard standard;
            public string iso;
            public List<AssessmentControlItem> controls;
            public List<AssessmentRequirementsItem> requirements;
            public POAM poam;

            public DoDAssessmentVariables(Standard standard, string iso)
            {
                this.standard = standard;
                this.iso = iso;
            }

            public String GetReportFilenameNoExtension()
            {
                // CMMC standards get the standard name and variant in front of the title, joined
                // by ' - '. NIST 800-171 keeps the plain title, NIST 800-171A uses its own
                // localized title, and any other standard also falls through to the plain title.
                var reportName = IL8NHelper._getstring(category, "S3", "NIST SP 800-171 DoD Assessment Score Report");
                var name = reportName;
                if (standard.IsCmmc20Level2() || standard.IsCmmc213Level2())
                {
                    name = standard.Name + " - " + standard.Variant + " - " + reportName;
                }
                else if (standard.IsNist800171())
                {
                    name = reportName;
                }
                else if (standard.IsNist800171A())
                {
                    name = IL8NHelper._getstring(category, "S30000", "NIST SP 800-171A DoD Assessment Score Report");
                }
                return name;
            }
        }

        /// <summary>
        /// One requirement line of the section 3 tables. ResultDodPointValue is the signed
        /// deduction, 0 or negative, that every total sums. DodComment starts empty and is filled
        /// by GenerateDocument only for requirements that carry DoD guidance.
        /// </summary>
        public class PlanRow
        {
            public string ColBControlNumber = "";
            public string ColCControlImplementationStatus = "";
            public int ResultDodPointValue = 0;
            public string DodComment = "";

            public PlanRow(int resultDodPointValue, string controlNumber, string controlImplementationStatus)
            {
                ColBControlNumber = controlNumber;
                ColCControlImplementationStatus = controlImplementationStatus;
                ResultDodPointValue = resultDodPointValue;
            }
        }
    }
}
