/*
 * Builds the shorter BDR needs worksheet from the full builder's public category helpers, using no
 * scan data and no flags.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.BDR {
    public class QuickBdrNeedsWorksheetBuilder {
        public static Model.Survey Generate() {
            Model.Survey survey = new Model.Survey();

            survey.Module = Model.Survey.InFormModule.BDR;
            // Shares the title and sort order of the full needs worksheet, so both carry the same
            // name.
            survey.Name = BdrConstants.TITLE_BDRNEEDS;
            survey.Instructions = "This worksheet gathers information from you about the environment and existing BDR solution that cannot be gathered through automated scans.";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.SortOrder = 5000;

            // Omits employee count and the current backup solution; recovery needs is always
            // included here, without a Obvenia check.
            BdrNeedsWorksheetBuilder.AddCompanyInfoCategory(survey, true);
            BdrNeedsWorksheetBuilder.AddRecoveryNeedsCategory(survey);
            // Runs after both categories exist, so every topic here, including the virtualization
            // preference question, is required.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            SurveyHelper.EnsureSurveyNotEmpty(survey);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }
    }
}
