/*
 * Builds a survey that does not depend on level and has one category holding one table topic.
 * Respondents fill in the table row by row, one row per external system, with four text columns
 * and a three-way CUI Access choice. Generate sets the header, adds the category, then runs the
 * calls that act on the whole survey. Display texts go through
 * InformInternationalization.NationalizationString with the shared group name and a per-string
 * key.
 */
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    /// <summary>
    /// This program generates a generic CMMC External Information System Worksheet which contains CMMC-specific table used by all levels.
    /// </summary>
    public class ExternalInformationSystemWorksheetBuilder
    {
        #region Internationalization
        /// <summary>
        /// Group name passed as the first argument to every NationalizationString call in this
        /// class, together with keys S1, S2 and S4–S7.
        /// </summary>
        const string category = "NIST External Information System Worksheet";
        #endregion

        /// <summary>
        /// Main method that invokes the creation of the survey.
        /// </summary>
        public static Model.Survey Generate()
        {
            var survey = new Model.Survey();
            survey.Name = "External Information System Worksheet";
            // Name keeps the fixed English text. NameLocalized gets the lookup result for key S1,
            // with the same English text passed as the third argument.
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "External Information System Worksheet");

            survey.Instructions = "";

            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CMMC;

            // The only category builder here, so it runs before the calls below that act on the
            // whole survey.
            AddExternalInformationSystemCategory(survey);

            //all topics required
            SurveyHelper.SetAllTopicsMandatory(survey, true);

            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        private static void AddExternalInformationSystemCategory(Model.Survey survey)
        {
            #region Category: ExternalInformationSystemWorksheet
            var categoryExternalInformationSystemWorksheet = new Category()
            {
                Name = "External Information Systems",
                Id = "externalinformationsystemworksheet",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S2", "External Information Systems"),
            };

            //External Information System
            {
                // A single topic whose Style is Table; its answers are the table rows, not a
                // single choice.
                var topicSummaryTable = new Model.Topic()
                {
                    Name = "External Information Systems",
                    Id = "CMMC_EXTERNALINFORMATIONSYSTEMWORKSHEET_TABLE",
                    Style = SurveyHelper.TopicStyle.Table,
                };
                {
                    topicSummaryTable.Instructions = "This worksheet is used to document external information systems used by your organization. Add entries for each external information system along with a description, purpose for using the system, name of the business owner of the system, along with its “CUI Access” classification. Examples of external information systems include Salesforce, QuickBooks Online, and Office 365.";

                    // Columns is given a new empty list before the Add calls below. The list keeps
                    // insertion order: Name, Description, Purpose, Business Owner, CUI Access.
                    topicSummaryTable.Table = new InformTable();
                    topicSummaryTable.Table.Columns = new List<InformTableColumn>() { };

                    // CanAddRows lets rows be added to the table. No rows are created in this
                    // method, only columns.
                    topicSummaryTable.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;

                    topicSummaryTable.Table.Columns.Add(new InformTableColumn()
                    {
                        Header = "Name",
                        HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Name"),
                        ColumnStyle = SurveyHelper.ColumnStyle.Text,
                        Defaultvalue = "",
                        IsKey = false,
                    });
                    topicSummaryTable.Table.Columns.Add(new InformTableColumn()
                    {
                        Header = "Description",
                        HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Description"),
                        ColumnStyle = SurveyHelper.ColumnStyle.Text,
                        Defaultvalue = "",
                    });
                    topicSummaryTable.Table.Columns.Add(new InformTableColumn()
                    {
                        Header = "Purpose",
                        HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Purpose"),
                        ColumnStyle = SurveyHelper.ColumnStyle.Text,
                        Defaultvalue = "",
                    });
                    topicSummaryTable.Table.Columns.Add(new InformTableColumn()
                    {
                        Header = "Business Owner",
                        HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Business Owner"),
                        ColumnStyle = SurveyHelper.ColumnStyle.Text,
                        Defaultvalue = "",
                    });
                    // Unlike the four text columns, this one is multiple choice. Its Defaultvalue
                    // "No CUI" is one of its three Choices, so the default is always an allowed
                    // answer.
                    topicSummaryTable.Table.Columns.Add(new InformTableColumn()
                    {
                        Header = "CUI Access",
                        ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                        Choices = new List<string>() { "Has CUI", "No CUI", "Access gateway to CUI" },
                        Defaultvalue = "No CUI",
                    });
                    // The topic is added to the category here, and the category is added to the
                    // survey at the end of the method. The survey therefore ends up with exactly
                    // one category and one topic.
                    categoryExternalInformationSystemWorksheet.Topics.Add(topicSummaryTable);
                }
            }
            survey.Categories.Add(categoryExternalInformationSystemWorksheet);
            #endregion //Category
        }
    }
}
