/*
 * Builds the NIST external information system worksheet as a survey with one category holding one
 * table topic, in which respondents list each external system with its name, description, purpose,
 * business owner and a criticality rating. Generate fills in the survey header and calls
 * AddExternalInformationSystemCategory to attach the category and its table. It then makes the
 * topics mandatory and numbers the categories and topics. Each display string is paired with a
 * localized lookup keyed by the category constant and an S-code, with the English text passed as
 * the default.
 */
using System.Collections.Generic;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;


namespace NetworkAssessment.Survey.Builders.NIST
{
    public class ExternalInformationSystemWorksheetBuilder
    {
        /// <summary>
        /// Used both as the survey Name and as the localization namespace for every S-code lookup
        /// in this builder, so changing it changes which localized strings are found.
        /// </summary>
        private const string category = "NIST External Information System Worksheet";

        /// <summary>
        /// Builds a new survey on each call from constants only, with no input and no shared state.
        /// </summary>
        public static Model.Survey Generate()
        {
            Model.Survey survey = new Model.Survey();

            survey.Name = category; // This is the name of the category... The building block will look up the localized name using this value
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "External Information System Worksheet");
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.NIST;

            AddExternalInformationSystemCategory(survey);

            // Runs after AddExternalInformationSystemCategory, so the table topic built there
            // already belongs to the survey when every topic is marked mandatory.
            SurveyHelper.SetAllTopicsMandatory(survey, true);

            // Called last, once all content is in place, so the numbering covers the finished
            // category and topic set.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Builds the single category and its single table topic, then attaches the topic to the
        /// category and the category to the survey.
        /// </summary>
        private static void AddExternalInformationSystemCategory(Model.Survey survey)
        {
            // External Information System
            Category categoryExSys = new Category
            {
                Name = "External Information Systems",
                Id = "externalinformationsystemworksheet",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S2", "External Information Systems")
            };

            // External Information System
            Topic tblTop = new Topic
            {
                Name = "External Information Systems",
                Id = "NIST_EXTERNALINFORMATIONSYSTEMWORKSHEET_TABLE",
                Style = SurveyHelper.TopicStyle.Table
            };
            // The English instructions here must stay in step with the S3 default below, because
            // the localized and plain texts are kept in separate properties.
            tblTop.Instructions = "This worksheet is used to document external information systems used by your organization. Add entries for each external information system along with a description, purpose for using the system, name of the business owner of the system, along with its criticality. Examples of external information systems include Salesforce, QuickBooks Online, and Office 365.";
            // Reuses S2, the same key and default as the category name, so the topic and its
            // category show the same localized title.
            tblTop.NameLocalized = InformInternationalization.NationalizationString(category, "S2", "External Information Systems");
            tblTop.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S3", "This worksheet is used to document external information systems used by your organization. Add entries for each external information system along with a description, purpose for using the system, name of the business owner of the system, along with its criticality. Examples of external information systems include Salesforce, QuickBooks Online, and Office 365.");

            // A fresh table with an empty column list must exist before the Add calls below.
            // CanAddRows lets respondents add one row per external system.
            tblTop.Table = new InformTable();
            tblTop.Table.Columns = new List<InformTableColumn>();
            tblTop.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;

            // The columns appear in the order they are added: Name, Description, Purpose, Business
            // Owner, Criticality. All are free text except the last.
            tblTop.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Name",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Name"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = "",
                IsKey = false
            });

            tblTop.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Description",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Description"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = ""
            });


            tblTop.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Purpose",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Purpose"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = ""
            });

            tblTop.Table.Columns.Add(new InformTableColumn() {
            
                Header = "Business Owner",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Business Owner"),
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Defaultvalue = ""
            });

            // Choices and ChoicesLocalized are parallel lists, with S9 through S12 in the same
            // order as Critical, High, Medium and Low, so the n-th localized label belongs to the
            // n-th choice. Defaultvalue "Medium" is the third entry, so a new row starts at
            // Medium.
            tblTop.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Criticality",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "Criticality"),
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Choices = new List<string> { "Critical", "High", "Medium", "Low" },
                Defaultvalue = "Medium",
                ChoicesLocalized = InformInternationalization.NationalizationList(category,new List<string>{ "S9", "S10", "S11", "S12" },new List<string>{ "Critical", "High", "Medium", "Low" }),
            });
     

            // The topic is added to the category before the category is added to the survey, which
            // leaves one category with one topic.
            categoryExSys.Topics.Add(tblTop);

            survey.Categories.Add(categoryExSys);
        }

    }
}
