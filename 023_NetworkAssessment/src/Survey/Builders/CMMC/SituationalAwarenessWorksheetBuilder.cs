/*
 * Builds the CMMC Situational Awareness worksheet as a survey with at most one category. Generate
 * sets the header fields and lets AddC037Category add content only for level "3". It then marks
 * all topics mandatory and fills in section numbers. For any other level, including "2", the
 * survey comes back with no categories.
 */
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    public class SituationalAwarenessWorksheetBuilder
    {
        public static Model.Survey Generate(string level)
        {
            Model.Survey survey = new Model.Survey();

            survey.Name = "CMMC Situational Awareness Worksheet";
            survey.Instructions = "Complete the following worksheet regarding the compliance with the CMMC – Situational Awareness (SA) control domain.  This worksheet should be completed by an Internal Auditor";
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            AddC037Category(level, survey);

            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        private static string[] GetCmmcChoices()
        {
            return new string[] {"Yes", "No", "Planned", "Not Applicable"};
        }

        /// <summary>
        /// Adds a four-answer question with free-text follow-ups under Yes (.A), Planned (.B) and
        /// Not Applicable (.C), while No gets none. Here the Yes follow-up asks about procedures
        /// rather than a mechanism.
        /// </summary>
        private static void AddSituationalAwarenessTopic(
            Category cat, string topicId, string topicName, string topicInstructions)
        {
            var topic = SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());
            
            // Single throws unless exactly one choice has this label, which ties these lookups to
            // the labels returned by GetCmmcChoices.
            var yesChoice = topic.Choices.Where(c => c.Label == "Yes").Single();
            SurveyHelper.AddFreeFormFollowupTopic(yesChoice, "Describe the procedures defined and implemented to meet this control requirement.", topicId + ".A");

            var plannedChoice = topic.Choices.Where(c => c.Label == "Planned").Single();
            SurveyHelper.AddFreeFormFollowupTopic(plannedChoice, "Describe the plan to implement the controls necessary to meet this requirement.", topicId + ".B");
            
            var naChoice = topic.Choices.Where(c => c.Label == "Not Applicable").Single();
            SurveyHelper.AddFreeFormFollowupTopic(naChoice, "Document the rationale as to reason that this control is not applicable.",
                topicId + ".C");
        }

        private static void AddC037Category(string level, Model.Survey survey)
        {
            // The category is created inside the check, so nothing is built for other levels.
            // Level "3" yields C037 with SA001 and its follow-ups SA001.A, SA001.B and SA001.C.
            if (level == "3")
            {
                Category cat = new Category() { Name = "C037 - Implement threat monitoring", Id = "C037", Enabled = true };
                survey.Categories.Add(cat);
                AddSituationalAwarenessTopic(cat, "SA001", "Threat Monitoring - CMMC Ctrl: SA.3.169 - Receive and respond to cyber threat intelligence from information sharing forums and sources and communicate to stakeholders.", "Has the organization implemented policies and practices to periodically receive and respond to cyber threat intelligence from information sharing forums and sources and communicate to stakeholders?");
            }
        }
    }
}
