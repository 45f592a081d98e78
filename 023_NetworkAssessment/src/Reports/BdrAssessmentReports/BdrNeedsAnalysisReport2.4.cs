/*
 * Decides whether the recovery time calculator can be shown by checking that one BDR needs survey
 * has a selected choice for each of nine topics.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Builders.BDR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    public partial class BdrNeedsAnalysisReport2
    {
        /// <summary>
        /// Returns true only when every one of the nine topic lookups yields a non-null, non-empty
        /// string, and false otherwise.
        /// </summary>
        public static bool ShowRecoveryTimeCalculator(List<Survey.Model.Survey> surveys)
        {
            // Starts as true, so the method reports the calculator as showable unless the check
            // below finds a gap.
            bool result = true;
            // All nine topic lookups below read from this one survey.
            Survey.Model.Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);
            string section1 = SurveyHelper.GetSelectedChoiceForTopicWithId(survey, "RECOVERY_TIME");
            string section2 = SurveyHelper.GetSelectedChoiceForTopicWithId(survey, "RECOVERY_POINT");
            string section3 = SurveyHelper.GetSelectedChoiceForTopicWithId(survey, "BACKUP_FREQUENCY");
            string section4 = SurveyHelper.GetSelectedChoiceForTopicWithId(survey, "RECOVERY_INITIATION");
            string section5 = SurveyHelper.GetSelectedChoiceForTopicWithId(survey, "DATA_LOCATION");
            string input1 = SurveyHelper.GetSelectedChoiceForTopicWithId(survey, "EMPLOYEES_AFFECTED");
            string input2 = SurveyHelper.GetSelectedChoiceForTopicWithId(survey, "AVERAGE_WAGE");
            string input3 = SurveyHelper.GetSelectedChoiceForTopicWithId(survey, "OVERHEAD_COST");
            string input4 = SurveyHelper.GetSelectedChoiceForTopicWithId(survey, "REVENUE_GENERATED");
            // One blank answer is enough to hide the calculator: if only AVERAGE_WAGE is empty,
            // the result is false.
            if (string.IsNullOrEmpty(section1) || string.IsNullOrEmpty(section2) || string.IsNullOrEmpty(section3) || string.IsNullOrEmpty(section4) || string.IsNullOrEmpty(section5) || string.IsNullOrEmpty(input1) || string.IsNullOrEmpty(input2) || string.IsNullOrEmpty(input3) || string.IsNullOrEmpty(input4))
            {
                result = false;
            }
            return result;
        }
    }
}
