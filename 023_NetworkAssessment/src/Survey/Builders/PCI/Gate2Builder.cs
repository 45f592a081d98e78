/*
 * Builds the fixed Gate 2 PCI worksheet, which has one enabled category with a single yes/no
 * question confirming the PCI deep scans are finished, then applies the shared survey finishing
 * steps.
 */
using System.Collections.Generic;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.PCI
{
    public static class Gate2Builder
    {
        public static Model.Survey Generate()
        {
            var survey = new Model.Survey();
            survey.Module = Model.Survey.InFormModule.PCI;
            survey.Name = PciConstants.TITLE_GATE2;
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;

            AddCompletionCategory(survey);

            // 5006 places it after the deep scan selection worksheet (5005) and before the PAN
            // scan verification worksheet (5010).
            survey.SortOrder = 5006;
            survey.EnsureSurveyNotEmpty();
            survey.SetAllTopicsMandatory();
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        private static void AddCompletionCategory(Model.Survey survey)
        {
            var category = new Model.Category() { Name = "Gate 2 Completion", Id = "c1", Enabled = true };
            category.Instructions = "";

            // Tagged GATE2. The tag list holds one empty string rather than being empty.
            category.AddYesNoTopic(@"Are all PCI Deep Scans complete?", "GATE2",
                 "Mark the response as Yes when you are ready to move onto the next phase. You may wish to run additional PCI Deep Scans to further enhance your collection or continue without further collection.  For PCI Compliance purposes, a sampling may be sufficient. ",
                 new List<string>() { "" });

            survey.Categories.Add(category);
        }
    }
}
