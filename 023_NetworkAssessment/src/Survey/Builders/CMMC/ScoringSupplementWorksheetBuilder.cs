/*
 * Builds the CMMC scoring-supplement worksheet as a Survey object. Generate creates the survey
 * shell, then passes the same survey and level string to eleven per-domain adders in a fixed
 * order. Each adder builds one Category, but adds it and its topics only when level is exactly "2"
 * or "3"; for any other value the returned survey has no categories. Every question comes from
 * AddSSTopic, which pairs a four-answer multiple-choice topic with free-form follow-ups looked up
 * by answer label, and two domains attach an extra multiple-choice follow-up to "Yes". The
 * mandatory and numbering calls run after every adder, so they see the complete set of categories
 * and topics.
 */
using NetworkAssessment.Survey.Model;
using static NetworkAssessment.Survey.Util.SurveyHelper;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    /// <summary>
    /// Holds no fields and only static members, so Generate can be called any number of times and
    /// each call builds and returns a separate Survey instance.
    /// </summary>
    public class ScoringSupplementWorksheetBuilder
    {
        /// <summary>
        /// level is compared by exact, case-sensitive string equality inside each adder. "2" and
        /// "3" yield the same eleven categories and topics, while "1", "L2", " 2" or null yield a
        /// survey with only name, instructions, form type and module set. Nothing validates level,
        /// so an unexpected value gives an empty worksheet rather than an error.
        /// </summary>
        public static Model.Survey Generate(string level)
        {
            // The Model. qualifier is needed: inside this namespace a bare Survey binds to the
            // NetworkAssessment.Survey namespace, not to the model class.
            var survey = new Model.Survey
            {
                Name = "NIST 800 171 Scoring Supplement",
                Instructions = "The purpose of this worksheet is to assess the implementation status of the following CMMC Controls and the control’s NIST 800-171 Security Requirement equivalent. Complete the following worksheet to document the organization’s implementation status for the controls contained within each CMMC Control Domain below. This worksheet should be completed by an Internal Auditor.",
                FormType = Model.Survey.InFormType.Mixed,
                Module = Model.Survey.InFormModule.CMMC,
            };

            // Categories are added in call order, so the worksheet's domain order follows these
            // lines rather than Id order: AT is added after AU, and CA after PE.
            AddAcCategory(level, survey);
            AddAuCategory(level, survey);
            AddAtCategory(level, survey);
            AddCmCategory(level, survey);
            AddIaCategory(level, survey);
            AddIrCategory(level, survey);
            AddMaCategory(level, survey);
            AddMpCategory(level, survey);
            AddPeCategory(level, survey);
            AddCaCategory(level, survey);
            AddScCategory(level, survey);

            // Called only once all eleven adders have run, so every topic and follow-up they
            // created is already in the survey; a topic added after this line would not be covered
            // by this call.
            SetAllTopicsMandatory(survey, true);
            // No section numbers are set anywhere in this builder, and this call runs only after
            // the full tree of categories and topics exists.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        /// <summary>
        /// Returns a new array on each call, so a change to one topic's array cannot reach another
        /// topic. AddSSTopic later finds three of these answers by exact label text, so renaming
        /// "Yes", "Planned" or "Not Applicable" here without changing those lookups makes Single()
        /// throw InvalidOperationException.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            // The array order is the order the answer options are handed to the helper; "No" is
            // the only answer that gets no follow-up.
            return new[] { "Yes", "No", "Planned", "Not Applicable" };
        }

        /// <summary>
        /// Builds every worksheet question: creates the multiple-choice topic under cat, attaches
        /// one free-form follow-up each to the Yes, Planned and Not Applicable answers, and returns
        /// the topic so a caller can attach more follow-ups, as the IA and SC adders do.
        /// </summary>
        private static Topic AddSSTopic(Category cat, string topicId, string topicName, string topicInstructions)
        {
            // Arguments go in the helper's order, name before id, which is the reverse of this
            // method's own parameter order; swapping them here would store the long control text
            // as the topic id.
            var topic = AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());
            // Follow-up ids are made by suffixing the parent id: for topicId "AC022" this one is
            // "AC022.A", Planned gets "AC022.B" and Not Applicable "AC022.C". Where(...).Single()
            // requires exactly one choice with that label; none or more than one throws.
            AddFreeFormFollowupTopic(topic.Choices.Where(c => c.Label == "Yes").Single(), "Describe the mechanism implemented to meet this control requirement.", topicId + ".A", "", null);
            // The Planned follow-up asks for the implementation plan rather than the mechanism in
            // place.
            AddFreeFormFollowupTopic(topic.Choices.Where(c => c.Label == "Planned").Single(), "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B", "", null);
            // Not Applicable takes the .C follow-up for a rationale; a "No" answer records nothing
            // further.
            AddFreeFormFollowupTopic(topic.Choices.Where(c => c.Label == "Not Applicable").Single(), "Document the rationale as to reason that this control is not applicable.", topicId + ".C", "", null);
            // Most callers ignore the returned topic; IA008 and SC003 keep it to reach its Yes
            // choice again.
            return topic;
        }

        /// <summary>
        /// Shows the pattern every adder repeats: build the category, then add it and its topics
        /// only for level "2" or "3". The Id "AC" is also the prefix of every topic id passed
        /// inside.
        /// </summary>
        private static void AddAcCategory(string level, Model.Survey survey)
        {
            // The category is built before the level test, so for any other level it is created
            // and discarded without reaching the survey.
            var cat = new Category
            {
                Name = "ACCESS CONTROL (AC)",
                Id = "AC",
                Enabled = true
            };
            // "2" and "3" take the same branch, and nothing inside varies by level, so both levels
            // produce identical AC content.
            if (level == "2" || level == "3")
            {
                // The category goes into the survey before its topics are built; AddSSTopic
                // attaches each topic to cat, never to the survey directly.
                survey.Categories.Add(cat);

                // Topics are added in ascending CMMC control number (AC.3.012, .014, .017 up to
                // .022), not in topic id order, so AC022 comes first and AC016 second; a new
                // control keeps that order only if its call is placed by control number.
                AddSSTopic(cat, "AC022", "Wireless Access and Encryption - CMMC Ctrl: AC.3.012 - Protect wireless access using authentication and encryption. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.17)", "Does the company protect wireless access using authentication and encryption?");
                AddSSTopic(cat, "AC016", "Protect Remote Access - CMMC Ctrl: AC.3.014 - Employ cryptographic mechanisms to protect the confidentiality of remote access sessions. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.13)", "Do all methods used to access the system via remote access sessions use approved encryption methods?");
                AddSSTopic(cat, "AC010", "Separation of Duties - CMMC Ctrl: AC.3.017 - Separate the duties of individuals to reduce the risk of malevolent activity without collusion. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.4)", "Does the company employ the Separation of Duties Principle?");
                AddSSTopic(cat, "AC011", "Privileged Function Access - CMMC Ctrl: AC.3.018 - Prevent non-privileged users from executing privileged functions and capture the execution of such functions in audit logs. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.7)", "Does the company have a mechanism in place to prevent non-privileged users from executing privileged functions and capture the execution of privileged functions in audit logs?");
                AddSSTopic(cat, "AC012", "User Session Termination - CMMC Ctrl: AC.3.019 - Terminate (automatically) user sessions after a defined condition. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.11)", "Does the company enable the automatic termination of information system user sessions?");
                AddSSTopic(cat, "AC013", "Mobile Device Connections - CMMC Ctrl: AC.3.020 - Control connection of mobile devices. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.18)", "Has the company implemented a mechanism to control the connection of mobile devices to the information system?");
                AddSSTopic(cat, "AC017", "Remote Execution - CMMC Ctrl: AC.3.021 - Authorize remote execution of privileged commands and remote access to security-relevant information. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.15)", "Does the company restrict access to remote execution of privileged commands and remote access to security information?");
                AddSSTopic(cat, "AC021", "CUI Encryption - CMMC Ctrl: AC.3.022 - Encrypt CUI on mobile devices and mobile computing platforms. (NIST 800-171 Rev. 2 Ctrl Ref: 3.1.19)", "Does the company encrypt CUI on mobile devices and mobile computing platforms?");
            }
        }

        /// <summary>
        /// Audit controls under the same level gate; the six topics run from AU.3.045 to AU.3.052
        /// in control order, while their ids (AU002 to AU011) skip numbers.
        /// </summary>
        private static void AddAuCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "AUDIT AND ACCOUNTABILITY (AU)",
                Id = "AU",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                AddSSTopic(cat, "AU002", "Review and Update Logged Events - CMMC Ctrl: AU.3.045 - Review and update logged events. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.3)", "Does the company review and update audited events annually or in the event of substantial system changes or as needed?");
                AddSSTopic(cat, "AU003", "Response to Audit Logging Failures - CMMC Ctrl: AU.3.046 - Alert in the event of an audit logging process failure. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.4)", "Will the system alert employees with security responsibilities in the event of an audit processing failure?");
                AddSSTopic(cat, "AU007", "Protection of Audit Information - CMMC Ctrl: AU.3.049 - Protect audit information and audit logging tools from unauthorized access, modification, and deletion. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.8)", "Does the system protect audit information and audit tools from unauthorized access, modification, and deletion?");
                AddSSTopic(cat, "AU008", "Limit Log Access - CMMC Ctrl: AU.3.050 - Limit management of audit logging functionality to a subset of privileged users. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.9)", "Is access to management of audit functionality authorized only to a limited subset of privileged users?");
                AddSSTopic(cat, "AU010", "Correlate Audit Record Repositories - CMMC Ctrl: AU.3.051 - Correlate audit record review, analysis, and reporting processes for investigation and response to indications of unlawful, unauthorized, suspicious, or unusual activity. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.5)", "Does the company use mechanisms across different repositories to integrate audit review, analysis, correlation, and reporting processes?");
                AddSSTopic(cat, "AU011", "Audit Record Reduction and Report Generation - CMMC Ctrl: AU.3.052 - Provide audit record reduction and report generation to support on-demand analysis and reporting. (NIST 800-171 Rev. 2 Ctrl Ref: 3.3.6)", "Does the system provide an audit reduction and report generation capability to support on-demand analysis and reporting?");
            }
        }

        /// <summary>
        /// AT holds a single topic, so for level 2 or 3 this category has one question plus its
        /// three follow-ups.
        /// </summary>
        private static void AddAtCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "AWARENESS AND TRAINING (AT)",
                Id = "AT",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                AddSSTopic(cat, "AT002", "Insider Threat Awareness Training - CMMC Ctrl: AT.3.058 - Provide security awareness training on recognizing and reporting potential indicators of insider threat. (NIST 800-171 Rev. 2 Ctrl Ref: 3.2.3)", "Does the company ensure that users, managers, and system administrators receive annual training on potential indicators and possible precursors of insider threats and other serious violations of company policies consistent with this control requirement?");
            }
        }

        /// <summary>
        /// Three configuration-management topics, CM007 to CM009; here ids and control numbers rise
        /// together.
        /// </summary>
        private static void AddCmCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "CONFIGURATION MANAGEMENT (CM)",
                Id = "CM",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                AddSSTopic(cat, "CM007", "Access Restrictions for Changes - CMMC Ctrl: CM.3.067 - Define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.5)", "Does the company define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems?");
                AddSSTopic(cat, "CM008", "Least Functionality - Prevent program execution - CMMC Ctrl: CM.3.068 - Restrict, disable, or prevent the use of nonessential programs, functions, ports, protocols, and services. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.7)", "Does the company restrict, disable, or prevent the use of nonessential programs, functions, ports, protocols, and services?");
                AddSSTopic(cat, "CM009", "Application Blacklisting/Whitelisting - CMMC Ctrl: CM.3.069 - Apply deny-by-exception (blacklisting) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software. (NIST 800-171 Rev. 2 Ctrl Ref: 3.4.8)", "Does the company employ an application deny-by-exception policy (blacklisting) or a deny-all, permit-by-exception policy (whitelisting) to allow the execution of authorized software?");
            }
        }

        /// <summary>
        /// One of only two adders that keep AddSSTopic's return value, here to hang an extra
        /// question on one answer.
        /// </summary>
        private static void AddIaCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "IDENTIFICATION AND AUTHENTICATION (IA)",
                Id = "IA",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                // topic08 is kept so its Yes choice can be found again below; at this point that
                // choice already carries the IA008.A free-form follow-up.
                var topic08 = AddSSTopic(cat, "IA008", "Authentication - CMMC Ctrl: IA.3.083 - Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.3)", "Does the company use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts?");
                // Adds a second follow-up to Yes, a three-option multiple choice with id IA008.D;
                // the letter D continues after the .A to .C ids AddSSTopic already used, so ids
                // under IA008 stay distinct. A Yes answer on IA008 thus leads to both IA008.A and
                // IA008.D.
                AddMultipleChoiceFollowupTopic(topic08.Choices.Where(c => c.Label == "Yes").Single(), "Which users are required to use MFA?", "IA008.D", "", null,
                    new[] { "Remote and privileged users only", "Remote, privileged, and non-privileged users", "Neither of the above" });

                // The remaining IA topics use the plain form with only the .A, .B and .C
                // follow-ups.
                AddSSTopic(cat, "IA009", "Replay Resistant Mechanisms - CMMC Ctrl: IA.3.084 - Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.4)", "Does the company employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts?");
                AddSSTopic(cat, "IA010", "Identify Management - CMMC Ctrl: IA.3.085 - Prevent the reuse of identifiers for a defined period. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.5)", "Does the company prevent the reuse of identifiers for a defined period?");
                AddSSTopic(cat, "IA011", "Identify Management - CMMC Ctrl: IA.3.086 - Disable identifiers after a defined period of inactivity. (NIST 800-171 Rev. 2 Ctrl Ref: 3.5.6)", "Does the company disable identifiers after a defined period of inactivity?");
            }
        }

        /// <summary>
        /// Two incident-response topics, IR005 and IR007, present only for levels 2 and 3.
        /// </summary>
        private static void AddIrCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "INCIDENT RESPONSE (IR)",
                Id = "IR",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                AddSSTopic(cat, "IR005", "Incident Reporting - CMMC Ctrl: IR.3.098 - Track, document, and report incidents to designated officials and/or authorities both internal and external to the organization. (NIST 800-171 Rev. 2 Ctrl Ref: 3.6.2)", "Does the company Track, document, and report incidents to designated officials and/or authorities both internal and external to the organization?");
                AddSSTopic(cat, "IR007", "Incident Response Testing - CMMC Ctrl: IR.3.099 - Test the organizational incident response capability. (NIST 800-171 Rev. 2 Ctrl Ref: 3.6.3)", "Does the company periodically test organizational incident response capability?");
            }
        }

        /// <summary>
        /// Two maintenance topics, MA005 and MA006, under the same level gate.
        /// </summary>
        private static void AddMaCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "MAINTENANCE (MA)",
                Id = "MA",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                AddSSTopic(cat, "MA005", "Sanitize Media Before Removal Off-Site - CMMC Ctrl: MA.3.115 - Ensure equipment removed for off-site maintenance is sanitized of any CUI. (NIST 800-171 Rev. 2 Ctrl Ref: 3.7.3)", "Does the company ensure that all equipment removed for off-site maintenance is sanitized of any CUI?");
                AddSSTopic(cat, "MA006", "Maintenance Tools - Inspect Media - CMMC Ctrl: MA.3.116 - Check media containing diagnostic and test programs for malicious code before the media are used in organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.7.4)", "Are media that are provided by authorized maintenance personnel (and not normal systems administrators/owners) for troubleshooting, diagnostics, or other maintenance run through an anti-virus/anti-malware/anti-spyware program prior to use in the company’s information system?");
            }
        }

        /// <summary>
        /// Media-protection domain, built with the same gate and follow-up pattern.
        /// </summary>
        private static void AddMpCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "MEDIA PROTECTION (MP)",
                Id = "MP",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                // Four topics ordered by CMMC control (MP.3.122 to .125); the NIST references in
                // their names (3.8.4, 3.8.8, 3.8.5, 3.8.6) are out of order, so sorting by NIST
                // reference would reorder these questions.
                AddSSTopic(cat, "MP004", "Protect and Control - CMMC Ctrl: MP.3.122 - Mark media with necessary CUI markings and distribution limitations. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.4)", "Does the company mark media containing CUI with the necessary CUI markings and distribution limitations?");
                AddSSTopic(cat, "MP005", "Protect and Control - CMMC Ctrl: MP.3.123 - Prohibit the use of portable storage devices when such devices have no identifiable owner. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.8)", "Does the company prohibit use of portable storage devices that have no identifiable owner?");
                AddSSTopic(cat, "MP007", "Transported Media Access Control - CMMC Ctrl: MP.3.124 - Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.5)", "Does the company control access to media containing CUI and track media taken outside of controlled areas?");
                AddSSTopic(cat, "MP008", "Encrypt Media During Transport - CMMC Ctrl: MP.3.125 - Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.6)", "Has the company implemented cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards?");
            }
        }

        /// <summary>
        /// PE holds one topic, PE006.
        /// </summary>
        private static void AddPeCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "PHYSICAL PROTECTION (PE)",
                Id = "PE",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);
                AddSSTopic(cat, "PE006", "Alternative Site Safeguards - CMMC Ctrl: PE.3.136 - Enforce safeguarding measures for CUI at alternate work sites. (NIST 800-171 Rev. 2 Ctrl Ref: 3.10.6)", "Does the company enforce safeguarding measures for CUI at all company work sites?");
            }
        }

        /// <summary>
        /// Although its Id sorts early, this domain is added after PE in Generate and so comes near
        /// the end of the worksheet; it holds one topic, CA004.
        /// </summary>
        private static void AddCaCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "SECURITY ASSESSMENT (CA)",
                Id = "CA",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                AddSSTopic(cat, "CA004", "Continuous Monitoring - CMMC Ctrl: CA.3.161 - Monitor security controls on an ongoing basis to ensure the continued effectiveness of the controls. (NIST 800-171 Rev. 2 Ctrl Ref: 3.12.3)", "Are continuous monitoring tools deployed for front internet facing systems (computers with IP addresses that can be reached from the internet) or those used to store or transmit sensitive data?");
            }
        }

        /// <summary>
        /// Largest category: thirteen topics, SC003 to SC015, with an extra follow-up on SC003.
        /// </summary>
        private static void AddScCategory(string level, Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "SYSTEM AND COMMUNICATIONS PROTECTION (SC)",
                Id = "SC",
                Enabled = true
            };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                // topic03 is kept for the same reason as topic08 in the IA adder: its Yes choice
                // is looked up again on the next call.
                var topic03 = AddSSTopic(cat, "SC003", "Cryptographic Protection of CUI - CMMC Ctrl: SC.3.177 - Employ FIPS-validated cryptography when used to protect the confidentiality of CUI. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.11)", "Does the company employ FIPS-validated cryptography when used to protect the confidentiality of CUI?");
                // SC003.D offers two options where IA008.D offers three; like IA008.D it sits on
                // Yes beside SC003.A, and finding that choice depends on the "Yes" label from
                // GetCmmcChoices.
                AddMultipleChoiceFollowupTopic(topic03.Choices.Where(c => c.Label == "Yes").Single(), "Describe the implemented cryptography used to protect CUI.", "SC003.D", "", null,
                    new[] { "Fully FIPS validated", "Partially FIPS validated" });

                // From here on each SC topic takes only the standard three follow-ups.
                AddSSTopic(cat, "SC004", "Security Engineering Principles - CMMC Ctrl: SC.3.180 - Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.2)", "Does the company employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational systems?");
                AddSSTopic(cat, "SC005", "Application Partitioning - CMMC Ctrl: SC.3.181 - Separate user functionality from system management functionality. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.3)", "Does the company employ mechanisms to separate user functionality from system management functionality?");
                AddSSTopic(cat, "SC006", "Shared Resource Security - CMMC Ctrl: SC.3.182 - Prevent unauthorized and unintended information transfer via shared system resources. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.4)", "Does the company employ mechanisms to prevent unauthorized and unintended information transfer via shared resources?");
                AddSSTopic(cat, "SC007", "Deny by Default / Allow by Exception - CMMC Ctrl: SC.3.183 - Deny network communications traffic by default and allow network communications traffic by exception(i.e., deny all, permit by exception). (NIST 800 - 171 Rev. 2 Ctrl Ref: 3.13.6)", "Does the company have a policy to configure the information system to deny network communications traffic by default and allow network traffic by exception?");
                AddSSTopic(cat, "SC008", "Split Tunneling Prevention for Remote Devices - CMMC Ctrl: SC.3.184 - Prevent remote devices from simultaneously establishing non-remote connections with organizational systems and communicating via some other connection to resources in external networks (i.e., split tunneling). (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.7)", "Does the company employ safeguards to prevent remote devices from establishing non-remote connections to the system and communicating via some other connection to external networks?");
                AddSSTopic(cat, "SC009", "Transmission Confidentiality and Integrity - CMMC Ctrl: SC.3.185 - Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.8)", "Has the company implemented cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards?");
                AddSSTopic(cat, "SC010", "Connection Termination - CMMC Ctrl: SC.3.186 - Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.9)", "Does the system terminate a network connection at the end of a session or after a defined timeframe of inactivity?");
                AddSSTopic(cat, "SC011", "Cryptographic Key Establishment and Management - CMMC Ctrl: SC.3.187 - Establish and manage cryptographic keys for cryptography employed in organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.10)", "Has the company implemented procedures to establish and manage cryptography employed in organizational systems?");
                AddSSTopic(cat, "SC012", "Mobile Code - CMMC Ctrl: SC.3.188 - Control and monitor the use of mobile code. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.13)", "Does the company control and monitor the use of mobile code?");
                AddSSTopic(cat, "SC013", "VoIP - CMMC Ctrl: SC.3.189 - Control and monitor the use of Voice over Internet Protocol (VoIP) technologies. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.14)", "Does the company employ the use of VoIP on organizational information systems?");
                AddSSTopic(cat, "SC014", "Session Authenticity - CMMC Ctrl: SC.3.190 - Protect the authenticity of communications sessions. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.15)", "Has the company implemented a mechanism to protect the authenticity of communications sessions?");
                // Last topic added by any adder; after this method returns, Generate moves on to
                // the mandatory and numbering calls.
                AddSSTopic(cat, "SC015", "Protection of CUI at Rest - CMMC Ctrl: SC.3.191 - Protect the confidentiality of CUI at rest. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.16)", "Are there controls used to protect CUI while stored in company information systems at rest?");
            }
        }
    }
}
