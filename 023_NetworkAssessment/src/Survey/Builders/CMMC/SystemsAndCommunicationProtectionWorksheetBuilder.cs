/*
 * Builds the CMMC System and Communications Protection questionnaire for a maturity level passed
 * as a string, which the comparisons below test against "2" and "3". Generate creates the survey
 * shell and lets AddC038Category and AddC039Category append their categories according to that
 * level. It then marks every topic mandatory and fills in section numbers. Each control question
 * goes through AddSandCTopic, so all questions share one four-answer set and one follow-up id
 * scheme derived from the topic id. Level "3" yields all nineteen controls, level "2" yields four,
 * and any other value yields only the two controls under C039.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Linq;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    /// <summary>
    /// Holds no state: every member is static and each Generate call builds a new survey object.
    /// </summary>
    public class SystemsAndCommunicationProtectionWorksheetBuilder
    {
        /// <summary>
        /// Categories are appended in a fixed order, C038 then C039, so the survey lists them that
        /// way. For a level other than "2" or "3", C038 is left out entirely.
        /// </summary>
        public static Model.Survey Generate(string level)
        {
            var survey = new Model.Survey
            {
                Name = "CMMC System and Communications Protection Worksheet",
                Instructions = "Complete the following worksheet regarding the compliance with the controls contain within the CMMC – System and Communications Protection (SC) control domain.  This worksheet should be completed by an Internal Auditor.",
                FormType = Model.Survey.InFormType.Mixed,
                Module = Model.Survey.InFormModule.CMMC
            };

            AddC038Category(level, survey);
            AddC039Category(level, survey);

            // Called only after both categories are populated, so these passes operate on the
            // complete set of topics added above.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// A new array is returned on each call. AddSandCTopic and the SC003 follow-up look up the
        /// "Yes", "Planned" and "Not Applicable" labels with Single, so renaming a choice here
        /// means changing those lookups too.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }

        /// <summary>
        /// The helper takes the name before the id, while this method takes the id first. Follow-up
        /// ids extend the topic id with one letter per answer: for "SC005", the Yes, Planned and
        /// Not Applicable follow-ups become "SC005.A", "SC005.B" and "SC005.C", and "No" gets no
        /// follow-up. The topic is returned so that callers can attach further follow-ups, as SC003
        /// does.
        /// </summary>
        private static Topic AddSandCTopic(Category cat, string topicId, string topicName, string topicInstructions)
        {
            var topic = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());

            // Single throws InvalidOperationException unless exactly one choice carries the label.
            // A missing or duplicated label therefore aborts the whole build instead of silently
            // dropping the follow-up.
            SurveyHelper.AddFreeFormFollowupTopic(topic.Choices.Where(c => c.Label == "Yes").Single(), "Describe the mechanism implemented to meet this control requirement.", topicId + ".A", "", null);
            SurveyHelper.AddFreeFormFollowupTopic(topic.Choices.Where(c => c.Label == "Planned").Single(), "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B", "", null);
            SurveyHelper.AddFreeFormFollowupTopic(topic.Choices.Where(c => c.Label == "Not Applicable").Single(), "Document the rationale as to reason that this control is not applicable.", topicId + ".C", "", null);

            return topic;
        }

        /// <summary>
        /// The category is attached to the survey only when the level is "2" or "3". At any other
        /// level the object is built and discarded, and the level "3" block is skipped as well, so
        /// no topics are created for it.
        /// </summary>
        private static void AddC038Category(string level, Model.Survey survey)
        {
            var cat1 = new Category
            {
                Name = "C038 - Define security requirements for systems and communications",
                Id = "C038",
                Enabled = true,
            };

            // This is an exact string comparison: null, "03" or " 2" match neither branch.
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat1);

                AddSandCTopic(
                    cat1,
                    "SC001",
                    "Collaborative Computing Devices - CMMC Ctrl: SC.2.178 - Prohibit remote activation of collaborative computing devices and provide indication of devices in use to users present at the device. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.12)",
                    "Does the company prohibit remote activation of collaborative computing devices and provide indication of devices in use to users present at the device?");
                AddSandCTopic(
                    cat1,
                    "SC002",
                    "Session Encryption - CMMC Ctrl: SC.2.179 - Use encrypted sessions for the management of network devices. ",
                    "Does the company employ mechanisms to encrypt sessions during the management of network devices?");
            }

            // No separate Add is needed here, because level "3" already met the condition above.
            // cat1 is therefore in the survey, and SC001 and SC002 come before these topics.
            if (level == "3")
            {
                var sc003 = AddSandCTopic(
                    cat1,
                    "SC003",
                    "Cryptographic Protection of CUI - CMMC Ctrl: SC.3.177 - Employ FIPS-validated cryptography when used to protect the confidentiality of CUI. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.11)",
                    "Does the company employ FIPS-validated cryptography when used to protect the confidentiality of CUI?");

                // SC003 is the only control with a second follow-up on Yes. Besides the free-form
                // "SC003.A", it gets a multiple-choice "SC003.D" asking whether the cryptography
                // is fully or partially FIPS validated. It uses the same Single lookup, so it also
                // depends on the "Yes" label in GetCmmcChoices.
                SurveyHelper.AddMultipleChoiceFollowupTopic(sc003.Choices.Where(c => c.Label == "Yes").Single(), "Describe the implemented cryptography used to protect CUI.", "SC003.D", "", null, new string[] { "Fully FIPS validated", "Partially FIPS validated" });


                AddSandCTopic(
                    cat1,
                    "SC004",
                    "Security Engineering Principles - CMMC Ctrl: SC.3.180 - Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.2)",
                    "Does the company employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational systems?");
                AddSandCTopic(
                    cat1,
                    "SC005",
                    "Application Partitioning - CMMC Ctrl: SC.3.181 - Separate user functionality from system management functionality. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.3)",
                    "Does the company employ mechanisms to separate user functionality from system management functionality?");
                AddSandCTopic(
                    cat1,
                    "SC006",
                    "Shared Resource Security - CMMC Ctrl: SC.3.182 - Prevent unauthorized and unintended information transfer via shared system resources. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.4)",
                    "Does the company employ mechanisms to prevent unauthorized and unintended information transfer via shared resources?");
                AddSandCTopic(
                    cat1,
                    "SC007",
                    "Deny by Default/Allow by Exception - CMMC Ctrl: SC.3.183 - Deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception). (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.6)",
                    "Does the company have a policy to configure the information system to deny network communications traffic by default and allow network traffic by exception?");
                AddSandCTopic(
                    cat1,
                    "SC008",
                    "Split Tunneling Prevention for Remote Devices - CMMC Ctrl: SC.3.184 - Prevent remote devices from simultaneously establishing non-remote connections with organizational systems and communicating via some other connection to resources in external networks (i.e., split tunneling). (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.7)",
                    "Does the company employ safeguards to prevent remote devices from establishing non-remote connections to the system and communicating via some other connection to external networks?");
                AddSandCTopic(
                    cat1,
                    "SC009",
                    "Transmission Confidentiality and Integrity - CMMC Ctrl: SC.3.185 - Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.8)",
                    "Has the company implemented cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards?");
                AddSandCTopic(
                    cat1,
                    "SC010",
                    "Connection Termination - CMMC Ctrl: SC.3.186 - Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.9)",
                    "Does the system terminate a network connection at the end of a session or after a defined timeframe of inactivity?");
                AddSandCTopic(
                    cat1,
                    "SC011",
                    "Cryptographic Key Establishment and Management - CMMC Ctrl: SC.3.187 - Establish and manage cryptographic keys for cryptography employed in organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.10)",
                    "Has the company implemented procedures to establish and manage cryptography employed in organizational systems?");
                AddSandCTopic(
                    cat1,
                    "SC012",
                    "Mobile Code - CMMC Ctrl: SC.3.188 - Control and monitor the use of mobile code. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.13)",
                    "Does the company control and monitor the use of mobile code?");
                AddSandCTopic(
                    cat1,
                    "SC013",
                    "VoIP - CMMC Ctrl: SC.3.189 - Control and monitor the use of Voice over Internet Protocol (VoIP) technologies. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.14)",
                    "Does the company employ the use of VoIP on organizational information systems?");
                AddSandCTopic(
                    cat1,
                    "SC014",
                    "Session Authenticity - CMMC Ctrl: SC.3.190 - Protect the authenticity of communications sessions. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.15)",
                    "Has the company implemented a mechanism to protect the authenticity of communications sessions?");
                AddSandCTopic(
                    cat1,
                    "SC015",
                    "Protection of CUI at Rest - CMMC Ctrl: SC.3.191 - Protect the confidentiality of CUI at rest. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.16)",
                    "Are there controls used to protect CUI while stored in company information systems at rest?");
            }
        }

        /// <summary>
        /// Unlike C038, this category is added at every level, so even an unrecognized level string
        /// produces a survey holding SC016 and SC017.
        /// </summary>
        private static void AddC039Category(string level, Model.Survey survey)
        {
            var cat1 = new Category
            {
                Name = "C039 - Control communications at system boundaries",
                Id = "C039",
                Enabled = true,
            };
            survey.Categories.Add(cat1);
            AddSandCTopic(
                cat1,
                "SC016",
                "Boundary Protection - Control - Monitoring - CMMC Ctrl: SC.1.175 - Monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.1)",
                "Has the company identified network communications boundaries?");
            AddSandCTopic(
                cat1,
                "SC017",
                "Boundary Protection - Separation - CMMC Ctrl: SC.1.176 - Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks. (NIST 800-171 Rev. 2 Ctrl Ref: 3.13.5)",
                "Does the company implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks?");
            // SC018 and SC019 appear only at level "3"; at level "2" this category holds just the
            // two boundary controls.
            if (level == "3")
            {
                AddSandCTopic(
                    cat1,
                    "SC018",
                    "DNS Filtering Services - CMMC Ctrl: SC.3.192 - Implement Domain Name System (DNS) filtering services.",
                    "Has the company implemented Domain Name System (DNS) filtering services?");
                AddSandCTopic(
                    cat1,
                    "SC019",
                    "Restrict CUI Publication - CMMC Ctrl: SC.3.193 - Implement a policy restricting the publication of CUI on externally owned, publicly accessible websites (e.g., forums, LinkedIn, Facebook, Twitter).",
                    "Has the company implemented a policy restricting CUI publication on externally owned, publicly accessible websites?");
            }
        }
    }
}
