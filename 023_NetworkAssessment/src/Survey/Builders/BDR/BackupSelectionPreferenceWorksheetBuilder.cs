/*
 * Builds the backup selection preference survey. Generate sets the survey's fixed fields and calls
 * AddPreferenceCategory, which adds one category holding a single multiple-choice topic for
 * overriding the suggested model. Generate then applies the helper passes to the finished survey.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Web;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using static NetworkAssessment.Survey.Builders.BDR.BdrConstants;

namespace NetworkAssessment.Survey.Builders.BDR
{
    public class BackupSelectionPreferenceWorksheetBuilder
    {
        /// <summary>
        /// response carries an earlier answer to restore; the default empty string leaves the topic
        /// at its default answer.
        /// </summary>
        public static Survey.Model.Survey Generate(String response = "")
        {
            Survey.Model.Survey survey = new Survey.Model.Survey();
            survey.Module = Survey.Model.Survey.InFormModule.BDR;
            survey.Name = BdrConstants.TITLE_BACKUPSELECTION;
            survey.Instructions = "Based on your backup needs a recommended Obvenia solution will be suggested.  You may wish to override this selection with a more suitable model based on external information.";
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.SortOrder = 5000;
            
            AddPreferenceCategory(survey, response);

            // These run after the category is added, so its topic is covered by the mandatory flag
            // and the section numbering.
            SurveyHelper.EnsureSurveyNotEmpty(survey);
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;

        }

        private static void AddPreferenceCategory(Survey.Model.Survey survey, string response = "")
        {
            Model.Category category = new Category();            
            category.Name = "Recommended Obvenia Model";
            // The fixed id c1 identifies the only category this survey has.
            category.Id = "c1";
            category.Enabled = true;
            category.Instructions = "";
       
            var topic = SurveyHelper.AddMultipleChoiceTopic(category, "Recommendation Override", "PREFERENCE", "A suggested model will be determined based on the data given. You can optionally choose a specific model below for the recommendation if a better fit is found.", new List<string>(), BdrConstants.GetObveniaBDRModelChoices().ToArray());
            topic.Response = "Use suggested model";
            // Only a value found in the model choice list replaces the default. An empty or
            // unknown response keeps Use suggested model.
            if (BdrConstants.GetObveniaBDRModelChoices().Contains(response)) {
                topic.Response = response;
            }
            survey.Categories.Add(category);
        }        
    }
}
