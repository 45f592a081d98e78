/*
 * Builds the BDR gate worksheet: one mandatory yes/no question, under the key "GATE1" in the "Scan
 * Completion" category, which the user answers once initial data collection is finished.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.BDR {
    public static class Gate1Builder {

        public static NetworkAssessment.Survey.Model.Survey Generate() {
            NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();

            survey.Module = Model.Survey.InFormModule.BDR;
            survey.Name = BdrConstants.TITLE_GATE1;
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
            AddCompletionCategory(survey);
            // SortOrder is 5001, one above the 5000 the other BDR worksheets use. Setting it after
            // the category is added does not change the content.
            survey.SortOrder = 5001;

            SurveyHelper.EnsureSurveyNotEmpty(survey);
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        private static void AddCompletionCategory(NetworkAssessment.Survey.Model.Survey survey) {
            Model.Category category = new Model.Category() { Name = "Scan Completion", Id = "c1", Enabled = true };
            category.Instructions = "";

            // This topic has no default response, so the user must set it explicitly once the
            // mandatory pass has run.
            SurveyHelper.AddYesNoTopic(category, "Are all initial data collection complete?",
                "GATE1", "Mark the response as Yes when you are ready to move onto the next phase. You may wish to run additional local collection to further enhance your collection or continue without further collection. ",
                new List<String> { "" });

            survey.Categories.Add(category);
        }
    }
}
