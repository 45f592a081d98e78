/*
 * Builds the NIST application inventory survey. It has one category holding one table topic. The
 * table lists each Windows major application found across all domains, how many computers have it
 * and which ones, with a criticality choice that defaults to Medium. Generate sets the
 * survey-level fields and delegates the category to AddApplicationInventoryCategory. It then marks
 * every topic mandatory and numbers the sections once the structure is complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.NIST
{
    public class ApplicationInventoryWorksheetBuilder
    {
        /// <summary>
        /// Survey name, and the localization context passed with every string key in this class.
        /// </summary>
        private const string category = "NIST Application Inventory Worksheet";

        public static Model.Survey Generate(AssessmentData ad)
        {
            Survey.Model.Survey survey = new Survey.Model.Survey();
            survey.Name = category;
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Application Inventory");

            // Place Holder For Survey Long Instructions shown at the top of each topic
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.NIST;

            AddApplicationInventoryCategory(survey, ad);

            SurveyHelper.SetAllTopicsMandatory(survey);

            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        private static void AddApplicationInventoryCategory(Model.Survey survey, AssessmentData ad)
        {
            Category cat = new Category
            {
                Name = "Application Inventory",
                Id = "applicationinventory",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Application Inventory")
            };

            // Maps each application name to the computers reporting it, merged over all domains.
            // Keys use the default case-sensitive string comparison, so names that differ only in
            // case become separate rows.
            Dictionary<string, List<string>> windowsApps = new Dictionary<string, List<string>>();
            List<SqlDomain> domains = ad.GetDomains();
            // An extra entry with id -1 is appended so that the per-domain lookup also runs for id
            // -1, alongside the real domains.
            domains.Add(new SqlDomain { id = -1, Name = "No Domain" });
            foreach (var d in domains)
            {
                Dictionary<string, Application> majorApps = ad.GetWindowsMajorAppsForDomainAllComputers(d.id);
                foreach(var app in majorApps.Values)
                {
                    // Computer lists are appended, not de-duplicated. If "AppX" is on A and B in
                    // one domain and on C in another, its entry becomes [A, B, C]. A computer
                    // returned by two lookups would appear twice.
                    if(!windowsApps.ContainsKey(app.Name)) windowsApps.Add(app.Name, new List<string>());
                    windowsApps[app.Name].AddRange(app.computerList);
                }
            }

            Topic applicationInventoryTopic = new Topic
            {
                Name = "Application Inventory",
                Id = "NIST_APPLICATION_TABLE",
                Style = SurveyHelper.TopicStyle.Table
            };
            applicationInventoryTopic.Instructions = "The table below details the applications discovered on the network. For each application, specify the criticality. ";
            applicationInventoryTopic.NameLocalized = InformInternationalization.NationalizationString(category, "S2", "Application Inventory") ;
            applicationInventoryTopic.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S3", applicationInventoryTopic.Instructions);

            applicationInventoryTopic.Table = new InformTable
            {
                Permissions = SurveyHelper.TablePermissions.None
            };
            applicationInventoryTopic.Table.Columns = new List<InformTableColumn>();
            applicationInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Application", HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Application"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = true });
            applicationInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Number of Computers", HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Number of Computers"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            applicationInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "List of Computers", HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "List of Computers"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            // Criticality is the only editable column. Its default of Medium matches the value
            // each row writes into its fourth cell.
            applicationInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Criticality", HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Criticality"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Critical", "High", "Medium", "Low" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S18", "S19", "S10", "S11"}, new List<string> { "Critical", "High", "Medium", "Low" }), Defaultvalue = "Medium" });

            // Each row's cells follow the column order above. For the computers ["A", "B", "C"],
            // the count cell is "3" and the list cell is "A,B,C", with no spaces.
            foreach(string app in windowsApps.Keys)
            {
                InformTableRow row = new InformTableRow();
                row.Cells.Add(new InformTableCell { Value = app });
                row.Cells.Add(new InformTableCell { Value = windowsApps[app].Count().ToString() });
                row.Cells.Add(new InformTableCell { Value = String.Join(",", windowsApps[app])});
                row.Cells.Add(new InformTableCell { Value = "Medium" });
                applicationInventoryTopic.Table.Rows.Add(row);
            }

            // The topic is added only when at least one application was found, but the category is
            // added regardless. A survey with no applications therefore has an empty category.
            if (applicationInventoryTopic.Table.Rows.Count > 0) { cat.Topics.Add(applicationInventoryTopic); }

            survey.Categories.Add(cat);
        }
    }
}
