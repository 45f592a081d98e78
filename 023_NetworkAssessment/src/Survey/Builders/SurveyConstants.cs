/*
 * Holds a shared title string for the issue exception worksheet.
 */
using System;

namespace NetworkAssessment.Survey.Builders
{
    public static class SurveyConstants
    {
        public static String TITLE_ISSUEEXCEPTION = "Issue Exception Worksheet";
    }
}
