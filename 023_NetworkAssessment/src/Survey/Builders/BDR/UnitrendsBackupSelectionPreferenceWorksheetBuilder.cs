/*
 * Builds the BDR backup-selection preference survey: one category holding a single multiple-choice
 * override topic, whose options come from the model choice list and whose answer can be preset
 * from a caller-supplied response. Generate sets the survey metadata and adds the category. It
 * then applies the shared helpers that keep the survey non-empty, mark every topic mandatory and
 * fill in section numbers.
 */
using NetworkAssessment.Survey.Model;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.BDR
{
    public class UnitrendsBackupSelectionPreferenceWorksheetBuilder
    {
        /// <summary>
        /// Passing a previously saved answer as response restores it, while an unmatched value
        /// leaves the default answer in place.
        /// </summary>
        public static Model.Survey Generate(string response = "")
        {
            var survey = new Model.Survey();
            survey.Module = Model.Survey.InFormModule.BDR;
            survey.Name = BdrConstants.TITLE_UNITRENDSBACKUPSELECTION;
            survey.Instructions = "Based on your backup needs a recommended Unitrends solution will be suggested.  " +
                "You may wish to override this selection with a more suitable model based on external information.";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.SortOrder = 5000;

            AddPreferenceCategory(survey, response);

            Util.SurveyHelper.EnsureSurveyNotEmpty(survey);
            Util.SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        static void AddPreferenceCategory(Model.Survey survey, string response = "")
        {
            var category = new Category { Name = "Recommended Unitrends Model", Id = "c1", Enabled = true };
            category.Instructions = "";
            var recommendatonTopic = Util.SurveyHelper.AddMultipleChoiceTopic(
                category,
                "Recommendation Override",
                "PREFERENCE",
                "A suggested model will be determined based on the data given. You can optionally choose a specific model " +
                "below for the recommendation if a better fit is found.",
                new List<string>(),
            BdrConstants.GetUnitrendsBDRModelChoices().ToArray());
            // The default stays unless response exactly matches one of the model choices, using
            // ordinal case-sensitive string equality, so an unknown or stale saved value falls
            // back to it.
            recommendatonTopic.Response = "Use suggested model";
            if (BdrConstants.GetUnitrendsBDRModelChoices().Contains(response))
                recommendatonTopic.Response = response;
            survey.Categories.Add(category);
        }
    }
}
