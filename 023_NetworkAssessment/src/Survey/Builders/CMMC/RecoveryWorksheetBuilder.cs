/*
 * Builds the CMMC Recovery (RE) worksheet as a Model.Survey with one category, C029, about
 * backups. Generate fills the header, calls AddC029Category, and then marks every topic mandatory
 * and fills section numbers. The category is attached only for level "2" (RE001 and RE002) or "3"
 * (those plus RE003), and any other value returns a survey with no categories.
 */
using Independentsoft.Office.Odf;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    public class RecoveryWorksheetBuilder
    {
        public static Model.Survey Generate(string level)
        {
            var survey = new Model.Survey();
            survey.Name = "CMMC Recovery Worksheet";
            survey.Instructions =
                $"Complete the following worksheet to document the organization’s compliance with the controls contained within the CMMC – Recovery (RE) control domain.  This worksheet should be completed by an Internal Auditor. ";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            AddC029Category(level, survey);

            Util.SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        /// <summary>
        /// A new array is returned on each call, so no two topics share one choice array. The label
        /// lookups in AddRecoveryTopic match these strings by exact text, so renaming one here
        /// breaks them.
        /// </summary>
        private static string[] GetCmmcChoices()
        {
            return new string[] { "Yes", "No", "Planned", "Not Applicable" };
        }

        private static void AddRecoveryTopic(Model.Category cat, string topicId, string topicName, string topicInstructions)
        {
            // The helper takes the topic name before the id, which is the reverse of this method's
            // own parameter order.
            var topic = Util.SurveyHelper.AddMultipleChoiceTopic(cat, topicName, topicId, topicInstructions, null, GetCmmcChoices());

            // Single throws if no choice, or more than one, carries the label. Each follow-up id
            // is the topic id plus a suffix: RE001 gets RE001.A for Yes, RE001.B for Planned and
            // RE001.C for Not Applicable, and No gets none.
            Util.SurveyHelper.AddFreeFormFollowupTopic(
                        topic.Choices.Where(c => c.Label == "Yes").Single(),
                        "Describe the mechanism implemented to meet this control requirement.",
                        topicId + ".A",
                        "");

            Util.SurveyHelper.AddFreeFormFollowupTopic(
                        topic.Choices.Where(c => c.Label == "Planned").Single(),
                        $"Describe the plan to implement the controls necessary to meet this requirement.",
                        topicId + ".B",
                        "");

            Util.SurveyHelper.AddFreeFormFollowupTopic(
                        topic.Choices.Where(c => c.Label == "Not Applicable").Single(),
                        $"Document the rationale as to reason that this control is not applicable.",
                        topicId + ".C",
                        "");

        }

        private static void AddC029Category(string level, Model.Survey survey)
        {
            var cat = new Model.Category
            {
                Name = $"C029 - Managed Backups",
                Id = $"C029",
                Enabled = true
            };

            if (level == "2" || level == "3")
            {
                survey.Categories.Add(cat);
                AddRecoveryTopic(cat,
                    "RE001",
                    $"Regularly Perform and Test Data Backups - CMMC Ctrl: RE.2.137 - Regularly perform and test data backups.",
                    "Does the company regularly perform and test data backups?");

                AddRecoveryTopic(cat,
                    "RE002",
                    $"Protect CUI Backups - CMMC Ctrl: RE.2.138 - Protect the confidentiality of backup CUI at storage locations. (NIST 800-171 Rev. 2 Ctrl Ref: 3.8.9)",
                    "Is the confidentiality and integrity of backup CUI protected at the storage location?");
            }

            // For level "3" the branch above has already attached the category, so RE003 is
            // appended after RE002.
            if (level == "3")
            {
                AddRecoveryTopic(cat,
                    "RE003",
                    $"Perform Comprehensive Backups - CMMC Ctrl: RE.3.139 - Regularly perform complete, comprehensive, and resilient data backups as organizationally defined.",
                    "Does the company perform complete, comprehensive, and resilient data backups?");
            }
        }
    }
}
