/*
 * Builds the Application Inventory worksheet, a single category with one table of major Windows
 * applications found across all domains. AddApplicationInventoryCategory gathers each domain's
 * applications into a dictionary keyed by application name and merges their computer lists across
 * domains. It then writes one row per application with the count and list of computers and an "Is
 * Necessary?" choice preset to "Yes". Generate marks topics mandatory and numbers sections only
 * after the category is in place.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    using Survey = NetworkAssessment.Survey.Model.Survey;

    public class ApplicationInventoryWorksheetBuilder
    {
        /// <summary>
        /// Serves as the localization context for every NationalizationString call in this class,
        /// keyed S1 to S8. The method below declares a local variable with the same name, so there
        /// it must be reached through the class name.
        /// </summary>
        const string category = "NIST Application Inventory Worksheet";
        
        public static Survey Generate(AssessmentData ad)
        {
            Survey survey = new Survey();
            survey.Name = "Application Inventory Worksheet";
            // The localized name reuses key S1, the same one the category name uses below.
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Application Inventory");
            survey.Instructions = "";
            survey.FormType = Survey.InFormType.Mixed;
            survey.Module = Survey.InFormModule.CMMC;
            AddApplicationInventoryCategory(survey, ad);
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }
    
        private static void AddApplicationInventoryCategory(Survey survey, AssessmentData ad) {
            Category category = new Category() { Name = "Application Inventory", Id = "applicationinventory", Enabled = true, NameLocalized = InformInternationalization.NationalizationString(ApplicationInventoryWorksheetBuilder.category, "S1", "Application Inventory") };
            Dictionary<string, List<string>> software = new Dictionary<string, List<string>>();
            var domains = ad.GetDomains();
            // The "No Domain" entry with id -1 is always appended, whether or not any domain-less
            // computers exist.
            domains.Add(new SqlDomain { id = -1, Name = "No Domain" });
            foreach (var domain in domains) {
                var apps = ad.GetWindowsMajorAppsForDomainAllComputers(domain.id);
                foreach (var app in apps.Values) {
                    // Entries from every domain are merged under one key per application name. For
                    // example, an application found on PC1 in one domain and on PC2 under "No
                    // Domain" ends up with the list [PC1, PC2].
                    if (!software.ContainsKey(app.Name)) { software.Add(app.Name, new List<string>()); }
                    software[app.Name].AddRange(app.computerList);
                }
            }

            const string caption = "The table below details the applications discovered on the network. For each application, specify if the application is \"Necessary\".";
            Topic table = new Topic {Name = "Application Inventory", Id = "CMMC_APPLICATION_TABLE", Style = SurveyHelper.TopicStyle.Table, Instructions = caption, NameLocalized = InformInternationalization.NationalizationString(ApplicationInventoryWorksheetBuilder.category, "S2", "Application Inventory"), InstructionsLocalized = InformInternationalization.NationalizationString(ApplicationInventoryWorksheetBuilder.category, "S3", caption) };
            table.Table = new InformTable() {Permissions = SurveyHelper.TablePermissions.None};
            table.Table.Columns = new List<InformTableColumn>();
            table.Table.Columns.Add(new InformTableColumn { Header = "Application", HeaderLocalized = InformInternationalization.NationalizationString(ApplicationInventoryWorksheetBuilder.category, "S4", "Application"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = true });
            table.Table.Columns.Add(new InformTableColumn { Header = "Number of Computers", HeaderLocalized = InformInternationalization.NationalizationString(ApplicationInventoryWorksheetBuilder.category, "S5", "Number of Computers"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" , IsKey = false });
            table.Table.Columns.Add(new InformTableColumn { Header = "List of Computers", HeaderLocalized = InformInternationalization.NationalizationString(ApplicationInventoryWorksheetBuilder.category, "S6", "List of Computers"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = false});
            table.Table.Columns.Add(new InformTableColumn { Header = "Is Necessary?", HeaderLocalized = InformInternationalization.NationalizationString(ApplicationInventoryWorksheetBuilder.category, "S8", "Is Necessary?"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string>{"Yes", "No"}, Defaultvalue = "Yes" });

            // One row per distinct application name, in the dictionary's enumeration order. The
            // count cell counts list entries, so a computer listed twice counts twice. The list
            // cell joins the entries with commas and no spaces.
            foreach (string key in software.Keys) {
                InformTableRow irow = new InformTableRow();
                irow.Cells.Add(new InformTableCell { Value = key});
                irow.Cells.Add(new InformTableCell { Value = software[key].Count().ToString() });
                irow.Cells.Add(new InformTableCell { Value = string.Join(",", software[key])});
                // This preset "Yes" matches the column's Defaultvalue and is one of its two
                // choices.
                irow.Cells.Add(new InformTableCell { Value = "Yes" });
                table.Table.Rows.Add(irow);
            }

            // The table is attached only when at least one application was found. The category
            // itself is always added, so with no applications it is present but empty.
            if(table.Table.Rows.Count > 0) { category.Topics.Add(table); }
            survey.Categories.Add(category);
        }
    }
}
