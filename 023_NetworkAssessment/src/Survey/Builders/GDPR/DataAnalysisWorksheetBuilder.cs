/*
 * Builds the Data Analysis worksheet survey for the GDPR module, with one fixed "Not Specified"
 * category. That category holds a single yes/no topic already answered "No". Topics are then
 * passed to SetAllTopicsMandatory with true and section numbers are filled in. The numbering call
 * runs only after every category has been added, so it sees the finished list.
 */
using System.Collections.Generic;

namespace NetworkAssessment.Survey.Builders.GDPR
{
    public class DataAnalysisWorksheetBuilder
    {
        public static NetworkAssessment.Survey.Model.Survey Generate()
        {
            NetworkAssessment.Survey.Model.Survey retVal = new NetworkAssessment.Survey.Model.Survey();

            retVal.Name = GdprConstants.TITLE_DATAANALYSISWORKSHEET;
            retVal.Instructions = "";
            retVal.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            retVal.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR;

            // This is the only category added, so the worksheet always has exactly one category
            // and one topic.
            AddNotSpecifiedCategory(retVal);

            NetworkAssessment.Survey.Util.SurveyHelper.SetAllTopicsMandatory(retVal, true);
            retVal.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return retVal;
        }

        private static void AddNotSpecifiedCategory(NetworkAssessment.Survey.Model.Survey survey)
        {
            NetworkAssessment.Survey.Model.Category c = new NetworkAssessment.Survey.Model.Category();
            c.Name = "Not Specified";
            c.Id = "not_specified";
            c.Enabled = true;
            var t = NetworkAssessment.Survey.Util.SurveyHelper.AddYesNoTopic(c, "Topic Specification",
                "GDPR_CHILD_SPECIFIED", "Has your organisation specified what topics this worksheet has?",
                new List<string>());
            // Presetting the response to "No" means the survey starts with an answer rather than a
            // blank one.
            t.Response = "No";
            survey.Categories.Add(c);
        }
    }
}
