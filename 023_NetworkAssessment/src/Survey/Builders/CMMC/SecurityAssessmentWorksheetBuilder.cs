/*
 * Builds the CMMC Security Assessment worksheet as an in-memory survey whose content depends on
 * the requested level string. Generate creates the survey and sets its header fields. It then runs
 * three category builders in a fixed order, and each one decides from the level whether its
 * category is attached and which controls go into it. Every control goes through
 * AddSecurityAssessmentTopic, which adds a four-answer question plus free-text follow-ups. Once
 * all categories are built, every topic is marked mandatory and section numbers are filled in.
 */
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    public class SecurityAssessmentWorksheetBuilder
    {
        /// <summary>
        /// The level is compared as an exact string, so only "2" and "3" produce content; "1", null
        /// or "03" give a survey with no categories. Level "2" gives C034 (CA001) and C035 (CA002,
        /// CA003), and level "3" adds CA004 to C035 plus category C036 with CA005.
        /// </summary>
        public static Model.Survey Generate(string level)
        {
            Model.Survey survey = new Model.Survey();

            survey.Name = "CMMC Security Assessment Worksheet";
            survey.Instructions = "Complete the following worksheet to document the organization’s compliance with the controls contained within the CMMC – Security Assessment (CA) control domain.  This worksheet should be completed by an Internal Auditor. ";
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            // Each builder appends to survey.Categories, so this call order is the category order
            // in the finished worksheet.
            AddC034Category(level, survey);
            AddC035Category(level, survey);
            AddC036Category(level, survey);

            // Both finishing calls come after every category builder so that they act on the
            // completed set of categories and topics.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Returns a new array on each call; the follow-up lookups match these labels by exact
        /// text, so a renamed label must be changed there too.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] {"Yes", "No", "Planned", "Not Applicable"};
        }

        /// <summary>
        /// Adds one control question and attaches a free-text follow-up to Yes, Planned and Not
        /// Applicable, while No gets none. Follow-up ids append .A, .B and .C to the topic id, so
        /// CA001 yields CA001.A, CA001.B and CA001.C.
        /// </summary>
        private static void AddSecurityAssessmentTopic(
            Category cat, string topicId, string topicName, string topicInstructions)
        {
            var topic = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());
            
            // Single throws unless exactly one choice carries this label, so each label must
            // appear once in the choice list.
            var yesChoice = topic.Choices.Where(c => c.Label == "Yes").Single();
            SurveyHelper.AddFreeFormFollowupTopic(yesChoice, "Describe the mechanism implemented to meet this control requirement.", topicId + ".A");

            var plannedChoice = topic.Choices.Where(c => c.Label == "Planned").Single();
            SurveyHelper.AddFreeFormFollowupTopic(plannedChoice, "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B");
            
            var naChoice = topic.Choices.Where(c => c.Label == "Not Applicable").Single();
            SurveyHelper.AddFreeFormFollowupTopic(naChoice, "Document the rationale as to reason that this control is not applicable.",
                topicId + ".C");
        }
        
        private static void AddC034Category(string level, Model.Survey survey)
        {
            // The category object is created for every level but is attached to the survey only
            // inside the level check.
            Category cat = new Category() { Name = "C034 - Develop and Manage a System Security Plan", Id="C034", Enabled = true };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);
                AddSecurityAssessmentTopic(cat, "CA001", "System Security Plans - CMMC Ctrl: CA.2.157 - Develop, document, and periodically update system security plans that describe system boundaries, system environments of operation, how security requirements are implemented, and the relationships with or connections to other systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.12.4)", "Has the company developed system security plans consistent with the organization’s information system architecture based on the criteria contained in the control requirement?");
            }
        }

        private static void AddC035Category(string level, Model.Survey survey)
        {
            Category cat = new Category() { Name = "C035 - Define and Manage Controls", Id = "C035", Enabled = true };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);
                AddSecurityAssessmentTopic(cat, "CA002", "Security Assessments - CMMC Ctrl: CA.2.158 - Periodically assess the security controls in organizational systems to determine if the controls are effective in their application. (NIST 800-171 Rev. 2 Ctrl Ref: 3.12.1)", "Has a periodic (e.g., annual) security assessment been conducted to ensure that security controls are implemented correctly and meet the security requirements?");
                AddSecurityAssessmentTopic(cat, "CA003", "Plans of Action - CMMC Ctrl: CA.2.159 - Develop and implement plans of action designed to correct deficiencies and reduce or eliminate vulnerabilities in organizational systems. (NIST 800-171 Rev. 2 Ctrl Ref: 3.12.2)", "Is there an action plan to remediate identified weaknesses or deficiencies?");
            }

            // Level "3" has already passed the check above, so CA004 is appended after CA002 and
            // CA003 in the category already added; level "2" skips it.
            if (level == "3")
            {
                AddSecurityAssessmentTopic(cat, "CA004", "Continuous Monitoring - CMMC Ctrl: CA.3.161 - Monitor security controls on an ongoing basis to ensure the continued effectiveness of the controls. (NIST 800-171 Rev. 2 Ctrl Ref: 3.12.3)", "Are continuous monitoring tools deployed for front internet facing systems (computers with IP addresses that can be reached from the internet) or those used to store or transmit sensitive data?");
            }
        }

        private static void AddC036Category(string level, Model.Survey survey)
        {
            Category cat = new Category() { Name = "C036 - Perform code reviews", Id = "C036", Enabled = true };
            if (level == "3")
            {
                survey.Categories.Add(cat);
                AddSecurityAssessmentTopic(cat, "CA005", "Enterprise Software - CMMC Ctrl: CA.3.162 - Employ a security assessment of enterprise software that has been developed internally, for internal use, and that has been organizationally defined as an area of risk.", "Has the company performed a security assessment of enterprise software consistent with the criteria in this control requirement?");
            }
        }
    }
}
