using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Drawing;
using MindFusion.Drawing.SVG;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CMMC;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static NetworkAssessment.Reports.CMMC.CMMCAssessorChecklist;
using static NetworkAssessment.Reports.CMMC.CMMCCUIPlanofActionandMilestonesReport;


namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCDoDAssessmentScoreReport
    {


        /// <summary>
        /// Builds the whole score report into outStream: it reads worksheet answers and scan
        /// results, creates one or more plan rows per security requirement, totals their point
        /// values against a base of 110, and writes the score, per-family totals, per-requirement
        /// tables and the implemented count. Any exception is logged and swallowed, so a caller
        /// only sees that something went wrong if the stream is left unwritten.
        /// </summary>
        public void GenerateDocument(ReportTheme theme, style.IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiScans, OpenVasBuilder ovb, string[] savedServices)
        {
            IReportStyle rs = reportStyle;
            // The thread culture is captured here and put back after the try/catch, so a culture
            // change made by a helper during generation does not leak out to the caller, even when
            // generation fails.
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                OfficeWordAPIUtil ou = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cg = new ChartsAndGraphs(theme);
                WordDocument document = new WordDocument();

                // This is set before headers, the cover table and the page size are built, so
                // those steps can lay out for a landscape page.
                reportStyle.IsLandscape = true;
                PageMargins pm = OfficeWordAPIUtil.Margins;
                Section s = new Section();
                s.PageMargins = pm;
                document.Body.Section = s;
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(document);

                string ReportName = General.GetReportName();
                string ReportNameUpper = ReportName.ToUpper();
                string reportCategory = IL8NHelper._getstring(category, "S3", category);

                //This here is to set the size of the green bar portion of the cover page to fit within the single page.
                rs.HeaderPadding = 81;

                rs.SetHeadersAndFooters(document, reportCategory, ReportNameUpper);
                rs.ReportName = new List<string> { ReportName, reportCategory };  //Set ReportName for Page 1


                // The section page size comes from the style after the headers exist, so cover and
                // body use the same landscape dimensions.
                document.Body.Section.PageSize = rs.GetLandscapePageSize();

                rs.AddCoverTable(document);

                OfficeWordAPIUtil.AddPageBreak(document);

                // A non-empty message means required inputs are missing. In that case no scoring
                // is done.
                string msg = NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);

                // On missing inputs the saved document has only the cover page, a page break and
                // the red message. There is no table of contents, score or tables.
                if (msg.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(document, msg, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
                    document.Save(outStream);
                    return;
                }


                // The highest level found in the surveys decides, through HasLevel3, whether the
                // level-3 rows are built further down.
                int lvl = CalculateMaxLevel(surveys);
                TableOfContents(document, lvl, reportCategory);

                List<IssueDetail> il0 = new List<IssueDetail>();
                List<IssueDetail> il1 = new List<IssueDetail>();

                Survey.Model.Survey externalPortUseSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "External Port Use Worksheet").FirstOrDefault();
                Survey.Model.Survey antivirusSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Antivirus Verification Worksheet").FirstOrDefault();
                Survey.Model.Survey userAccessReviewSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "User Access Review Worksheet").FirstOrDefault();
                Survey.Model.Survey assetInventorySurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Asset Inventory Worksheet").FirstOrDefault();
                Survey.Model.Survey applicationInventorySurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Application Inventory Worksheet").FirstOrDefault();
                Survey.Model.Survey externalInfoSystemSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "External Information System Worksheet").FirstOrDefault();
                Survey.Model.Survey accessControlSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Access Control Worksheet").FirstOrDefault();
                Survey.Model.Survey assetManagementSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Asset Management Worksheet").FirstOrDefault();
                Survey.Model.Survey auditSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Audit and Accountability Worksheet").FirstOrDefault();
                Survey.Model.Survey awarenessSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Awareness and Training Worksheet").FirstOrDefault();
                Survey.Model.Survey configurationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Configuration Management Worksheet").FirstOrDefault();
                Survey.Model.Survey identificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Identification and Authentication Worksheet").FirstOrDefault();
                Survey.Model.Survey incidentResponseSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Incident Response Worksheet").FirstOrDefault();
                Survey.Model.Survey maintenanceSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Maintenance Worksheet").FirstOrDefault();
                Survey.Model.Survey mediaProtectionSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Media Protection Worksheet").FirstOrDefault();
                Survey.Model.Survey personnelSecuritySurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Personnel Security Worksheet").FirstOrDefault();
                Survey.Model.Survey physicalProtectionSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Physical Protection Worksheet").FirstOrDefault();
                Survey.Model.Survey recoverySurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Recovery Worksheet").FirstOrDefault();
                Survey.Model.Survey riskManagementSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Risk Management Worksheet").FirstOrDefault();
                Survey.Model.Survey securityAssessmentSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Security Assessment Worksheet").FirstOrDefault();
                Survey.Model.Survey situationalAwarenessSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Situational Awareness Worksheet").FirstOrDefault();
                Survey.Model.Survey sysCommProtectionSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Communications Protection Worksheet").FirstOrDefault();
                Survey.Model.Survey sysInfoIntegritySurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Information Integrity Worksheet").FirstOrDefault();
                Survey.Model.Survey compensatingControlSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();

                //Control family titles
                string titleAC = IL8NHelper._getstring(category, "S11", "3.1 - Access Control");
                string titleAT = IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training");
                string titleAU = IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability");
                string titleCM = IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management");
                string titleIA = IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication");
                string titleIR = IL8NHelper._getstring(category, "S16", "3.6 - Incident Response");
                string titleMA = IL8NHelper._getstring(category, "S17", "3.7 - Maintenance");
                string titleMP = IL8NHelper._getstring(category, "S18", "3.8 - Media Protection");
                string titlePS = IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security");
                string titlePE = IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection");
                string titleRM = IL8NHelper._getstring(category, "S21", "3.11 - Risk Management");
                string titleCA = IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment");
                string titleSC = IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection");
                string titleSI = IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity");

                //Security requirements
                string req3_1_1 = IL8NHelper._getstring(category, "S94", "3.1.1: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems).");
                string req3_1_2 = IL8NHelper._getstring(category, "S95", "3.1.2: Limit information system access to the types of transactions and functions that authorized users are permitted to execute.");
                string req3_1_3 = IL8NHelper._getstring(category, "S96", "3.1.3: Control the flow of CUI in accordance with approved authorizations.");
                string req3_1_4 = IL8NHelper._getstring(category, "S97", "3.1.4: Separate the duties of individuals to reduce the risk of malevolent activity without collusion.");
                string req3_1_5 = IL8NHelper._getstring(category, "S98", "3.1.5: Employ the principle of least privilege, including for specific security functions and privileged accounts.");
                string req3_1_6 = IL8NHelper._getstring(category, "S99", "3.1.6: Use non-privileged accounts or roles when accessing nonsecurity functions.");
                string req3_1_7 = IL8NHelper._getstring(category, "S100", "3.1.7: Prevent non-privileged users from executing privileged functions and audit the execution of such functions.");
                string req3_1_8 = IL8NHelper._getstring(category, "S101", "3.1.8: Limit unsuccessful logon attempts.");
                string req3_1_9 = IL8NHelper._getstring(category, "S102", "3.1.9: Provide privacy and security notices consistent with applicable CUI rules.");
                string req3_1_10 = IL8NHelper._getstring(category, "S103", "3.1.10: Use session lock with pattern-hiding displays to prevent access/viewing of data after period of inactivity.");
                string req3_1_11 = IL8NHelper._getstring(category, "S104", "3.1.11: Terminate (automatically) a user session after a defined condition.");
                string req3_1_12 = IL8NHelper._getstring(category, "S105", "3.1.12: Monitor and control remote access sessions.");
                string req3_1_13 = IL8NHelper._getstring(category, "S106", "3.1.13: Employ cryptographic mechanisms to protect the confidentiality of remote access sessions.");
                string req3_1_14 = IL8NHelper._getstring(category, "S107", "3.1.14: Route remote access via managed access control points.");
                string req3_1_15 = IL8NHelper._getstring(category, "S108", "3.1.15: Authorize remote execution of privileged commands and remote access to security-relevant information.");
                string req3_1_16 = IL8NHelper._getstring(category, "S109", "3.1.16: Authorize wireless access prior to allowing such connections.");
                string req3_1_17 = IL8NHelper._getstring(category, "S110", "3.1.17: Protect wireless access using authentication and encryption.");
                string req3_1_18 = IL8NHelper._getstring(category, "S111", "3.1.18: Control connection of mobile devices.");
                string req3_1_19 = IL8NHelper._getstring(category, "S112", "3.1.19: Encrypt CUI on mobile devices.");
                string req3_1_20 = IL8NHelper._getstring(category, "S113", "3.1.20: Verify and control/limit connections to and use of external information systems.");
                string req3_1_21 = IL8NHelper._getstring(category, "S114", "3.1.21: Limit use of organizational portable storage devices on external information systems.");
                string req3_1_22 = IL8NHelper._getstring(category, "S115", "3.1.22: Control information posted or processed on publicly accessible information systems.");
                string req3_2_1 = IL8NHelper._getstring(category, "S116", "3.2.1: Ensure that managers, systems administrators, and users of organizational information systems are made aware of the security risks associated with their activities and of the applicable policies, standards, and procedures related to the security of organizational information systems.");
                string req3_2_2 = IL8NHelper._getstring(category, "S117", "3.2.2: Ensure that organizational personnel are adequately trained to carry out their assigned information security-related duties and responsibilities.");
                string req3_2_3 = IL8NHelper._getstring(category, "S118", "3.2.3: Provide security awareness training on recognizing and reporting potential indicators of insider threat.");
                string req3_3_1 = IL8NHelper._getstring(category, "S119", "3.3.1: Create, protect, and retain information system audit records to the extent needed to enable the monitoring, analysis, investigation, and reporting of unlawful, unauthorized, or inappropriate information system activity.");
                string req3_3_2 = IL8NHelper._getstring(category, "S120", "3.3.2: Ensure that the actions of individual information system users can be uniquely traced to those users so they can be held accountable for their actions.");
                string req3_3_3 = IL8NHelper._getstring(category, "S121", "3.3.3: Review and update audited events.");
                string req3_3_4 = IL8NHelper._getstring(category, "S122", "3.3.4: Alert in the event of an audit process failure.");
                string req3_3_5 = IL8NHelper._getstring(category, "S123", "3.3.5: Use automated mechanisms to integrate and correlate audit review, analysis, and reporting processes for investigation and response to indications of inappropriate, suspicious, or unusual activity.");
                string req3_3_6 = IL8NHelper._getstring(category, "S124", "3.3.6: Provide audit reduction and report generation to support on-demand analysis and reporting.");
                string req3_3_7 = IL8NHelper._getstring(category, "S125", "3.3.7: Provide an information system capability that compares and synchronizes internal system clocks with an authoritative source to generate time stamps for audit records.");
                string req3_3_8 = IL8NHelper._getstring(category, "S126", "3.3.8: Protect audit information and audit tools from unauthorized access, modification, and deletion.");
                string req3_3_9 = IL8NHelper._getstring(category, "S127", "3.3.9: Limit management of audit functionality to a subset of privileged users.");
                string req3_4_1 = IL8NHelper._getstring(category, "S128", "3.4.1: Establish and maintain baseline configurations and inventories of organizational information systems (including hardware, software, firmware, and documentation) throughout the respective system development life cycles.");
                string req3_4_2 = IL8NHelper._getstring(category, "S129", "3.4.2: Establish and enforce security configuration settings for information technology products employed in organizational information systems.");
                string req3_4_3 = IL8NHelper._getstring(category, "S130", "3.4.3: Track, review, approve/disapprove, and audit changes to information systems.");
                string req3_4_4 = IL8NHelper._getstring(category, "S131", "3.4.4: Analyze the security impact of changes prior to implementation.");
                string req3_4_5 = IL8NHelper._getstring(category, "S132", "3.4.5: Define, document, approve, and enforce physical and logical access restrictions associated with changes to the information system.");
                string req3_4_6 = IL8NHelper._getstring(category, "S133", "3.4.6: Employ the principle of least functionality by configuring the information system to provide only essential capabilities.");
                string req3_4_7 = IL8NHelper._getstring(category, "S134", "3.4.7: Restrict, disable, and prevent the use of nonessential programs, functions, ports, protocols, and services.");
                string req3_4_8 = IL8NHelper._getstring(category, "S135", "3.4.8: Apply deny-by-exception (blacklist) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software.");
                string req3_4_9 = IL8NHelper._getstring(category, "S136", "3.4.9: Control and monitor user-installed software.");
                string req3_5_1 = IL8NHelper._getstring(category, "S137", "3.5.1: Identify information system users, processes acting on behalf of users, or devices.");
                string req3_5_2 = IL8NHelper._getstring(category, "S138", "3.5.2: Authenticate (or verify) the identities of those users, processes, or devices, as a prerequisite to allowing access to organizational information systems.");
                string req3_5_3 = IL8NHelper._getstring(category, "S139", "3.5.3: Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts.");
                string req3_5_4 = IL8NHelper._getstring(category, "S140", "3.5.4: Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts.");
                string req3_5_5 = IL8NHelper._getstring(category, "S141", "3.5.5: Prevent reuse of identifiers for a defined period.");
                string req3_5_6 = IL8NHelper._getstring(category, "S142", "3.5.6: Disable identifiers after a defined period of inactivity.");
                string req3_5_7 = IL8NHelper._getstring(category, "S143", "3.5.7: Enforce a minimum password complexity and change of characters when new passwords are created.");
                string req3_5_8 = IL8NHelper._getstring(category, "S144", "3.5.8: Prohibit password reuse for a specified number of generations.");
                string req3_5_9 = IL8NHelper._getstring(category, "S145", "3.5.9: Allow temporary password use for system logons with an immediate change to a permanent password.");
                string req3_5_10 = IL8NHelper._getstring(category, "S146", "3.5.10: Store and transmit only encrypted representation of passwords.");
                string req3_5_11 = IL8NHelper._getstring(category, "S147", "3.5.11: Obscure feedback of authentication information.");
                string req3_6_1 = IL8NHelper._getstring(category, "S148", "3.6.1: Establish an operational incident-handling capability for organizational information systems that includes adequate preparation, detection, analysis, containment, recovery, and user response activities.");
                string req3_6_2 = IL8NHelper._getstring(category, "S149", "3.6.2: Track, document, and report incidents to appropriate officials and/or authorities both internal and external to the organization.");
                string req3_6_3 = IL8NHelper._getstring(category, "S150", "3.6.3: Test the organizational incident response capability.");
                string req3_7_1 = IL8NHelper._getstring(category, "S151", "3.7.1: Perform maintenance on organizational information systems.");
                string req3_7_2 = IL8NHelper._getstring(category, "S152", "3.7.2: Provide effective controls on the tools, techniques, mechanisms, and personnel used to conduct information system maintenance.");
                string req3_7_3 = IL8NHelper._getstring(category, "S153", "3.7.3: Ensure equipment removed for off-site maintenance is sanitized of any CUI.");
                string req3_7_4 = IL8NHelper._getstring(category, "S154", "3.7.4: Check media containing diagnostic and test programs for malicious code before the media are used in the information system.");
                string req3_7_5 = IL8NHelper._getstring(category, "S155", "3.7.5: Require multifactor authentication to establish nonlocal maintenance sessions via external network connections and terminate such connections when nonlocal maintenance is complete.");
                string req3_7_6 = IL8NHelper._getstring(category, "S156", "3.7.6: Supervise the maintenance activities of maintenance personnel without required access authorization.");
                string req3_8_1 = IL8NHelper._getstring(category, "S157", "3.8.1: Protect (i.e., physically control and securely store) information system media containing CUI, both paper and digital.");
                string req3_8_2 = IL8NHelper._getstring(category, "S158", "3.8.2: Limit access to CUI on information system media to authorized users.");
                string req3_8_3 = IL8NHelper._getstring(category, "S159", "3.8.3: Sanitize or destroy information system media containing CUI before disposal or release for reuse.");
                string req3_8_4 = IL8NHelper._getstring(category, "S160", "3.8.4: Mark media with necessary CUI markings and distribution limitations.");
                string req3_8_5 = IL8NHelper._getstring(category, "S161", "3.8.5: Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas.");
                string req3_8_6 = IL8NHelper._getstring(category, "S162", "3.8.6: Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards.");
                string req3_8_7 = IL8NHelper._getstring(category, "S163", "3.8.7: Control the use of removable media on information system components.");
                string req3_8_8 = IL8NHelper._getstring(category, "S164", "3.8.8: Prohibit the use of portable storage devices when such devices have no identifiable owner.");
                string req3_8_9 = IL8NHelper._getstring(category, "S165", "3.8.9: Protect the confidentiality of backup CUI at storage locations.");
                string req3_9_1 = IL8NHelper._getstring(category, "S166", "3.9.1: Screen individuals prior to authorizing access to information systems containing CUI.");
                string req3_9_2 = IL8NHelper._getstring(category, "S167", "3.9.2: Ensure that CUI and information systems containing CUI are protected during and after personnel actions such as terminations and transfers.");
                string req3_10_1 = IL8NHelper._getstring(category, "S168", "3.10.1: Limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals.");
                string req3_10_2 = IL8NHelper._getstring(category, "S169", "3.10.2: Protect and monitor the physical facility and support infrastructure for those information systems.");
                string req3_10_3 = IL8NHelper._getstring(category, "S170", "3.10.3: Escort visitors and monitor visitor activity.");
                string req3_10_4 = IL8NHelper._getstring(category, "S171", "3.10.4: Maintain audit logs of physical access.");
                string req3_10_5 = IL8NHelper._getstring(category, "S172", "3.10.5: Control and manage physical access devices.");
                string req3_10_6 = IL8NHelper._getstring(category, "S173", "3.10.6: Enforce safeguarding measures for CUI at alternate work sites (e.g., telework sites).");
                string req3_11_1 = IL8NHelper._getstring(category, "S174", "3.11.1: Periodically assess the risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals, resulting from the operation of organizational information systems and the associated processing, storage, or transmission of CUI.");
                string req3_11_2 = IL8NHelper._getstring(category, "S175", "3.11.2: Scan for vulnerabilities in the information system and applications periodically and when new vulnerabilities affecting the system are identified.");
                string req3_11_3 = IL8NHelper._getstring(category, "S176", "3.11.3: Remediate vulnerabilities in accordance with assessments of risk.");
                string req3_12_1 = IL8NHelper._getstring(category, "S177", "3.12.1: Periodically assess the security controls in organizational information systems to determine if the controls are effective in their application.");
                string req3_12_2 = IL8NHelper._getstring(category, "S178", "3.12.2: Develop and implement plans of action designed to correct deficiencies and reduce or eliminate vulnerabilities in organizational information systems.");
                string req3_12_3 = IL8NHelper._getstring(category, "S179", "3.12.3: Monitor information system security controls on an ongoing basis to ensure the continued effectiveness of the controls.");
                string req3_12_4 = IL8NHelper._getstring(category, "S180", "3.12.4: Develop, document, and periodically update system security plans that describe system boundaries, system environments of operation, how security requirements are implemented, and the relationships with or connections to other systems.");
                string req3_13_1 = IL8NHelper._getstring(category, "S182", "3.13.1: Monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems.");
                string req3_13_2 = IL8NHelper._getstring(category, "S183", "3.13.2: Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational information systems.");
                string req3_13_3 = IL8NHelper._getstring(category, "S184", "3.13.3: Separate user functionality from information system management functionality.");
                string req3_13_4 = IL8NHelper._getstring(category, "S185", "3.13.4: Prevent unauthorized and unintended information transfer via shared system resources.");
                string req3_13_5 = IL8NHelper._getstring(category, "S186", "3.13.5: Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks.");
                string req3_13_6 = IL8NHelper._getstring(category, "S187", "3.13.6: Deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception).");
                string req3_13_7 = IL8NHelper._getstring(category, "S188", "3.13.7: Prevent remote devices from simultaneously establishing non-remote connections with the information system and communicating via some other connection to resources in external networks.");
                string req3_13_8 = IL8NHelper._getstring(category, "S189", "3.13.8: Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards.");
                string req3_13_9 = IL8NHelper._getstring(category, "S190", "3.13.9: Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity.");
                string req3_13_10 = IL8NHelper._getstring(category, "S191", "3.13.10: Establish and manage cryptographic keys for cryptography employed in the information system.");
                string req3_13_11 = IL8NHelper._getstring(category, "S192", "3.13.11: Employ FIPS-validated cryptography when used to protect the confidentiality of CUI.");
                string req3_13_12 = IL8NHelper._getstring(category, "S193", "3.13.12: Prohibit remote activation of collaborative computing devices and provide indication of devices in use to users present at the device.");
                string req3_13_13 = IL8NHelper._getstring(category, "S194", "3.13.13: Control and monitor the use of mobile code.");
                string req3_13_14 = IL8NHelper._getstring(category, "S195", "3.13.14: Control and monitor the use of Voice over Internet Protocol (VoIP) technologies.");
                string req3_13_15 = IL8NHelper._getstring(category, "S196", "3.13.15: Protect the authenticity of communications sessions.");
                string req3_13_16 = IL8NHelper._getstring(category, "S197", "3.13.16: Protect the confidentiality of CUI at rest.");
                string req3_14_1 = IL8NHelper._getstring(category, "S198", "3.14.1: Identify, report, and correct information and information system flaws in a timely manner.");
                string req3_14_2 = IL8NHelper._getstring(category, "S199", "3.14.2: Provide protection from malicious code at appropriate locations within organizational information systems.");
                string req3_14_3 = IL8NHelper._getstring(category, "S200", "3.14.3: Monitor information system security alerts and advisories and take appropriate actions in response.");
                string req3_14_4 = IL8NHelper._getstring(category, "S201", "3.14.4: Update malicious code protection mechanisms when new releases are available.");
                string req3_14_5 = IL8NHelper._getstring(category, "S202", "3.14.5: Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed.");
                string req3_14_6 = IL8NHelper._getstring(category, "S203", "3.14.6: Monitor the information system including inbound and outbound communications traffic, to detect attacks and indicators of potential attacks.");
                string req3_14_7 = IL8NHelper._getstring(category, "S204", "3.14.7: Identify unauthorized use of the information system.");

                //used issues
                List<Issue.CMMCLevel3IssueType> issuesInsecureWifi = new List<Issue.CMMCLevel3IssueType>()
                {
                    Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeInsecureWifi
                };

                //used issues
                List<Issue.CMMCLevel3IssueType> issuesLeakedProtocols = new List<Issue.CMMCLevel3IssueType>()
                {
                    Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeLeakedProtocols
                };

                //used issues
                List<Issue.CMMCLevel1IssueType> issuesAccessControlPortsHardening = new List<Issue.CMMCLevel1IssueType>()
                {
                    //Access Control
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeCompromisedPasswords,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialGenericAccountsUAR001,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeFormerEmployeeEnabledAccountUAR002,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialFormerUserswithEnabledAccountsUAR003,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeActiveLoginForEmployeeOrThirdPartyUAR004,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeDisableFormerThirdPartyAccountUAR005,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeFormerThirdPartyWithEnabledAccountUAR006,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialFormerThirdPartyWithEnabledAccountUAR007,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialTerminatedUserUAR008,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeUnauthorizedUserUAR009,


                    //Ports/Hardening
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeMissingPortJustification,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeSecurityFeaturesNotDocumented,


                    //Asset Inventory
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeUnauthorizedAsset,
                };




                //used issues
                List<Issue.CMMCLevel2IssueType> issuesValidCurrentUsers = new List<Issue.CMMCLevel2IssueType>()
                {
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeTooManyDomainAdmins
                };


                //used issues
                List<Issue.CMMCLevel2IssueType> issuesAccountLockout = new List<Issue.CMMCLevel2IssueType>()
                {
                    //Identification and Authentication
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeAccountLockoutDisabled
                };

                //used issues
                List<Issue.CMMCLevel2IssueType> issuesScreenTimeout = new List<Issue.CMMCLevel2IssueType>()
                {
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeScreenLockoutTurnedOff,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeScreenLockoutTooLong
                };

                //used issues
                List<Issue.CMMCLevel1IssueType> issuesWebContentFilter = new List<Issue.CMMCLevel1IssueType>()
                {
                    //System and Communications Protection
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeCompleteLackOfWebFiltering
                };

                //used issues
                List<Issue.CMMCLevel2IssueType> issuesDiskSpace = new List<Issue.CMMCLevel2IssueType>()
                {
                    //System and Information Integrity
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeDiskSpace
                };

                //used issues
                List<Issue.CMMCLevel2IssueType> issuesInsecurePorts = new List<Issue.CMMCLevel2IssueType>()
                {
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeInsecureListeningPorts
                };

                //used issues
                List<Issue.CMMCLevel2IssueType> issuesPasswordComplexity = new List<Issue.CMMCLevel2IssueType>()
                {
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordComplexityNotEnabled
                };


                //used issues
                List<Issue.CMMCLevel2IssueType> issuesPasswordHistory = new List<Issue.CMMCLevel2IssueType>()
                {
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordHistoryNotEnforced,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordHistorySixPasswords
                };

                //used issues
                List<Issue.CMMCLevel2IssueType> issueslistCMMCLevel2IssueTypes = new List<Issue.CMMCLevel2IssueType>()
                {
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeUnsupportedOs,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeFewSecurityPatches,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeLotsSecurityPatches,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeOSExtendedSupport,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeDHCPErrors,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeUnsupportedOffice
                };


                //used issues
                List<Issue.CMMCLevel2IssueType> issuesListNewVulnerabilities = new List<Issue.CMMCLevel2IssueType>()
                {
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityExternalVulCritical,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityExternalVulMedium,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityInternalVulCritical,
                    Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityInternalVulMedium
                };

                //used issues
                List<Issue.CMMCLevel1IssueType> issueslistCMMCLevel1IssueTypes = new List<Issue.CMMCLevel1IssueType>()
                {
                    //System and Communications Protection
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotInstalled,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotInstalled,
                };

                //used issues
                List<Issue.CMMCLevel1IssueType> issueslistCMMCLevel1IssueTypes2 = new List<Issue.CMMCLevel1IssueType>()
                {
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotUpToDate,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotUpToDate
                };

                //used issues
                List<Issue.CMMCLevel1IssueType> issueslistCMMCLevel1IssueTypesAntivirusEnabled = new List<Issue.CMMCLevel1IssueType>()
                {
                    //System and Information Integrity
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotEnabled,
                    Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotEnabled
                };







                // This one instance creates every plan row. Each Create call gets the point value
                // as its first argument and the issue type whose presence decides the row's
                // status.
                CMMCCUIPlanofActionandMilestonesReport ccc = new CMMCCUIPlanofActionandMilestonesReport();


                //Access Control
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3112 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Awareness and Training
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3122 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Audit and Accountability
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3132 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Configuration Management
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3142 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Identification and Authentication
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3152 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Incident Response
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3162 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Maintenance
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3172 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Media Protection
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3182 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Personnel Security
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3192 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Physical Protection
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3102 = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Risk Management
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3112risks = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //Security Assessment
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3122security = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //System and Communications Protection
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3132sys = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();

                //System and Information Integrity
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> plans3142sys = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();




                // When the scoring supplement worksheet is present at level 2, the requirements
                // that otherwise need level 3 get level-2 rows as well.
                bool scoringL2 = HasScoringSupplementWorksheetAndLevel2(surveys);

                // The first argument is the point value tied to the requirement; here 5. The last
                // argument lists extra issue types passed into the row, for example the account
                // and port findings for 3.1.1. Passing null means only the worksheet answer is
                // used.
                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC001 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC001, titleAC, req3_1_1, issuesAccessControlPortsHardening);
                plans3112.Add(rowAC001);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC004 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC004, titleAC, req3_1_2, null);
                plans3112.Add(rowAC004);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC020 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC020, titleAC, req3_1_3, null);
                plans3112.Add(rowAC020);



                // A requirement in a HasLevel3 block and its scoringL2 twin only get rows when
                // that condition holds. If neither holds, the requirement has no row, deducts
                // nothing and is not counted as implemented. If both hold, both blocks add rows to
                // the same family list.
                if (HasLevel3(lvl))
                {
                    // Each such requirement is built twice: once for a "No" answer and once for a
                    // "Planned" answer. AddNotImplementedPlannedRow decides what goes into the
                    // list from the pair.
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC010 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC010, titleAC, req3_1_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC010Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC010, titleAC, req3_1_4, null);
                    AddNotImplementedPlannedRow(ref plans3112, rowAC010, rowAC010Plan);

                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC010 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC010, titleAC, req3_1_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC010Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC010, titleAC, req3_1_4, null);
                    AddNotImplementedPlannedRow(ref plans3112, rowAC010, rowAC010Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC005 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC005, titleAC, req3_1_5, issuesValidCurrentUsers);
                plans3112.Add(rowAC005);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC006 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC006, titleAC, req3_1_6, null);
                plans3112.Add(rowAC006);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC011 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC011, titleAC, req3_1_7, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC011Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC011, titleAC, req3_1_7, null);
                    AddNotImplementedPlannedRow(ref plans3112, rowAC011, rowAC011Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC011 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC011, titleAC, req3_1_7, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC011Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC011, titleAC, req3_1_7, null);
                    AddNotImplementedPlannedRow(ref plans3112, rowAC011, rowAC011Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC007 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC007, titleAC, req3_1_8, issuesAccountLockout);
                plans3112.Add(rowAC007);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC002 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC002, titleAC, req3_1_9, null);
                plans3112.Add(rowAC002);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC008 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC008, titleAC, req3_1_10, issuesScreenTimeout);
                plans3112.Add(rowAC008);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC012 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC012, titleAC, req3_1_11, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC012Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC012, titleAC, req3_1_11, null);
                    AddNotImplementedPlannedRow(ref plans3112, rowAC012, rowAC012Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC012 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC012, titleAC, req3_1_11, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC012Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC012, titleAC, req3_1_11, null);
                    AddNotImplementedPlannedRow(ref plans3112, rowAC012, rowAC012Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC014 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC014, titleAC, req3_1_12, null);
                // The note is only text shown in the table. The point value of the row is still
                // whatever CreateL2Row produced.
                rowAC014.DodComment = IL8NHelper._getstring(category, "S205", "Do not subtract points if remote access not permitted");
                plans3112.Add(rowAC014);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC016 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC016, titleAC, req3_1_13, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC016Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC016, titleAC, req3_1_13, null);
                    // Both rows of the pair carry the same note, so the explanation appears
                    // whichever of the two ends up in the table.
                    rowAC016.DodComment = IL8NHelper._getstring(category, "S205", "Do not subtract points if remote access not permitted");
                    rowAC016Plan.DodComment = IL8NHelper._getstring(category, "S205", "Do not subtract points if remote access not permitted");
                    AddNotImplementedPlannedRow(ref plans3112, rowAC016, rowAC016Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC016 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC016, titleAC, req3_1_13, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC016Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC016, titleAC, req3_1_13, null);
                    rowAC016.DodComment = IL8NHelper._getstring(category, "S205", "Do not subtract points if remote access not permitted");
                    rowAC016Plan.DodComment = IL8NHelper._getstring(category, "S205", "Do not subtract points if remote access not permitted");
                    AddNotImplementedPlannedRow(ref plans3112, rowAC016, rowAC016Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC015 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC015, titleAC, req3_1_14, null);
                plans3112.Add(rowAC015);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC017 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC017, titleAC, req3_1_15, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC017Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC017, titleAC, req3_1_15, null);
                    AddNotImplementedPlannedRow(ref plans3112, rowAC017, rowAC017Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC017 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC017, titleAC, req3_1_15, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC017Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC017, titleAC, req3_1_15, null);
                    AddNotImplementedPlannedRow(ref plans3112, rowAC017, rowAC017Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC009 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC009, titleAC, req3_1_16, null);
                rowAC009.DodComment = IL8NHelper._getstring(category, "S206", "Do not subtract points if wireless access not permitted");
                plans3112.Add(rowAC009);


                if (HasLevel3(lvl))
                {
                    // Only the "No" row gets the insecure-wifi scan issues. The "Planned" row is
                    // built from the worksheet answer alone.
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC022 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC022, titleAC, req3_1_17, issuesInsecureWifi);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC022Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC022, titleAC, req3_1_17, null);
                    rowAC022.DodComment = IL8NHelper._getstring(category, "S206", "Do not subtract points if wireless access not permitted");
                    rowAC022Plan.DodComment = IL8NHelper._getstring(category, "S206", "Do not subtract points if wireless access not permitted");
                    AddNotImplementedPlannedRow(ref plans3112, rowAC022, rowAC022Plan);

                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC022 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC022, titleAC, req3_1_17, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC022Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC022, titleAC, req3_1_17, null);
                    rowAC022.DodComment = IL8NHelper._getstring(category, "S206", "Do not subtract points if wireless access not permitted");
                    rowAC022Plan.DodComment = IL8NHelper._getstring(category, "S206", "Do not subtract points if wireless access not permitted");
                    AddNotImplementedPlannedRow(ref plans3112, rowAC022, rowAC022Plan);
                }



                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC013 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC013, titleAC, req3_1_18, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC013Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC013, titleAC, req3_1_18, null);
                    rowAC013.DodComment = IL8NHelper._getstring(category, "S207", "Do not subtract points if connection of mobile devices is not permitted");
                    rowAC013Plan.DodComment = IL8NHelper._getstring(category, "S207", "Do not subtract points if connection of mobile devices is not permitted");
                    AddNotImplementedPlannedRow(ref plans3112, rowAC013, rowAC013Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC013 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC013, titleAC, req3_1_18, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC013Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC013, titleAC, req3_1_18, null);
                    rowAC013.DodComment = IL8NHelper._getstring(category, "S207", "Do not subtract points if connection of mobile devices is not permitted");
                    rowAC013Plan.DodComment = IL8NHelper._getstring(category, "S207", "Do not subtract points if connection of mobile devices is not permitted");
                    AddNotImplementedPlannedRow(ref plans3112, rowAC013, rowAC013Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC021 = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC021, titleAC, req3_1_19, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC021Plan = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAC021, titleAC, req3_1_19, null);
                    // This requirement is weighted 3 rather than 5.
                    rowAC021.DodComment = IL8NHelper._getstring(category, "S208", "Exposure limited to CUI on mobile platform");
                    rowAC021Plan.DodComment = IL8NHelper._getstring(category, "S208", "Exposure limited to CUI on mobile platform");
                    AddNotImplementedPlannedRow(ref plans3112, rowAC021, rowAC021Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC021 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC021, titleAC, req3_1_19, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC021Plan = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC021, titleAC, req3_1_19, null);
                    rowAC021.DodComment = IL8NHelper._getstring(category, "S208", "Exposure limited to CUI on mobile platform");
                    rowAC021Plan.DodComment = IL8NHelper._getstring(category, "S208", "Exposure limited to CUI on mobile platform");
                    AddNotImplementedPlannedRow(ref plans3112, rowAC021, rowAC021Plan);
                }


                // This is a level-1 row, and the web filtering scan result feeds into it.
                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC018 = ccc.CreateL1Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC018, titleAC, req3_1_20, issuesWebContentFilter);
                plans3112.Add(rowAC018);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC003 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC003, titleAC, req3_1_21, null);
                plans3112.Add(rowAC003);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAC019 = ccc.CreateL1Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC019, titleAC, req3_1_22, null);
                plans3112.Add(rowAC019);




                //Awareness and Training Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAT001 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAT001, titleAT, req3_2_1, null);
                plans3122.Add(rowAT001);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAT003 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAT003, titleAT, req3_2_2, null);
                plans3122.Add(rowAT003);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAT002 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAT002, titleAT, req3_2_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAT002Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAT002, titleAT, req3_2_3, null);
                    AddNotImplementedPlannedRow(ref plans3122, rowAT002, rowAT002Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAT002 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAT002, titleAT, req3_2_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAT002Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAT002, titleAT, req3_2_3, null);
                    AddNotImplementedPlannedRow(ref plans3122, rowAT002, rowAT002Plan);
                }



                //Audit and Accountability Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU004 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU004, titleAU, req3_3_1, null);
                plans3132.Add(rowAU004);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU001 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU001, titleAU, req3_3_2, null);
                plans3132.Add(rowAU001);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU002 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU002, titleAU, req3_3_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU002Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU002, titleAU, req3_3_3, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU002, rowAU002Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU002 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU002, titleAU, req3_3_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU002Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU002, titleAU, req3_3_3, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU002, rowAU002Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU003 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU003, titleAU, req3_3_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU003Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU003, titleAU, req3_3_4, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU003, rowAU003Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU003 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU003, titleAU, req3_3_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU003Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU003, titleAU, req3_3_4, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU003, rowAU003Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU010 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU010, titleAU, req3_3_5, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU010Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU010, titleAU, req3_3_5, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU010, rowAU010Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU010 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU010, titleAU, req3_3_5, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU010Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU010, titleAU, req3_3_5, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU010, rowAU010Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU011 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU011, titleAU, req3_3_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU011Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU011, titleAU, req3_3_6, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU011, rowAU011Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU011 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU011, titleAU, req3_3_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU011Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU011, titleAU, req3_3_6, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU011, rowAU011Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU005 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU005, titleAU, req3_3_7, null);
                plans3132.Add(rowAU005);


                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU007 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU007, titleAU, req3_3_8, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU007Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU007, titleAU, req3_3_8, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU007, rowAU007Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU007 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU007, titleAU, req3_3_8, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU007Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU007, titleAU, req3_3_8, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU007, rowAU007Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU008 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU008, titleAU, req3_3_9, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU008Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedAU008, titleAU, req3_3_9, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU008, rowAU008Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU008 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU008, titleAU, req3_3_9, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowAU008Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU008, titleAU, req3_3_9, null);
                    AddNotImplementedPlannedRow(ref plans3132, rowAU008, rowAU008Plan);
                }



                //Configuration Management Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM001 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM001, titleCM, req3_4_1, issuesDiskSpace);
                plans3142.Add(rowCM001);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM004 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM004, titleCM, req3_4_2, null);
                plans3142.Add(rowCM004);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM005 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM005, titleCM, req3_4_3, null);
                plans3142.Add(rowCM005);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM006 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM006, titleCM, req3_4_4, null);
                plans3142.Add(rowCM006);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM007 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM007, titleCM, req3_4_5, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM007Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM007, titleCM, req3_4_5, null);
                    AddNotImplementedPlannedRow(ref plans3142, rowCM007, rowCM007Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM007 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoCM007, titleCM, req3_4_5, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM007Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM007, titleCM, req3_4_5, null);
                    AddNotImplementedPlannedRow(ref plans3142, rowCM007, rowCM007Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM002 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM002, titleCM, req3_4_6, issuesInsecurePorts);
                plans3142.Add(rowCM002);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM008 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM008, titleCM, req3_4_7, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM008Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM008, titleCM, req3_4_7, null);
                    AddNotImplementedPlannedRow(ref plans3142, rowCM008, rowCM008Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM008 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoCM008, titleCM, req3_4_7, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM008Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM008, titleCM, req3_4_7, null);
                    AddNotImplementedPlannedRow(ref plans3142, rowCM008, rowCM008Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM009 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM009, titleCM, req3_4_8, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM009Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedCM009, titleCM, req3_4_8, null);
                    AddNotImplementedPlannedRow(ref plans3142, rowCM009, rowCM009Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM009 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoCM009, titleCM, req3_4_8, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM009Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM009, titleCM, req3_4_8, null);
                    AddNotImplementedPlannedRow(ref plans3142, rowCM009, rowCM009Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCM003 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM003, titleCM, req3_4_9, null);
                plans3142.Add(rowCM003);


                //Identification and Authentication Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA001 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA001, titleIA, req3_5_1, null);
                plans3152.Add(rowIA001);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA002 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA002, titleIA, req3_5_2, null);
                plans3152.Add(rowIA002);


                if (HasLevel3(lvl))
                {
                    // MFA has three outcomes with different weights: not implemented (5), partial
                    // for remote and privileged users only (3), and neither (5). Exactly one of
                    // the candidate rows below is added.
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA008 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA008, titleIA, req3_5_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA008Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA008, titleIA, req3_5_3, null);
                    rowIA008.DodComment = IL8NHelper._getstring(category, "S209", "Subtract 5 points if MFA not implemented. Subtract 3 points if implemented for remote and privileged users, but not the general user");
                    rowIA008Plan.DodComment = IL8NHelper._getstring(category, "S209", "Subtract 5 points if MFA not implemented. Subtract 3 points if implemented for remote and privileged users, but not the general user");

                    // The partial candidate is built with value 3 from the "partial" answer issue.
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA008D3 = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DPartial, titleIA, req3_5_3, null);
                    // If the partial answer was found, the row reports not implemented. It is
                    // relabelled as partially implemented so the table and the key show it that
                    // way. Its point value is whatever CreateL3Row set.
                    if (rowIA008D3.ColCControlImplementationStatus.Equals(notImplementedString()))
                    {
                        rowIA008D3.ColCControlImplementationStatus = partiallyImplementedString(); //change value
                    }

                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA008D5 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DNeither, titleIA, req3_5_3, null);
                    rowIA008D3.DodComment = IL8NHelper._getstring(category, "S209", "Subtract 5 points if MFA not implemented. Subtract 3 points if implemented for remote and privileged users, but not the general user");
                    rowIA008D5.DodComment = IL8NHelper._getstring(category, "S209", "Subtract 5 points if MFA not implemented. Subtract 3 points if implemented for remote and privileged users, but not the general user");

                    // The order is: partial wins first, then "neither", and only then the plain
                    // No/Planned pair. For example, a partial answer adds only the 3-point row, so
                    // the family never gets both 3 and 5 for this requirement.
                    if (rowIA008D3.ColCControlImplementationStatus.Equals(partiallyImplementedString()))
                    {
                        plans3152.Add(rowIA008D3);
                    }
                    else if (rowIA008D5.ColCControlImplementationStatus.Equals(notImplementedString()))
                    {
                        plans3152.Add(rowIA008D5);
                    }
                    else
                    {
                        AddNotImplementedPlannedRow(ref plans3152, rowIA008, rowIA008Plan);
                    }
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA008 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIA008, titleIA, req3_5_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA008Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA008, titleIA, req3_5_3, null);
                    rowIA008.DodComment = IL8NHelper._getstring(category, "S209", "Subtract 5 points if MFA not implemented. Subtract 3 points if implemented for remote and privileged users, but not the general user");
                    rowIA008Plan.DodComment = IL8NHelper._getstring(category, "S209", "Subtract 5 points if MFA not implemented. Subtract 3 points if implemented for remote and privileged users, but not the general user");

                    // This is the level-2 form of the same three-way MFA choice, using the NoCCW
                    // issue types.
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA008D3 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesIA008DPartial, titleIA, req3_5_3, null);
                    if (rowIA008D3.ColCControlImplementationStatus.Equals(notImplementedString()))
                    {
                        rowIA008D3.ColCControlImplementationStatus = partiallyImplementedString(); //change value
                    }

                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA008D5 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesIA008DNeither, titleIA, req3_5_3, null);
                    rowIA008D3.DodComment = IL8NHelper._getstring(category, "S209", "Subtract 5 points if MFA not implemented. Subtract 3 points if implemented for remote and privileged users, but not the general user");
                    rowIA008D5.DodComment = IL8NHelper._getstring(category, "S209", "Subtract 5 points if MFA not implemented. Subtract 3 points if implemented for remote and privileged users, but not the general user");

                    if (rowIA008D3.ColCControlImplementationStatus.Equals(partiallyImplementedString()))
                    {
                        plans3152.Add(rowIA008D3);
                    }
                    else if (rowIA008D5.ColCControlImplementationStatus.Equals(notImplementedString()))
                    {
                        plans3152.Add(rowIA008D5);
                    }
                    else
                    {
                        AddNotImplementedPlannedRow(ref plans3152, rowIA008, rowIA008Plan);
                    }
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA009 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA009, titleIA, req3_5_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA009Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA009, titleIA, req3_5_4, null);
                    AddNotImplementedPlannedRow(ref plans3152, rowIA009, rowIA009Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA009 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIA009, titleIA, req3_5_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA009Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA009, titleIA, req3_5_4, null);
                    AddNotImplementedPlannedRow(ref plans3152, rowIA009, rowIA009Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA010 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA010, titleIA, req3_5_5, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA010Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA010, titleIA, req3_5_5, null);
                    AddNotImplementedPlannedRow(ref plans3152, rowIA010, rowIA010Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA010 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIA010, titleIA, req3_5_5, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA010Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA010, titleIA, req3_5_5, null);
                    AddNotImplementedPlannedRow(ref plans3152, rowIA010, rowIA010Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA011 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA011, titleIA, req3_5_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA011Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIA011, titleIA, req3_5_6, null);
                    AddNotImplementedPlannedRow(ref plans3152, rowIA011, rowIA011Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA011 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIA011, titleIA, req3_5_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA011Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA011, titleIA, req3_5_6, null);
                    AddNotImplementedPlannedRow(ref plans3152, rowIA011, rowIA011Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA003 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA003, titleIA, req3_5_7, issuesPasswordComplexity);
                plans3152.Add(rowIA003);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA004 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA004, titleIA, req3_5_8, issuesPasswordHistory);
                plans3152.Add(rowIA004);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA005 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA005, titleIA, req3_5_9, null);
                plans3152.Add(rowIA005);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA006 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA006, titleIA, req3_5_10, null);
                rowIA006.DodComment = IL8NHelper._getstring(category, "S210", "Encrypted representations of passwords include, for example, encrypted versions of passwords and one-way cryptographic hashes of passwords");
                plans3152.Add(rowIA006);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIA007 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA007, titleIA, req3_5_11, null);
                plans3152.Add(rowIA007);


                //Incident Response Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIR001 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR001, titleIR, req3_6_1, null);
                plans3162.Add(rowIR001);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIR005 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR005, titleIR, req3_6_2, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIR005Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIR005, titleIR, req3_6_2, null);
                    AddNotImplementedPlannedRow(ref plans3162, rowIR005, rowIR005Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIR005 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIR005, titleIR, req3_6_2, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIR005Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR005, titleIR, req3_6_2, null);
                    AddNotImplementedPlannedRow(ref plans3162, rowIR005, rowIR005Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIR007 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR007, titleIR, req3_6_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIR007Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedIR007, titleIR, req3_6_3, null);
                    AddNotImplementedPlannedRow(ref plans3162, rowIR007, rowIR007Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIR007 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIR007, titleIR, req3_6_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowIR007Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR007, titleIR, req3_6_3, null);
                    AddNotImplementedPlannedRow(ref plans3162, rowIR007, rowIR007Plan);
                }



                //Maintenance Controls
                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA001 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA001, titleMA, req3_7_1, issueslistCMMCLevel2IssueTypes);
                plans3172.Add(rowMA001);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA002 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA002, titleMA, req3_7_2, null);
                plans3172.Add(rowMA002);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA005 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA005, titleMA, req3_7_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA005Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMA005, titleMA, req3_7_3, null);
                    AddNotImplementedPlannedRow(ref plans3172, rowMA005, rowMA005Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA005 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMA005, titleMA, req3_7_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA005Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA005, titleMA, req3_7_3, null);
                    AddNotImplementedPlannedRow(ref plans3172, rowMA005, rowMA005Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA006 = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA006, titleMA, req3_7_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA006Plan = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMA006, titleMA, req3_7_4, null);
                    AddNotImplementedPlannedRow(ref plans3172, rowMA006, rowMA006Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA006 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMA006, titleMA, req3_7_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA006Plan = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA006, titleMA, req3_7_4, null);
                    AddNotImplementedPlannedRow(ref plans3172, rowMA006, rowMA006Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA003 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA003, titleMA, req3_7_5, null);
                plans3172.Add(rowMA003);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMA004 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA004, titleMA, req3_7_6, null);
                plans3172.Add(rowMA004);


                //Media Protection Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP001 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP001, titleMP, req3_8_1, null);
                rowMP001.DodComment = IL8NHelper._getstring(category, "S211", "Exposure limited to CUI on media");
                plans3182.Add(rowMP001);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP002 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP002, titleMP, req3_8_2, null);
                rowMP002.DodComment = IL8NHelper._getstring(category, "S211", "Exposure limited to CUI on media");
                plans3182.Add(rowMP002);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP006 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoMP006, titleMP, req3_8_3, null);
                rowMP006.DodComment = IL8NHelper._getstring(category, "S212", "While exposure limited to CUI on media, failure to sanitize can result in continual exposure of CUI");
                plans3182.Add(rowMP006);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP004 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP004, titleMP, req3_8_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP004Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP004, titleMP, req3_8_4, null);
                    AddNotImplementedPlannedRow(ref plans3182, rowMP004, rowMP004Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP004 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMP004, titleMP, req3_8_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP004Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP004, titleMP, req3_8_4, null);
                    AddNotImplementedPlannedRow(ref plans3182, rowMP004, rowMP004Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP007 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP007, titleMP, req3_8_5, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP007Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP007, titleMP, req3_8_5, null);
                    AddNotImplementedPlannedRow(ref plans3182, rowMP007, rowMP007Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP007 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMP007, titleMP, req3_8_5, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP007Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP007, titleMP, req3_8_5, null);
                    AddNotImplementedPlannedRow(ref plans3182, rowMP007, rowMP007Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP008 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP008, titleMP, req3_8_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP008Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP008, titleMP, req3_8_6, null);
                    AddNotImplementedPlannedRow(ref plans3182, rowMP008, rowMP008Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP008 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMP008, titleMP, req3_8_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP008Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP008, titleMP, req3_8_6, null);
                    AddNotImplementedPlannedRow(ref plans3182, rowMP008, rowMP008Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP003 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP003, titleMP, req3_8_7, null);
                plans3182.Add(rowMP003);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP005 = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP005, titleMP, req3_8_8, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP005Plan = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedMP005, titleMP, req3_8_8, null);
                    AddNotImplementedPlannedRow(ref plans3182, rowMP005, rowMP005Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP005 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMP005, titleMP, req3_8_8, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP005Plan = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP005, titleMP, req3_8_8, null);
                    AddNotImplementedPlannedRow(ref plans3182, rowMP005, rowMP005Plan);
                }

                // This Media Protection row for 3.8.9 is driven by an issue type whose name
                // carries the RE prefix. It is added to the media list, so its value counts under
                // Media Protection.
                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowMP002d = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRE002, titleMP, req3_8_9, null);
                plans3182.Add(rowMP002d);


                //Personnel Security Controls                

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPS001 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPS001, titlePS, req3_9_1, null);
                plans3192.Add(rowPS001);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPS002 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPS002, titlePS, req3_9_2, null);
                plans3192.Add(rowPS002);


                //Physical Protection Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPE001 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE001, titlePE, req3_10_1, null);
                plans3102.Add(rowPE001);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPE005 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPE005, titlePE, req3_10_2, null);
                plans3102.Add(rowPE005);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPE002 = ccc.CreateL1Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE002, titlePE, req3_10_3, null);
                plans3102.Add(rowPE002);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPE003 = ccc.CreateL1Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE003, titlePE, req3_10_4, null);
                plans3102.Add(rowPE003);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPE004 = ccc.CreateL1Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE004, titlePE, req3_10_5, null);
                plans3102.Add(rowPE004);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPE006 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoPE006, titlePE, req3_10_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPE006Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedPE006, titlePE, req3_10_6, null);
                    AddNotImplementedPlannedRow(ref plans3102, rowPE006, rowPE006Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPE006 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoPE006, titlePE, req3_10_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowPE006Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedPE006, titlePE, req3_10_6, null);
                    AddNotImplementedPlannedRow(ref plans3102, rowPE006, rowPE006Plan);
                }

                //Risk Management Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowRM001 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM001, titleRM, req3_11_1, null);
                plans3112risks.Add(rowRM001);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowRM002 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM002, titleRM, req3_11_2, issuesListNewVulnerabilities);
                plans3112risks.Add(rowRM002);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowRM004 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM004, titleRM, req3_11_3, null);
                plans3112risks.Add(rowRM004);


                //Security Assessment Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCA002 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA002, titleCA, req3_12_1, null);
                plans3122security.Add(rowCA002);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCA003 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA003, titleCA, req3_12_2, null);
                plans3122security.Add(rowCA003);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCA004 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA004, titleCA, req3_12_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCA004Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedCA004, titleCA, req3_12_3, null);
                    AddNotImplementedPlannedRow(ref plans3122security, rowCA004, rowCA004Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCA004 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoCA004, titleCA, req3_12_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCA004Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedCA004, titleCA, req3_12_3, null);
                    AddNotImplementedPlannedRow(ref plans3122security, rowCA004, rowCA004Plan);
                }

                // The value passed here is not a normal weight. The status is overwritten right
                // after creation, so this row always shows as not applicable. Whatever
                // ResultDodPointValue the row holds still enters the sums below.
                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowCA001 = ccc.CreateL2Row(-9999, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA001, titleCA, req3_12_4, null);
                rowCA001.ColCControlImplementationStatus = NAString();
                // The note records that the absence of a security plan is handled as an assessment
                // finding rather than as a point deduction.
                rowCA001.DodComment = IL8NHelper._getstring(category, "S213", "The absence of a system security plan would result in a finding that 'an assessment could not be completed due to incomplete information and noncompliance with DFARS clause 252.204-7012.'");
                plans3122security.Add(rowCA001);



                //System and Communications Protection Controls
                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC016 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC016, titleSC, req3_13_1, null);
                plans3132sys.Add(rowSC016);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC004 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC004, titleSC, req3_13_2, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC004Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC004, titleSC, req3_13_2, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC004, rowSC004Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC004 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC004, titleSC, req3_13_2, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC004Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC004, titleSC, req3_13_2, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC004, rowSC004Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC005 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC005, titleSC, req3_13_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC005Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC005, titleSC, req3_13_3, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC005, rowSC005Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC005 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC005, titleSC, req3_13_3, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC005Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC005, titleSC, req3_13_3, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC005, rowSC005Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC006 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC006, titleSC, req3_13_4, issuesLeakedProtocols);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC006Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC006, titleSC, req3_13_4, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC006, rowSC006Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC006 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC006, titleSC, req3_13_4, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC006Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC006, titleSC, req3_13_4, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC006, rowSC006Plan);
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC017 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC017, titleSC, req3_13_5, null);
                plans3132sys.Add(rowSC017);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC007 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC007, titleSC, req3_13_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC007Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC007, titleSC, req3_13_6, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC007, rowSC007Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC007 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC007, titleSC, req3_13_6, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC007Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC007, titleSC, req3_13_6, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC007, rowSC007Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC008 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC008, titleSC, req3_13_7, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC008Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC008, titleSC, req3_13_7, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC008, rowSC008Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC008 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC008, titleSC, req3_13_7, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC008Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC008, titleSC, req3_13_7, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC008, rowSC008Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC009 = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC009, titleSC, req3_13_8, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC009Plan = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC009, titleSC, req3_13_8, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC009, rowSC009Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC009 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC009, titleSC, req3_13_8, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC009Plan = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC009, titleSC, req3_13_8, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC009, rowSC009Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC010 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC010, titleSC, req3_13_9, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC010Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC010, titleSC, req3_13_9, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC010, rowSC010Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC010 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC010, titleSC, req3_13_9, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC010Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC010, titleSC, req3_13_9, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC010, rowSC010Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC011 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC011, titleSC, req3_13_10, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC011Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC011, titleSC, req3_13_10, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC011, rowSC011Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC011 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC011, titleSC, req3_13_10, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC011Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC011, titleSC, req3_13_10, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC011, rowSC011Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC003 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC003, titleSC, req3_13_11, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC003Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC003, titleSC, req3_13_11, null);
                    // Cryptography scoring: 5 points when none is used, 3 when it is mostly not
                    // FIPS validated.
                    rowSC003.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");
                    rowSC003Plan.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");

                    // At level 3 only the partial outcome is checked. Otherwise the plain
                    // No/Planned pair is used.
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC003D3 = ccc.CreateL3Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesSC003DPartial, titleSC, req3_13_11, null);
                    if (rowSC003D3.ColCControlImplementationStatus.Equals(notImplementedString()))
                    {
                        rowSC003D3.ColCControlImplementationStatus = partiallyImplementedString(); //change value
                    }
                    rowSC003D3.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");
                    if (rowSC003D3.ColCControlImplementationStatus.Equals(partiallyImplementedString()))
                    {
                        plans3132sys.Add(rowSC003D3);
                    }
                    else
                    {
                        AddNotImplementedPlannedRow(ref plans3132sys, rowSC003, rowSC003Plan);
                    }
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC003 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC003, titleSC, req3_13_11, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC003Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC003, titleSC, req3_13_11, null);
                    rowSC003.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");
                    rowSC003Plan.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC003D3 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DPartial, titleSC, req3_13_11, null);
                    if (rowSC003D3.ColCControlImplementationStatus.Equals(notImplementedString()))
                    {
                        rowSC003D3.ColCControlImplementationStatus = partiallyImplementedString(); //change value
                    }

                    // At level 2 the candidates are tried in this order: partial (3), not FIPS
                    // validated, no cryptography, none, and finally the No/Planned pair. The first
                    // one matching its status is the only one added.
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC003D5 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DNotFipsValidated, titleSC, req3_13_11, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC003D52 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DNoCrypto, titleSC, req3_13_11, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC003D53 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DNone, titleSC, req3_13_11, null);
                    rowSC003D3.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");
                    rowSC003D5.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");
                    rowSC003D52.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");
                    rowSC003D53.DodComment = IL8NHelper._getstring(category, "S214", "Subtract 5 points if no cryptography is employed; 3 points if mostly not FIPS validated");
                    if (rowSC003D3.ColCControlImplementationStatus.Equals(partiallyImplementedString()))
                    {
                        plans3132sys.Add(rowSC003D3);
                    }
                    else if (rowSC003D5.ColCControlImplementationStatus.Equals(notImplementedString()))
                    {
                        plans3132sys.Add(rowSC003D5);
                    }
                    else if (rowSC003D52.ColCControlImplementationStatus.Equals(notImplementedString()))
                    {
                        plans3132sys.Add(rowSC003D52);
                    }
                    else if (rowSC003D53.ColCControlImplementationStatus.Equals(notImplementedString()))
                    {
                        plans3132sys.Add(rowSC003D53);
                    }
                    else
                    {
                        AddNotImplementedPlannedRow(ref plans3132sys, rowSC003, rowSC003Plan);
                    }
                }

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC001 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSC001, titleSC, req3_13_12, null);
                plans3132sys.Add(rowSC001);

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC012 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC012, titleSC, req3_13_13, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC012Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC012, titleSC, req3_13_13, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC012, rowSC012Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC012 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC012, titleSC, req3_13_13, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC012Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC012, titleSC, req3_13_13, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC012, rowSC012Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC013 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC013, titleSC, req3_13_14, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC013Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC013, titleSC, req3_13_14, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC013, rowSC013Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC013 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC013, titleSC, req3_13_14, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC013Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC013, titleSC, req3_13_14, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC013, rowSC013Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC014 = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC014, titleSC, req3_13_15, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC014Plan = ccc.CreateL3Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC014, titleSC, req3_13_15, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC014, rowSC014Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC014 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC014, titleSC, req3_13_15, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC014Plan = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC014, titleSC, req3_13_15, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC014, rowSC014Plan);
                }

                if (HasLevel3(lvl))
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC015 = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC015, titleSC, req3_13_16, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC015Plan = ccc.CreateL3Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeNoCCWResponseIsPlannedSC015, titleSC, req3_13_16, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC015, rowSC015Plan);
                }

                if (scoringL2)
                {
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC015 = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC015, titleSC, req3_13_16, null);
                    CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSC015Plan = ccc.CreateL2Row(1, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC015, titleSC, req3_13_16, null);
                    AddNotImplementedPlannedRow(ref plans3132sys, rowSC015, rowSC015Plan);
                }



                //System and Information Integrity Controls

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSI008 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI008, titleSI, req3_14_1, null);
                plans3142sys.Add(rowSI008);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSI010 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI010, titleSI, req3_14_2, issueslistCMMCLevel1IssueTypes);
                plans3142sys.Add(rowSI010);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSI009 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI009, titleSI, req3_14_3, null);
                plans3142sys.Add(rowSI009);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSI017 = ccc.CreateL1Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI017, titleSI, req3_14_4, issueslistCMMCLevel1IssueTypes2);
                plans3142sys.Add(rowSI017);

                // This requirement has weight 3, and the antivirus-enabled findings feed into it.
                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSI011 = ccc.CreateL1Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI011, titleSI, req3_14_5, issueslistCMMCLevel1IssueTypesAntivirusEnabled);
                plans3142sys.Add(rowSI011);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSI012 = ccc.CreateL2Row(5, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI012, titleSI, req3_14_6, null);
                plans3142sys.Add(rowSI012);

                CMMCCUIPlanofActionandMilestonesReport.PlanRow rowSI013 = ccc.CreateL2Row(3, reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI013, titleSI, req3_14_7, null);
                plans3142sys.Add(rowSI013);








                //Calculate accumulated control point value deductions
                List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> allRows = new List<CMMCCUIPlanofActionandMilestonesReport.PlanRow>();
                // The family lists are added in section order. The sums below do not depend on
                // order, but keeping the same set of lists here and in the per-family loops keeps
                // the overall deduction equal to the "Total Scores" row.
                allRows.AddRange(plans3112);
                allRows.AddRange(plans3122);
                allRows.AddRange(plans3132);
                allRows.AddRange(plans3142);
                allRows.AddRange(plans3152);
                allRows.AddRange(plans3162);
                allRows.AddRange(plans3172);
                allRows.AddRange(plans3182);
                allRows.AddRange(plans3192);
                allRows.AddRange(plans3102);
                allRows.AddRange(plans3112risks);
                allRows.AddRange(plans3122security);
                allRows.AddRange(plans3132sys);
                allRows.AddRange(plans3142sys);

                // This is the maximum score and also the "out of" figure in section 4.
                int scoreBase = 110;
                int scoreValueDeduction = 0;

                int countImplemented = 0;

                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in allRows)
                {
                    // Row values are added, not subtracted, and the score is base plus this sum.
                    // So a deduction has to be stored as a negative or zero value. For example,
                    // rows of -5, -3 and -1 give -9 and a score of 101.
                    scoreValueDeduction += plan.ResultDodPointValue;

                    // Only No, Not Implemented and Planned count as not implemented. Any other
                    // status, including Partially Implemented and Not Applicable, increments the
                    // count, and so does a status string outside this set.
                    if (plan.ColCControlImplementationStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.noString()) || plan.ColCControlImplementationStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.notImplementedString()) || plan.ColCControlImplementationStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.plannedString()))
                    {
                        // This empty statement leaves these statuses uncounted.
                        ;
                    }
                    else
                    {
                        countImplemented++;
                    }
                }

                // Nothing clamps this value, so heavy deductions can give a negative score. The
                // report text says this is possible.
                int dodScore = scoreBase + scoreValueDeduction;

                // Each family total is the sum over its own list. Together they add up to
                // scoreValueDeduction, since every list also went into allRows.
                int scoreAC = 0;
                //AC
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3112)
                {
                    scoreAC += plan.ResultDodPointValue;
                }

                int scoreAT = 0;
                //AT
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3122)
                {
                    scoreAT += plan.ResultDodPointValue;
                }

                int scoreAU = 0;
                //AU
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3132)
                {
                    scoreAU += plan.ResultDodPointValue;
                }

                int scoreCM = 0;
                //CM
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3142)
                {
                    scoreCM += plan.ResultDodPointValue;
                }

                int scoreIA = 0;
                //IA
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3152)
                {
                    scoreIA += plan.ResultDodPointValue;
                }

                int scoreIR = 0;
                //IR
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3162)
                {
                    scoreIR += plan.ResultDodPointValue;
                }

                int scoreMA = 0;
                //MA
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3172)
                {
                    scoreMA += plan.ResultDodPointValue;
                }

                int scoreMP = 0;
                //MP
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3182)
                {
                    scoreMP += plan.ResultDodPointValue;
                }

                int scorePS = 0;
                //PS
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3192)
                {
                    scorePS += plan.ResultDodPointValue;
                }

                int scorePE = 0;
                //PE
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3102)
                {
                    scorePE += plan.ResultDodPointValue;
                }

                int scoreRM = 0;
                //RM
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3112risks)
                {
                    scoreRM += plan.ResultDodPointValue;
                }

                int scoreCA = 0;
                //CA
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3122security)
                {
                    scoreCA += plan.ResultDodPointValue;
                }

                int scoreSC = 0;
                //SC
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3132sys)
                {
                    scoreSC += plan.ResultDodPointValue;
                }

                int scoreSI = 0;
                //SI
                foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow plan in plans3142sys)
                {
                    scoreSI += plan.ResultDodPointValue;
                }


                // This equals scoreValueDeduction and fills the last row of the family table.
                int scoreTotal = scoreAC + scoreAT + scoreAU + scoreCM + scoreIA + scoreIR + scoreMA + scoreMP + scorePS + scorePE + scoreRM + scoreCA + scoreSC + scoreSI;




                //Begin Report Page 3 CMMC DoD Assessment

                OfficeWordAPIUtil.AddPageBreakH1(document, IL8NHelper._getstring(category, "S25", "1 - Overview"));




                AddEmptyPara(document);


                AddPara(document, IL8NHelper._getstring(category, "S26", "We perform a periodic assessment of our information system environment with regards to the principles and functions set as part of the CMMC and NIST 800-171. The assessment consists of automated scans in conjunction with a review by an Internal Assessor."));
                AddEmptyPara(document);



                AddPara(document, IL8NHelper._getstring(category, "S27", "The report contains an overview of the NIST 800-171 Rev. 2 security requirements and the current state of compliance with the requirements."));
                AddEmptyPara(document);



                // The first list holds the text runs in order. The second list names the runs to
                // format specially, here the report title. The final flag turns italics off.
                document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S28", "The methodology for the review and supporting documentation can be found in the various assessment worksheets and documents. Issues are noted in the "),
                    IL8NHelper._getstring(category, "S35", "Plan of Action and Milestones"), IL8NHelper._getstring(category, "S36", " report.") },
                    new List<string> { IL8NHelper._getstring(category, "S35", "Plan of Action and Milestones") },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    false));



                //Begin Report Page 4 Methodology

                OfficeWordAPIUtil.AddPageBreakH1(document, IL8NHelper._getstring(category, "S37", "2 - Assessment Methodology and NIST SP 800-171 DoD Assessment Scoring"));


                AddEmptyPara(document);
                AddH2(document, IL8NHelper._getstring(category, "S38", "2.1 - DoD Assessment Score Determination"));
                AddEmptyPara(document);


                AddPara(document, IL8NHelper._getstring(category, "S39", "We have performed a Security Plan Risk Assessment as part of our routine CMMC and NIST 800-171 Rev. 2 compliance review."));
                AddEmptyPara(document);       //blank space


                // The true flag italicizes the methodology title run.
                document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> { IL8NHelper._getstring(category, "S40", "Based on the results of the Risk Assessment, we formulated an assessment score.  This score is derived from our documented compliance with the "),
                    IL8NHelper._getstring(category, "S41", "NIST SP 800-171 DoD Assessment Methodology, Version 1.2.1 published on June 24, 2020")
                },

                    new List<string> { IL8NHelper._getstring(category, "S41", "NIST SP 800-171 DoD Assessment Methodology, Version 1.2.1 published on June 24, 2020") },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true  //italics
                    ));


                AddEmptyPara(document);       //blank space

                document.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string> {
                    IL8NHelper._getstring(category, "S43", "See the "), IL8NHelper._getstring(category, "S44", "CUI System Security Plan"), IL8NHelper._getstring(category, "S45", " and "), IL8NHelper._getstring(category, "S46", "Plan of Action and Milestones"), IL8NHelper._getstring(category, "S47", " report associated with the System assessed.")
                   },

                   new List<string> { IL8NHelper._getstring(category, "S44", "CUI System Security Plan"), IL8NHelper._getstring(category, "S46", "Plan of Action and Milestones") },
                   new List<string> { "" },
                   new List<string> { "" },
                   null,
                   false
                   ));


                AddEmptyPara(document);     //blank space
                AddEmptyPara(document);     //blank space



                AddH2(document, IL8NHelper._getstring(category, "S48", "2.2 - NIST SP 800-171 DoD Assessment Score"));
                AddEmptyPara(document);       //blank space

                AddPara(document, IL8NHelper._getstring(category, "S49", "Below is the DoD assessment score."));

                AddEmptyPara(document);


                // This flag is only set and is not read in the table code that follows.
                bool dict4nistDod = true;
                List<KeyValuePair<string, string>> dc4dod = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<string, string>> ps4dod = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>> pa4dod = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();

                // The table shows the maximum and the summed deduction. The deduction is shown as
                // stored, so it appears as a negative number.
                dc4dod.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S50", "Maximum Assessment Score Value"), scoreBase.ToString()));
                ps4dod.Add(new KeyValuePair<string, string>(lightBlueHex, CALCULATE_NUMERIC_HEX_VCENTER));
                pa4dod.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));

                dc4dod.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S51", "Accumulated Control Point Value Deduction"), scoreValueDeduction.ToString()));
                ps4dod.Add(new KeyValuePair<string, string>(lightBlueHex, CALCULATE_NUMERIC_HEX_VCENTER));
                pa4dod.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));

                // The two numbers are the column widths passed to the table helper. The same
                // widths are used for the result table below so the two line up.
                Table t4nistdod = GetFastDictTableDod2Col(22, 7, dc4dod, ps4dod, pa4dod);

                document.Body.Add(t4nistdod);

                AddEmptyPara(document);

                bool dict4resultdod = true;
                List<KeyValuePair<string, string>> dc4resultdod = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<string, string>> ps4resultdod = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>> pa4resultdod = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();

                dc4resultdod.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S52", "DoD Assessment Score"), dodScore.ToString()));
                // The result cell uses a style that bolds the value when it is shown in red.
                ps4resultdod.Add(new KeyValuePair<string, string>(blueHex, CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER));
                pa4resultdod.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));

                Table t4resultdod = GetFastDictTableDod2Col(22, 7, dc4resultdod, ps4resultdod, pa4resultdod);

                document.Body.Add(t4resultdod);


                AddEmptyPara(document);   //blank space
                AddEmptyPara(document);   //blank space


                AddPara(document, IL8NHelper._getstring(category, "S53", "See section 3 of this report for the individual score value determined for each NIST SP 800-171 security control requirement."));


                // This heading starts a new page before the family table.
                OfficeWordAPIUtil.AddPageBreakH2Real(document, IL8NHelper._getstring(category, "S55", "2.3 - Accumulated Security Control Point Value Deductions by NIST 800-171 Control Family"));


                AddEmptyPara(document);       //blank space


                bool dict4ControlPoints = true;
                List<KeyValuePair<string, string>> dc4ControlPoints = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<string, string>> ps4ControlPoints = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>> pa4ControlPoints = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();






                //table header row
                dc4ControlPoints.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S56", "NIST 800-171 Control Family"), IL8NHelper._getstring(category, "S57", "Accumulated Control Point Value Deductions") ?? ""));

                ps4ControlPoints.Add(new KeyValuePair<string, string>(BLUEHEX_WHITETEXT_BOLD_VCENTER, BLUEHEX_WHITETEXT_BOLD_VCENTER));
                pa4ControlPoints.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));



                //actual data 
                List<KeyValuePair<string, string>> dataDoD = new List<KeyValuePair<string, string>>();
                // The labels reuse the same resource keys as the family titles above, so the table
                // labels match the section 3 headings.
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S11", "3.1 - Access Control"), scoreAC.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training"), scoreAT.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability"), scoreAU.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management"), scoreCM.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication"), scoreIA.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S16", "3.6 - Incident Response"), scoreIR.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S17", "3.7 - Maintenance"), scoreMA.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S18", "3.8 - Media Protection"), scoreMP.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security"), scorePS.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection"), scorePE.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S21", "3.11 - Risk Management"), scoreRM.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment"), scoreCA.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection"), scoreSC.ToString() ?? ""));
                dataDoD.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity"), scoreSI.ToString() ?? ""));


                //style of actual data
                for (int i = 0; i < dataDoD.Count; i++)
                {
                    dc4ControlPoints.Add(dataDoD[i]);
                    // The number cell is highlighted when its value is shown in red.
                    ps4ControlPoints.Add(new KeyValuePair<string, string>(WHITEBG_BLACKTEXT, CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER));
                    pa4ControlPoints.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Left, HorizontalAlignmentType.Center));
                }


                //last row
                dc4ControlPoints.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S72", "Total Scores"), scoreTotal.ToString() ?? ""));
                ps4ControlPoints.Add(new KeyValuePair<string, string>(lightBlueHex, LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER));
                pa4ControlPoints.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));


                // The family table uses wider columns than the score tables.
                Table tControlPoints = GetFastDictTableDod2Col(35, 35, dc4ControlPoints, ps4ControlPoints, pa4ControlPoints);


                document.Body.Add(tControlPoints);


                //Begin Section 3 Assessment

                OfficeWordAPIUtil.AddPageBreakH1(document, IL8NHelper._getstring(category, "S73", "3 - System Security Requirements and Scoring"));


                AddEmptyPara(document);


                AddPara(document, IL8NHelper._getstring(category, "S74", "We assessed our implementation of security requirements using the NIST 800-171 DoD Assessment Methodology."));
                AddEmptyPara(document);


                // The text states that Not Implemented and Planned deduct points. The status key
                // table below lists Partially Implemented as deducting too.
                AddPara(document, IL8NHelper._getstring(category, "S75", "When a NIST 800-171 security control is determined to be either \"Not Implemented\" or \"Planned\" to be implemented, point values are deducted from a total score of 110. The value 110 reflects the total number of NIST 800-171 security control requirements."));
                AddEmptyPara(document);


                AddPara(document, IL8NHelper._getstring(category, "S76", "The Control Point Value deductions are based on the point values referenced in the following document published by the DoD:"));
                AddEmptyPara(document);


                AddParaUnderline(document, IL8NHelper._getstring(category, "S77", "NIST SP 800-171 DoD Assessment Methodology, Version 1.2.1, June 24, 2020"));
                AddEmptyPara(document);


                AddPara(document, IL8NHelper._getstring(category, "S78", "A score resulting in a negative value can be determined based on the DoD Assessment's weighted scoring methodology."));
                AddEmptyPara(document);


                AddPara(document, IL8NHelper._getstring(category, "S79", "The following is a key of \"Control Implementation Status\" types referenced in the assessment of the NIST 800-171 security requirements. This key presents how the control implementation status types impact the number of points that may be deducted during the DoD Assessment scoring process."));
                AddEmptyPara(document);











                bool dict4ControlKey = true;
                List<KeyValuePair<string, string>> dc4ControlKey = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<string, string>> ps4ControlKey = new List<KeyValuePair<string, string>>();
                List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>> pa4ControlKey = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();

                //header
                dc4ControlKey.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S80", "Control Implementation Status"), IL8NHelper._getstring(category, "S81", "Control Point Values Deducted?")));
                ps4ControlKey.Add(new KeyValuePair<string, string>(blueHex, BLUEHEX_WHITETEXT_BOLD_VCENTER));
                pa4ControlKey.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));

                //styled data
                dc4ControlKey.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S84", "Implemented"), IL8NHelper._getstring(category, "S82", "No")));
                ps4ControlKey.Add(new KeyValuePair<string, string>(GREENBG_GREENTEXT_BOLD, BOLD_BLACK_VCENTER));
                pa4ControlKey.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));

                dc4ControlKey.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S219", "Partially Implemented"), IL8NHelper._getstring(category, "S83", "Yes")));
                ps4ControlKey.Add(new KeyValuePair<string, string>(ORANGEBG_BROWNTEXT_BOLD, BOLD_BLACK_VCENTER));
                pa4ControlKey.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));

                dc4ControlKey.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S85", "Not Implemented"), IL8NHelper._getstring(category, "S83", "Yes")));
                ps4ControlKey.Add(new KeyValuePair<string, string>(REDBG_REDTEXT_BOLD, BOLD_BLACK_VCENTER));
                pa4ControlKey.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));

                dc4ControlKey.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S86", "Planned"), IL8NHelper._getstring(category, "S83", "Yes")));
                ps4ControlKey.Add(new KeyValuePair<string, string>(YELLOWBG_BROWNTEXT_BOLD, BOLD_BLACK_VCENTER));
                pa4ControlKey.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));

                dc4ControlKey.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S87", "Not Applicable"), IL8NHelper._getstring(category, "S82", "No")));
                ps4ControlKey.Add(new KeyValuePair<string, string>(GRAYBG_BLACKTEXT_BOLD, BOLD_BLACK_VCENTER));
                pa4ControlKey.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Center, HorizontalAlignmentType.Center));

                Table tControlKey = GetFastDictTableDod2Col(15, 14, dc4ControlKey, ps4ControlKey, pa4ControlKey);


                document.Body.Add(tControlKey);
                AddEmptyPara(document);




                AddPara(document, IL8NHelper._getstring(category, "S88", "Below is an overview of NIST 800-171 control implementation status associated with each security requirement for the system assessed."));



                OfficeWordAPIUtil.AddPageBreak(document);



                AddH2(document, IL8NHelper._getstring(category, "S11", "3.1 - Access Control"));
                AddEmptyPara(document);

                // Each section table lists that family's rows in the order they were added.
                document.Body.Add(GetFastDictDod4ColTable(plans3112));

                // A note pointing to the compensating control worksheet is added under the table
                // when one of its rows calls for it.
                AddSeeCCWIfHasYesWCCW(document, plans3112);


                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing



                AddH2(document, IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3122));

                AddSeeCCWIfHasYesWCCW(document, plans3122);


                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing



                AddH2(document, IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3132));

                AddSeeCCWIfHasYesWCCW(document, plans3132);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing



                AddH2(document, IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3142));

                AddSeeCCWIfHasYesWCCW(document, plans3142);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing



                AddH2(document, IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3152));

                AddSeeCCWIfHasYesWCCW(document, plans3152);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing




                AddH2(document, IL8NHelper._getstring(category, "S16", "3.6 - Incident Response"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3162));

                AddSeeCCWIfHasYesWCCW(document, plans3162);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing



                AddH2(document, IL8NHelper._getstring(category, "S17", "3.7 - Maintenance"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3172));

                AddSeeCCWIfHasYesWCCW(document, plans3172);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing



                AddH2(document, IL8NHelper._getstring(category, "S18", "3.8 - Media Protection"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3182));

                AddSeeCCWIfHasYesWCCW(document, plans3182);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing



                AddH2(document, IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3192));

                AddSeeCCWIfHasYesWCCW(document, plans3192);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing



                AddH2(document, IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3102));

                AddSeeCCWIfHasYesWCCW(document, plans3102);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing





                AddH2(document, IL8NHelper._getstring(category, "S21", "3.11 - Risk Management"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3112risks));

                AddSeeCCWIfHasYesWCCW(document, plans3112risks);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing



                AddH2(document, IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment"));

                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3122security));

                AddSeeCCWIfHasYesWCCW(document, plans3122security);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing






                AddH2(document, IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3132sys));

                AddSeeCCWIfHasYesWCCW(document, plans3132sys);

                AddEmptyPara(document);  //this adds a completely blank sentence for spacing
                AddEmptyPara(document);  //this adds a completely blank sentence for spacing




                AddH2(document, IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity"));
                AddEmptyPara(document);

                document.Body.Add(GetFastDictDod4ColTable(plans3142sys));

                AddSeeCCWIfHasYesWCCW(document, plans3142sys);




                //Begin Part 4 Assessment

                OfficeWordAPIUtil.AddPageBreakH1(document, IL8NHelper._getstring(category, "S215", "4 - Number of NIST 800-171 Security Requirements Implemented"));
                AddEmptyPara(document);
                AddPara(document, IL8NHelper._getstring(category, "S216", "Below is a summary of the number of NIST 800-171 security requirements that have been identified as being implemented based upon the NIST SP 800-171 DoD Assessment process."));




                AddEmptyPara(document);

                //Begin Part 4 Count Requirements

                bool fastDict4RequirementCount = true;

                List<KeyValuePair<String, String>> dictContent4RequirementCount = new List<KeyValuePair<String, String>>();

                List<KeyValuePair<String, String>> dictStyle4RequirementCount = new List<KeyValuePair<string, string>>();

                List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>> dictAlignment4RequirementCount = new List<KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>>();


                // This produces text like "97 out of 110". The count is taken per row, so a
                // requirement that ended up with more than one row adds more than once.
                String countRequirementsImplementedText = countImplemented.ToString() + IL8NHelper._getstring(category, "S218", " out of ") + scoreBase.ToString();

                dictContent4RequirementCount.Add(new KeyValuePair<String, String>(IL8NHelper._getstring(category, "S217", "Number of Security Requirements Implemented"), countRequirementsImplementedText));


                dictStyle4RequirementCount.Add(new KeyValuePair<string, string>(blueHex, BOLD_BLACK_VCENTER));


                dictAlignment4RequirementCount.Add(new KeyValuePair<HorizontalAlignmentType, HorizontalAlignmentType>(HorizontalAlignmentType.Right, HorizontalAlignmentType.Center));



                // This is the same table helper, called through the class name, with a wider value
                // column for the "out of" text.
                Table t4CountRequirements = CMMCDoDAssessmentScoreReport.GetFastDictTableDod2Col(22, 14, dictContent4RequirementCount, dictStyle4RequirementCount, dictAlignment4RequirementCount);

                document.Body.Add(t4CountRequirements);




                // This save is only reached on success. If an exception is thrown earlier, nothing
                // is written to outStream by this method.
                document.Save(outStream);

            }
            catch (Exception e)
            {

                // Errors are only logged and not rethrown. The caller gets no exception.
                ReportLogger.Log(e.ToString());

            }

            // The culture captured at entry is restored on both the success and the failure path,
            // since the catch swallows the exception.
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
        } //end GenerateDocument  
 





    }
}
