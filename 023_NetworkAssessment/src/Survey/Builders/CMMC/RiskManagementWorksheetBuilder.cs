/*
 * Builds a CMMC Risk Management questionnaire whose content depends on the requested level.
 * Generate creates an empty survey and has two category builders append categories and topics to
 * it. It then marks every topic mandatory and fills in section numbers. Each topic is a
 * four-choice question with free-form follow-ups tied to three of its answers. Level "2" yields
 * three topics, level "3" yields six, and any other value yields a survey with no categories.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Linq;
using Choice = NetworkAssessment.Survey.Model.Choice;
using Topic = NetworkAssessment.Survey.Model.Topic;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    public class RiskManagementWorksheetBuilder
    {
        /// <summary>
        /// The level is compared as an exact string, so "3" adds both categories with three topics
        /// each, while " 3", null or "4" add nothing.
        /// </summary>
        public static global::NetworkAssessment.Survey.Model.Survey Generate(string level)
        {
            var survey = new global::NetworkAssessment.Survey.Model.Survey();

            survey.Name = "CMMC Risk Management Worksheet";
            survey.Instructions = "Complete the following worksheet to document the organization’s compliance with the controls contained within the CMMC – Risk Management (RM) control domain.  This worksheet should be completed by an Internal Auditor. ";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            AddC031Category(level, survey);
            AddC032Category(level, survey);

            // This runs after both builders so that every topic they added is made mandatory
            // before section numbers are filled in.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// A new array is returned on each call. The labels must match the literals looked up with
        /// Single below, because Single throws if no choice carries that exact label.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }

        private static void AddRiskManagementTopic(Category cat, string topicId, string topicName, string topicInstructions)
        {
            var topic = cat.AddMultipleChoiceTopic(topicName, topicId, topicInstructions, null, GetCmmcChoices());
            // Follow-up ids are derived from the topic id, so RM001 gives RM001.A, RM001.B and
            // RM001.C; the "No" answer gets no follow-up.
            topic.AddFreeFormFollowupTopic(topic.Choices.Single(c => c.Label == "Yes"), "Describe the mechanism implemented to meet this control requirement.", topicId + ".A");
            topic.AddFreeFormFollowupTopic(topic.Choices.Single(c => c.Label == "Planned"), "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B");
            topic.AddFreeFormFollowupTopic(topic.Choices.Single(c => c.Label == "Not Applicable"), "Document the rationale as to reason that this control is not applicable.", topicId + ".C");
        }

        private static void AddC031Category(string level, Model.Survey survey)
        {
            // The category is created before the level check; for levels other than "2" or "3" it
            // is never added to the survey and is discarded.
            Category cat = new Category { Name = "C031 - Identify and Evaluate Risk", Id = "C031", Enabled = true };
            // The category is added to the survey only inside this branch.
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);
                AddRiskManagementTopic(cat, "RM001", "Risk Assessment - CMMC Ctrl: RM.2.141 - Periodically assess the risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals, resulting from the operation of organizational systems and the associated processing, storage, or transmission of CUI. (NIST 800-171 Rev. 2 Ctrl Ref: 3.11.1)",
                    "Does the company periodically assess risk using the criteria set forth in the control requirement?");
                AddRiskManagementTopic(cat, "RM002", "Vulnerability Scanning - CMMC Ctrl: RM.2.142 - Scan for vulnerabilities in organizational systems and applications periodically and when new vulnerabilities affecting those systems and applications are identified. (NIST 800-171 Rev. 2 Ctrl Ref: 3.11.2)",
                    "Are systems and applications periodically scanned for common and new vulnerabilities?");
            }
            // Level "3" also passed the check above, so the category is already in the survey when
            // RM003 is appended; this block relies on that ordering.
            if (level == "3")
            {
                AddRiskManagementTopic(cat, "RM003", "Risk Prioritization - CMMC Ctrl: RM.3.144 - Periodically perform risk assessments to identify and prioritize risks according to the defined risk categories, risk sources, and risk measurement criteria.",
                    "During the risk assessment process, does the company prioritize risks according to defined risk categories, risk sources, and risk measurement criteria in accordance with this control requirement?");
            }
        }
        private static void AddC032Category(string level, Model.Survey survey)
        {
            // This follows the same pattern as the C031 builder: the category is discarded unless
            // the level is "2" or "3".
            Category cat = new Category { Name = "C032 - Manage Risk", Id = "C032", Enabled = true };
            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);
                AddRiskManagementTopic(cat, "RM004", "Vulnerability Remediation - CMMC Ctrl: RM.2.143 - Remediate vulnerabilities in accordance with risk assessments. (NIST 800-171 Rev. 2 Ctrl Ref: 3.11.3)",
                    "Do system owners and company managers upon recognition of any vulnerability provide an action plan for remediation, acceptance, avoidance, or transference of the vulnerability risk?");
            }
            // As in C031, these level-3 topics rely on the category having been added to the
            // survey by the branch above.
            if (level == "3")
            {
                AddRiskManagementTopic(cat, "RM005", "Risk Mitigation Plans - CMMC Ctrl: RM.3.146 - Develop and implement risk mitigation plans.",
                   "Has the company developed and implemented risk mitigation plans in accordance with this requirement?");
                AddRiskManagementTopic(cat, "RM006", "Restrict Non-supported Product Use - CMMC Ctrl: RM.3.147 - Manage non-vendor-supported products (e.g., end of life) separately and restrict as necessary to reduce risk.",
                   "Does the company manage non-vendor supported products separately and restrict as necessary to reduce risk in accordance with this control requirement?");
            }
        }
    }
}
