/*
 * Helpers for survey result reports: translating one worksheet title, building stock "no
 * responses" strings, joining topic tags, deciding when a table of contents entry is plain text,
 * and stamping category ids onto topics. The translation method and both string fields read the
 * shared static categoryResx, so what they return depends on its value at the moment they run.
 */
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using System;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Builders;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word;
using NetworkDetectiveHelper;
using System.Linq;
using System.Windows.Forms;
using NetworkAssessment.Survey.Builders.NIST;
using NetworkAssessment.Properties;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        public static string TranslationsNistAntivirusVerificationWorksheet(string surveyName, string reportText, bool outputResults) {
            // categoryResx is shared static state: it points at the survey's resource set only for
            // the lookup below and is then set back to the fixed value, so code reading it in
            // between sees the survey-specific value.
            categoryResx = GetSurveyName(surveyName);
            string val = reportText;
            if (!outputResults) val = "";
            // For the one matched title the switch replaces val even when outputResults is false,
            // so that title is translated either way; any other text yields "" when outputResults
            // is false and the input unchanged otherwise.
            switch (reportText) {
                case "NIST Antivirus Verification Worksheet":  val = IL8N.IL8NHelper._getstring(categoryResx, "S1", "NIST CSF Antivirus Verification Worksheet");  break;
            }
            categoryResx = "Survey Results Docx New";
            return val;
        }


        private static IReportStyle _reportStyle = null;
        private delegate void FormatInformTableCell(Independentsoft.Office.Spreadsheet.Cell cell, string value, int column);

        /// <summary>
        /// Evaluated once, during static initialization, with whatever categoryResx holds at that
        /// moment.
        /// </summary>
        public static string NoResponsesFilledParenthesis = " " + IL8N.IL8NHelper._getstring(categoryResx, "S65", "(No Responses Filled)");

        public static string SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered = " (" +
        IL8N.IL8NHelper._getstring(categoryResx, "S51", "The report was generated before any responses were entered.") + ")";

        public static string GetTagsAsString(Topic topic) {
            string tags = string.Empty;
            if (topic == null || topic.Tags == null) {
                return tags;
            }
            // Tags are joined with no separator, so tags "A" and "B" give "AB"; a null topic or
            // tag list gives an empty string.
            tags = string.Join("", topic.Tags);
            return tags;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the issue-exception title qualifies in any module,
        /// while the other two titles need their matching module.
        /// </summary>
        public static bool SurveyRequiresTableOfContentsPlainTextInsteadOfLinkIfResponseNotFilled(Survey.Model.Survey survey) {
            // Return plain text instead of a link if the response is not filled for the following attributes
            if (survey.Name.Equals(SurveyConstants.TITLE_ISSUEEXCEPTION)
                || survey.Name.Equals(PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET) && survey.Module == Survey.Model.Survey.InFormModule.PCI
                || survey.Name.Equals(HipaaConstants.TITLE_SECURITYEXCEPTION) && survey.Module == Survey.Model.Survey.InFormModule.HIPAA) {
                return true;
            }
            return false;
        }

        private static int highestColumns = 0;

        public SurveyResults() {

        }

        public static void PopulateTopicCategoryIds(Category category) {
            foreach (var topic in category.Topics) {
                topic.CategoryId = category.Id;
                // Follow-up topics get their parent's category id; only one level of follow-up is
                // visited.
                if (topic.FollowUpTopic != null) {
                    topic.FollowUpTopic.CategoryId = category.Id;
                }
            }
        }
    }
}
