/*
 * Builds a blank worksheet on which the user records the external information systems the
 * organization uses; it takes no input data. Generate creates the survey and calls
 * AddExternalInformationSystemCategory, which adds one category holding one table topic with five
 * editable columns and no rows. Generate then marks all topics mandatory and numbers the sections.
 * Localized strings are looked up under this file's category constant with S-codes S1 to S12.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Survey.Builders.CM2
{
   public class ExternalInformationSystemWorksheetBuilder
   {
      /// <summary>
      /// Scope string for the localization lookups. It is separate from the category's display
      /// name.
      /// </summary>
      private const string category = "NIST External Information System Worksheet";

      public static Model.Survey Generate()
      {
         Model.Survey survey = new Model.Survey();
         survey.Name = Cm2Constants.TITLE_EXTERNALINFORMATIONSYSTEMWORKSHEET;
         survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "External Information System Worksheet");
         survey.Instructions = "";
         survey.FormType = Model.Survey.InFormType.Mixed;
         survey.Module = Model.Survey.InFormModule.General;
         
         // The category must be added before SetAllTopicsMandatory and the section numbering run,
         // or its topic would be missed by both.
         AddExternalInformationSystemCategory(survey);
         

         SurveyHelper.SetAllTopicsMandatory(survey, true);

         survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

         return survey;
      }
      

      /// <summary>
      /// Creates the category and its single topic, adds the columns, and appends the category to
      /// the survey last.
      /// </summary>
      private static void AddExternalInformationSystemCategory(Model.Survey survey)
      {
         Category cat = new Category
         {
            Name = "External Information Systems",
            Id = "externalinformationsystemworksheet",
            Enabled = true,
            NameLocalized = InformInternationalization.NationalizationString(category, "S2", "External Information Systems")
         };
         Topic topic = new Topic
         {
            Name = "External Information Systems",
            Id = "NIST_EXTERNALINFORMATIONSYSTEMWORKSHEET_TABLE",
            Style = SurveyHelper.TopicStyle.Table
         };
         topic.Instructions = "This worksheet is used to document external information systems used by your organization. Add entries for each external information system along with a description, purpose for using the system, name of the business owner of the system, along with its criticality. Examples of external information systems include Salesforce, QuickBooks Online, and Office 365.";
         // S2 is also the key for the category's localized name, so the category and the topic
         // show the same localized text.
         topic.NameLocalized = InformInternationalization.NationalizationString(category, "S2", "External Information Systems");
         // The English fallback repeats topic.Instructions word for word, so changes to the
         // instruction wording need to be made in both places.
         topic.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S3", "This worksheet is used to document external information systems used by your organization. Add entries for each external information system along with a description, purpose for using the system, name of the business owner of the system, along with its criticality. Examples of external information systems include Salesforce, QuickBooks Online, and Office 365.");

         topic.Table = new InformTable();
         // Assigns a fresh list so the column set is exactly the five Add calls below.
         topic.Table.Columns = new List<InformTableColumn>();
         // No rows are seeded, so every entry in this table comes from the user adding rows.
         topic.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;

         // None of the five columns is marked as a key, unlike the data-driven tables in the other
         // builders.
         topic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "Name",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Name"),
            ColumnStyle = SurveyHelper.ColumnStyle.Text,
            Defaultvalue = "",
            IsKey = false
         });


         topic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "Description",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Description"),
            ColumnStyle = SurveyHelper.ColumnStyle.Text,
            Defaultvalue = ""
         });

         topic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "Purpose",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Purpose"),
            ColumnStyle = SurveyHelper.ColumnStyle.Text,
            Defaultvalue = ""
         });

         topic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "Business Owner",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Business Owner"),
            ColumnStyle = SurveyHelper.ColumnStyle.Text,
            Defaultvalue = ""
         });

         // The choices list and the S9 to S12 codes are paired by position. Medium is preselected
         // for each new row.
         topic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "Criticality",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "Criticality"),
            ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
            Choices = new System.Collections.Generic.List<string>() { "Critical", "High", "Medium", "Low" },
            Defaultvalue = "Medium",
            ChoicesLocalized = InformInternationalization.NationalizationList(category,
                                  new List<string>() { "S9", "S10", "S11", "S12" },
                                    new List<string>() { "Critical", "High", "Medium", "Low" })
         });

         // The topic goes into the category before the category is added to the survey, and
         // Generate's mandatory and numbering passes then run on the completed survey.
         cat.Topics.Add(topic);
         survey.Categories.Add(cat);
      }
   }
}
