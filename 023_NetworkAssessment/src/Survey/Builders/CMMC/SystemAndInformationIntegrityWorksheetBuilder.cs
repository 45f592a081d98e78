/*
 * Builds the CMMC System and Information Integrity worksheet: three free-text identification
 * categories, followed by four control categories whose content depends on the level string.
 * Generate runs the category builders in order, and each appends to survey.Categories, so the
 * identification sections always come first. Control questions go through AddSandITopic, which
 * pairs a four-answer question with free-text follow-ups, while the identification questions are
 * single free-form topics. Once every category exists, all topics are made mandatory and section
 * numbers are filled in.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    using System.Linq;
    
    public class SystemAndInformationIntegrityWorksheetBuilder
    {
        /// <summary>
        /// Levels are compared as exact strings. Any level gives five categories: the three
        /// identification ones, C040 with SI008, and C041 with SI010, SI011 and SI017. Level "2"
        /// adds SI009 and category C042 with SI012 and SI013, six categories in all. Level "3"
        /// further adds SI014 to C042 and category C043 with SI015 and SI016, seven categories in
        /// all.
        /// </summary>
        public static Model.Survey Generate(string level)
        {
            Model.Survey survey = new Model.Survey();

            survey.Name = "CMMC System and Information Integrity Worksheet";
            survey.Instructions =
                "Complete the following worksheet to document the organization’s system identification details and compliance with the controls contained within the CMMC – System and Information Integrity (SI) control domain.  This worksheet should be completed by an Internal Auditor. ";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            AddSystemCategory(level, survey);
            AddOrganizationCategory(level, survey);
            AddInfoSysCategory(level, survey);
            AddC040Category(level, survey);
            AddC041Category(level, survey);
            AddC042Category(level, survey);
            AddC043Category(level, survey);

            // These run after every category builder so they act on the finished set of categories
            // and topics.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Returns a new array on each call; AddSandITopic looks up three of these labels by exact
        /// text.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] {"Yes", "No", "Planned", "Not Applicable"};
        }

        /// <summary>
        /// Adds one multiple-choice control topic and attaches follow-ups to three of its choices.
        /// Each follow-up id appends .A, .B or .C to the topic id, so SI008 yields SI008.A, SI008.B
        /// and SI008.C. Choosing No opens no follow-up.
        /// </summary>
        private static void AddSandITopic(
            Category cat, string topicId, string topicName, string topicInstructions)
        {
            var topic = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());
            
            // Single throws unless exactly one choice has this label, so the labels here and in
            // GetCmmcChoices must stay in step.
            var yesChoice = topic.Choices.Where(c => c.Label == "Yes").Single();
            SurveyHelper.AddFreeFormFollowupTopic(yesChoice, "Describe the mechanism implemented to meet this control requirement.", topicId + ".A");

            var plannedChoice = topic.Choices.Where(c => c.Label == "Planned").Single();
            SurveyHelper.AddFreeFormFollowupTopic(plannedChoice, "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B");
            
            var naChoice = topic.Choices.Where(c => c.Label == "Not Applicable").Single();
            SurveyHelper.AddFreeFormFollowupTopic(naChoice, "Document the rationale as to reason that this control is not applicable.",
                topicId + ".C");
        }
        
        /// <summary>
        /// This category is appended at every level, with three free-form topics, SI001 to SI003,
        /// naming and identifying the system.
        /// </summary>
        private static void AddSystemCategory(string level, Survey.Model.Survey survey)
        {
            Category cat = new Category() { Name = "Information System Name and Title", Id="CInfoSys", Enabled = true };
            survey.Categories.Add(cat);

            SurveyHelper.AddFreeFormTopic(cat, "System Name",
                "SI001",
                "State the name of the system in the field below. Spell out acronyms.");

            SurveyHelper.AddFreeFormTopic(cat, "System Categorization",
                "SI002",
                "Enter the System Categorization in the field below.");

            SurveyHelper.AddFreeFormTopic(cat, "System Identifier",
                "SI003",
                "Enter the System Unique Identifier in the field below.");
        }

        /// <summary>
        /// Also appended at every level; SI004 to SI006 collect, as free text, contact details for
        /// the responsible organization and for the information and system owners.
        /// </summary>
        private static void AddOrganizationCategory(string level, Survey.Model.Survey survey)
        {
            Category cat = new Category() { Name = "Organization Responsible for Information System", Id = "COrg", Enabled = true };
            survey.Categories.Add(cat);
            
            SurveyHelper.AddFreeFormTopic(cat, "Organization Responsible for Information System",
                "SI004",
                "Enter the name, address, telephone number for the organization responsible for the information system in the field below.");

            SurveyHelper.AddFreeFormTopic(cat, "Information Owner",
                "SI005",
                "Enter the Name, Title, Office Address, Work Phone, and e-Mail Address of the Information Owner (Government point of contact responsible for providing and/or receiving CUI).");

            SurveyHelper.AddFreeFormTopic(cat, "System Owner",
                "SI006",
                "Enter the Name, Title, Office Address, Work Phone, and e-Mail Address of the System Owner (assignment of security responsibility).");
        }

        /// <summary>
        /// Appended at every level as a single-topic category holding SI007, the system's function
        /// and purpose.
        /// </summary>
        private static void AddInfoSysCategory(string level, Survey.Model.Survey survey)
        {
            Category cat = new Category() { Name = "Information System Description and Purpose", Id = "CInfoSys", Enabled = true };
            survey.Categories.Add(cat);
            
            SurveyHelper.AddFreeFormTopic(cat, "Function and Purpose",
                "SI007",
                "What is the function/purpose of the system? [Provide a short, high-level description of the function/purpose of the system.]");
        }
        
        private static void AddC040Category(string level, Model.Survey survey)
        {
            Category cat = new Category() { Name = "C040 - Identify and manage information system flaws", Id = "C040", Enabled = true };
            survey.Categories.Add(cat);

            // SI008 is added at every level, and SI009 joins it only for levels "2" and "3".
            AddSandITopic(cat, "SI008", "Flaw Remediation - CMMC Ctrl: SI.1.210 - Identify, report, and correct information and information system flaws in a timely manner. (NIST 800-171 Rev. 2 Ctrl Ref: 3.14.1)", "Does the company identify, report, and correct information and information system flaws in a timely manner?");

            if (level == "2" || level == "3")
            {
                AddSandITopic(cat, "SI009", "Security Alerts, Advisories, and Directives - CMMC Ctrl: SI.2.214 - Monitor system security alerts and advisories and take action in response. (NIST 800-171 Rev. 2 Ctrl Ref: 3.14.3)", "Has the company established practices to monitor system security alerts and advisories and take action in response?");
            }
        }

        private static void AddC041Category(string level, Model.Survey survey)
        {
            Category cat = new Category() { Name = "C041 - Identify malicious content", Id = "C041", Enabled = true };
            // C041 and its three topics are added at every level. Topics keep call order, so SI017
            // comes third here, after SI011.
            survey.Categories.Add(cat);

            AddSandITopic(cat, "SI010", "Malicious Code Protection - CMMC Ctrl: SI.1.211 - Provide protection from malicious code at appropriate locations within organizational information systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.14.2)", "Has the company established procedures to provide protection from malicious code at appropriate locations within the organization information systems? If so, please attach a copy of the procedures or enter information about the procedures in the notes field below?");

            AddSandITopic(cat, "SI011", "Malicious Code Protection - CMMC Ctrl: SI.1.213 - Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed. (NIST 800-171 Rev. 2 Ctrl Ref: 3.14.5)", "Has the company established procedures to perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed?");

            AddSandITopic(cat, "SI017", "Malicious Code Protection - CMMC Ctrl: SI.1.212 - Update malicious code protection mechanisms when new releases are available. (NIST 800-171 Rev. 2 Ctrl Ref: 3.14.4)", "Does the company update malicious code protection mechanisms when new releases are available?");
        }

        private static void AddC042Category(string level, Model.Survey survey)
        {
            // Built for every level but attached only for "2" or "3"; any other level leaves it
            // out of the survey.
            Category cat = new Category() { Name = "C042 - Perform network and system monitoring", Id = "C042", Enabled = true };

            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);

                AddSandITopic(cat, "SI012", "Network System Monitoring - CMMC Ctrl: SI.2.216 - Monitor organizational systems, including inbound and outbound communications traffic, to detect attacks and indicators of potential attacks. (NIST 800-171 Rev. 2 Ctrl Ref: 3.14.6)", "Has the company implemented a mechanism to monitor organizational systems, including inbound and outbound communications traffic, to detect attacks and indicators or potential attacks?");

                AddSandITopic(cat, "SI013", "System Access Monitoring - CMMC Ctrl: SI.2.217 - Identify unauthorized use of organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.14.7)", "Does the company monitor the information system to identify unauthorized access and use?");
            }

            // Level "3" has already passed the check above, so SI014 is appended after SI012 and
            // SI013 in the attached category.
            if (level == "3")
            {
                AddSandITopic(cat, "SI014", "System Monitoring - CMMC Ctrl: SI.3.218 - Employ spam protection mechanisms at information system access entry and exit points.", "Are spam protection mechanisms employed at information system access entry and exit points?");
            }
        }

        private static void AddC043Category(string level, Model.Survey survey)
        {
            // C043 and its two email-protection topics, SI015 and SI016, appear only at level "3".
            Category cat = new Category() { Name = "C043 - Implement advanced email protections", Id = "C043", Enabled = true };

            if (level == "3")
            {
                survey.Categories.Add(cat);

                AddSandITopic(cat, "SI015", "Email Protection - CMMC Ctrl: SI.3.219 - Implement email forgery protections.", "Are email forgery protections implemented?");

                AddSandITopic(cat, "SI016", "Email Protection - CMMC Ctrl: SI.3.220 - Utilize sandboxing to detect or block potentially malicious email.", "Is sandboxing utilized to detect and block potentially malicious email?");
            }
        }
    }
}
