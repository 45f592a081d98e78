/*
 * Builds the Azure enterprise application inventory survey from CloudData. Generate creates the
 * survey, and AddApplicationInventoryCategory attaches the topic from GetApplicationInventoryTopic
 * only when that topic has rows. Generate then marks every topic mandatory and numbers the
 * sections. GetApplicationInventoryTopic gets per-application dictionaries from
 * PopulateApplicationsTable and a secrets table, then emits one row per key of the app-id
 * dictionary. Its cells are added in the order of GetApplicationInventoryColumns. Localized text
 * comes from InformInternationalization, looked up by this file's category constant plus an S-code
 * with an English fallback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.style;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;

namespace NetworkAssessment.Survey.Builders.CM2
{
   public class EnterpriseApplicationInventoryWorksheetBuilder
   {
      /// <summary>
      /// Used only as the lookup scope for InformInternationalization. It is not the name of the
      /// survey's category.
      /// </summary>
      private const string category = "CM2 Enterprise Application Inventory Worksheet";

      /// <summary>
      /// Convenience overload. It supplies a default style whose date format gives two-digit day,
      /// abbreviated month and four-digit year, which the secret-expiry cell uses.
      /// </summary>
      public static Model.Survey Generate(CloudData data, string[] savedServices)
      {
         IReportStyle reportStyle = new DefaultIndependentSoftStyle();
         reportStyle.DateFormat = "dd-MMM-yyyy";
         return Generate(data, savedServices, reportStyle);
      }
      public static Model.Survey Generate(CloudData data, string[] savedServices, IReportStyle reportStyle)
      {
         Model.Survey survey = new Model.Survey();
         survey.Name = Cm2Constants.TITLE_ENTERPRISE_APP_INVENTORY_WORKSHEET;
         // S13 is also the key for the category's NameLocalized, so the survey and the category
         // share one localized title.
         survey.NameLocalized = InformInternationalization.NationalizationString(category, "S13", "Azure Enterprise Application Inventory");
         survey.Instructions = "";
         survey.FormType = Model.Survey.InFormType.Mixed;
         survey.Module = Model.Survey.InFormModule.General;

         AddApplicationInventoryCategory(survey, data, savedServices, reportStyle);

         // Called after the category is added so it reaches the topic. When the topic was left out
         // for having no rows, there is no topic to mark.
         SurveyHelper.SetAllTopicsMandatory(survey, true);

         survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

         return survey;
      }
      /// <summary>
      /// Six columns with App ID as the only key. Rows in GetApplicationInventoryTopic fill cells
      /// by position, so any change here needs a matching change in the row-building loop.
      /// </summary>
      public static List<InformTableColumn> GetApplicationInventoryColumns()
      {
         List<InformTableColumn> columns = new List<InformTableColumn>();
         columns.Add(new InformTableColumn
         {
            Header = "Display Name",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S2", "Display Name"),
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            Defaultvalue = "",
            IsKey = false
         });
         columns.Add(new InformTableColumn
         {
            Header = "App ID",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S3", "App ID"),
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            Defaultvalue = "",
            IsKey = true
         });
         columns.Add(new InformTableColumn
         {
            Header = "Sign In Audience",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Sign In Audience"),
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            Defaultvalue = "",
            IsKey = false
         });
         columns.Add(new InformTableColumn
         {
            Header = "Is Fallback Public Client",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Is Fallback Public Client"),
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            Defaultvalue = "",
            IsKey = false
         });
         columns.Add(new InformTableColumn
         {
            Header = "Client Secret Expires",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Client Secret Expires"),
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            Defaultvalue = "",
            IsKey = false
         });
         // ChoicesLocalized pairs S8 to S11 with the four English choices by position. The
         // default, Medium, stands until the user picks another level.
         columns.Add(new InformTableColumn
         {
            Header = "Criticality",
            HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Criticality"),
            ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
            Choices = new System.Collections.Generic.List<string>() { "Critical", "High", "Medium", "Low" },
            ChoicesLocalized = InformInternationalization.NationalizationList(category,
                                  new List<string>() { "S8", "S9", "S10", "S11" },
                                  new List<string>() { "Critical", "High", "Medium", "Low" }),
            Defaultvalue = "Medium"
         });
         return columns;
      }
      public static Topic GetApplicationInventoryTopic(CloudData data, string[] savedServices, IReportStyle reportStyle)
      {
         Topic topic = new Topic
         {
            Name = "Enterprise Application Inventory",
            Id = "MC_ENT_APPLICATION_TABLE",
            Style = SurveyHelper.TopicStyle.Table
         };
         topic.Instructions = "The table below details the enterprise applications discovered in the Azure Tenant. " +
            "For each application, specify the criticality.";

         topic.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Enterprise Application Inventory");
         topic.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S12", topic.Instructions);

         // The permissions are set to None here, whereas the external information system worksheet
         // uses CanAddRows.
         topic.Table = new InformTable
         {
            Permissions = SurveyHelper.TablePermissions.None
         };
         topic.Table.Columns = GetApplicationInventoryColumns();

         // All of these maps are keyed by application and are filled through ref by the helper
         // call below. The row loop reads them with the same key.
         Dictionary<string, string> applicationIDtoDisplayNameDictionary = new Dictionary<string, string>();
         Dictionary<string, string> applicationIDtoAppIdDictionaryDictionary = new Dictionary<string, string>();
         Dictionary<string, string> applicationIDtoSigninAudienceDictionary = new Dictionary<string, string>();
         Dictionary<string, string> applicationIDtoIsFallbackPublicClientDictionary = new Dictionary<string, string>();
         Dictionary<string, string> applicationIDtoCreatedDateTimeDictionary = new Dictionary<string, string>();
         Dictionary<string, string> applicationIDtoPublisherDomainDictionary = new Dictionary<string, string>();
         Dictionary<string, string> applicationIDtoVerifiedPublisherDictionary = new Dictionary<string, string>();
         Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> applicationIDtoUrlsDictionary = new Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>>();
         Dictionary<string, string> applicationIDtoOwnerDictionary = new Dictionary<string, string>();
         MicrosoftCloudReportHelperNA.PopulateApplicationsTable(data, savedServices,
            ref applicationIDtoDisplayNameDictionary,
            ref applicationIDtoAppIdDictionaryDictionary,
            ref applicationIDtoSigninAudienceDictionary,
            ref applicationIDtoIsFallbackPublicClientDictionary,
            ref applicationIDtoCreatedDateTimeDictionary,
            ref applicationIDtoPublisherDomainDictionary,
            ref applicationIDtoVerifiedPublisherDictionary,
            ref applicationIDtoUrlsDictionary,
            ref applicationIDtoOwnerDictionary,
            false);
         // Maps each application key to its list of secrets. The loop looks it up with the same
         // appId it uses for the other dictionaries.
         Dictionary<string, List<MicrosoftCloudEnterpriseAppSecret>> enterpriseAppSecretsTable = MicrosoftCloudReportHelperNA.GetEnterpriseApplicationsSecretsTable(data);

         // Every key of the app-id dictionary produces exactly one row, in that dictionary's
         // enumeration order. A key missing from the other maps falls back to an empty cell rather
         // than throwing.
         foreach (string appId in applicationIDtoAppIdDictionaryDictionary.Keys)
         {
            InformTableRow row = new InformTableRow();
            row.Cells.Add(new InformTableCell() { Value = applicationIDtoDisplayNameDictionary.ContainsKey(appId) ? applicationIDtoDisplayNameDictionary[appId] : "" });
            // Indexed directly because appId comes from this dictionary's own keys.
            row.Cells.Add(new InformTableCell() { Value = applicationIDtoAppIdDictionaryDictionary[appId] });
            row.Cells.Add(new InformTableCell() { Value = applicationIDtoCreatedDateTimeDictionary.ContainsKey(appId) ? applicationIDtoCreatedDateTimeDictionary[appId] : "" });
            row.Cells.Add(new InformTableCell() { Value = applicationIDtoPublisherDomainDictionary.ContainsKey(appId) ? applicationIDtoPublisherDomainDictionary[appId] : "" });

            // Writes one line per secret that has an expiration date, as "DisplayName: date"
            // followed by a newline. For example, with two secrets where one has a null expiry,
            // the cell gets one line. With no secrets, the cell is an empty string.
            StringBuilder sbClientSecretExpires = new StringBuilder();
            List<MicrosoftCloudEnterpriseAppSecret> appSecrets = enterpriseAppSecretsTable.ContainsKey(appId) ? enterpriseAppSecretsTable[appId] : new List<MicrosoftCloudEnterpriseAppSecret>();
            foreach (MicrosoftCloudEnterpriseAppSecret appSecret in appSecrets)
            {
               if (appSecret.ExpirationDate != null)
                  sbClientSecretExpires.Append(appSecret.DisplayName).Append(": ").Append(((DateTime)appSecret.ExpirationDate).ToString(reportStyle.DateFormat)).AppendLine();
            }
            row.Cells.Add(new InformTableCell() { Value = sbClientSecretExpires.ToString() });

            // The criticality cell starts empty, and the column's default of Medium applies.
            row.Cells.Add(new InformTableCell() { Value = "" });

            topic.Table.Rows.Add(row);
         }

         return topic;
      }
      /// <summary>
      /// The category is always added to the survey, but it receives the topic only when at least
      /// one application row was built, so it can end up with no topics.
      /// </summary>
      private static void AddApplicationInventoryCategory(Model.Survey survey, CloudData data, string[] savedServices, IReportStyle reportStyle)
      {
         Category cat = new Category
         {
            Name = "Azure Enterprise Application Inventory",
            Id = "mcenterpriseapplicationinventory",
            Enabled = true,
            NameLocalized = InformInternationalization.NationalizationString(category, "S13", "Azure Enterprise Application Inventory")
         };

         Topic topic = GetApplicationInventoryTopic(data, savedServices, reportStyle);

         if (topic.Table.Rows.Count > 0)
         {
            cat.Topics.Add(topic);
         }

         survey.Categories.Add(cat);         
      }
   }
}
