/*
 * Builds the NIST asset inventory survey as one category with one table topic listing each active
 * computer. Each row is pre-filled with the discovered name, device type, IPv4 addresses,
 * operating system and description. Owner, acceptable use, environment, backup agent and
 * classification are left for the respondent, and criticality is set to Medium. Generate sets the
 * survey fields and adds the category through AddAssetInventoryCategory. It then marks all topics
 * mandatory and numbers the sections once everything is in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.NIST
{
    public class AssetInventoryWorksheetBuilder
    {
        /// <summary>
        /// Survey name, and the localization context passed with every string key in this class.
        /// </summary>
        private const string category = "NIST Asset Inventory Worksheet";

        public static Model.Survey Generate(AssessmentData ad, SQLite.Data.CloudData azureAdData)
        {
            Survey.Model.Survey survey = new Survey.Model.Survey();
            survey.Name = category;
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Asset Inventory");

            // Place Holder For Survey Long Instructions shown at the top of each topic
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.NIST;

            AddAssetInventoryCategory(survey, ad);

            SurveyHelper.SetAllTopicsMandatory(survey);

            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// The table topic is always added to the category. With no active computers it has its
        /// columns but no rows.
        /// </summary>
        private static void AddAssetInventoryCategory(Model.Survey survey, AssessmentData ad)
        {
            Category cat = new Category
            {
                Name = "Asset Inventory",
                Id = "assetinventory",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Asset Inventory")
            };

            Topic assetInventoryTopic = new Topic
            {
                Name = "Computer Asset Inventory",
                Id = "NIST_ASSET_TABLE",
                Style = SurveyHelper.TopicStyle.Table
            };
            // The English instructions are repeated verbatim as the fallback text for key S3.
            // Editing one without the other leaves the fallback out of step with the unlocalized
            // instructions.
            assetInventoryTopic.Instructions = "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and component criticality classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").";
            assetInventoryTopic.NameLocalized = InformInternationalization.NationalizationString(category, "S2", "Computer Asset Inventory");
            assetInventoryTopic.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S3", "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and component criticality classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").");

            assetInventoryTopic.Table = new InformTable();
            assetInventoryTopic.Table.Columns = new List<InformTableColumn>();
            assetInventoryTopic.Table.Permissions = SurveyHelper.TablePermissions.None;
            // The first five columns are read-only and carry discovered data. Device Name is the
            // key column that identifies each row.
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Device Name", HeaderLocalized= InformInternationalization.NationalizationString(category, "S4", "Device Name"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = true });
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Device Type", HeaderLocalized= InformInternationalization.NationalizationString(category, "S5", "Device Type"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "IP Address(es)", HeaderLocalized= InformInternationalization.NationalizationString(category, "S6", "IP Address(es)"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Operating System", HeaderLocalized= InformInternationalization.NationalizationString(category, "S7", "Operating System"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "System Description", HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "System Description"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            // Asset Owner and Acceptable Use are free text; the remaining editable columns are
            // multiple choice.
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Asset Owner", HeaderLocalized= InformInternationalization.NationalizationString(category, "S9", "Asset Owner"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Acceptable Use", HeaderLocalized= InformInternationalization.NationalizationString(category, "S10", "Acceptable Use"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            // Environment, Has Backup Agent and Device Classification set no default, so their
            // rows start with empty cells. Only Criticality has a default, Medium.
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Environment", HeaderLocalized= InformInternationalization.NationalizationString(category, "S11", "Environment"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Development", "Test", "Operation" }, ChoicesLocalized= InformInternationalization.NationalizationList(category, new List<string>{ "S17", "S18", "S19"}, new List<string> { "Development", "Test", "Operation" }) });
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Has Backup Agent", HeaderLocalized=InformInternationalization.NationalizationString(category, "S12", "Has Backup Agent"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Yes", "No" }, ChoicesLocalized= InformInternationalization.NationalizationList(category, new List<string> { "S20", "S21" }, new List<string> { "Yes", "No" })});
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Device Classification", HeaderLocalized= InformInternationalization.NationalizationString(category, "S13", "Device Classification"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Authorized Desktop", "Authorized Server", "Not Authorized" },ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S22", "S23", "S24" }, new List<string> { "Authorized Desktop", "Authorized Server", "Not Authorized" }) });
            assetInventoryTopic.Table.Columns.Add(new InformTableColumn { Header = "Criticality", HeaderLocalized= InformInternationalization.NationalizationString(category, "S14", "Criticality"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Critical", "High", "Medium", "Low" }, Defaultvalue = "Medium",
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S25", "S26", "S27" ,"S28"}, new List<string> { "Critical", "High", "Medium", "Low" })});

            //Get Computers
            List<Computer> assets = ad.GetActiveComputers();

            int i = 0;
            //Add Computer Rows
            foreach (Computer c in assets)
            {
                InformTableRow row = new InformTableRow();
                row.Cells.Add(new InformTableCell { Value = c.Name });
                // Device type comes from osBestValue. A null value gives an empty value and an
                // empty localized dictionary. Otherwise a lowercase check for "server" picks
                // Server, and anything else gives Workstation. For example, "Windows Server 2019
                // Standard" gives Server and "Windows 10 Pro" gives Workstation. The null test
                // must come first because ToLower is called on the value.
                row.Cells.Add(new InformTableCell { Value = c.osBestValue != null ? c.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation" : "", ValueLocalized = c.osBestValue != null ? c.osBestValue.ToLower().Contains("server") ? InformInternationalization.NationalizationString(category, "S15", "Server") : InformInternationalization.NationalizationString(category, "S16", "Workstation") : new Dictionary<string, string>() });
                // Only the IPv4 addresses are kept from the computer's address list, using the
                // shared static helper.
                row.Cells.Add(new InformTableCell { Value = AssessmentData.GetOnlyIpV4Addresses(c.IpAddresses) });
                row.Cells.Add(new InformTableCell { Value = c.osBestValue });
                row.Cells.Add(new InformTableCell { Value = c.Description });
                // These five empty cells are, in order, Asset Owner, Acceptable Use, Environment,
                // Has Backup Agent and Device Classification. Cells are matched to columns by
                // position, so a column added or reordered above needs a matching cell here.
                row.Cells.Add(new InformTableCell { Value = String.Empty });
                row.Cells.Add(new InformTableCell { Value = String.Empty });
                row.Cells.Add(new InformTableCell { Value = String.Empty });
                row.Cells.Add(new InformTableCell { Value = String.Empty });
                row.Cells.Add(new InformTableCell { Value = String.Empty });
                // Matches the Criticality column default, so a row starts at Medium just as a new
                // row would.
                row.Cells.Add(new InformTableCell { Value = "Medium" });
                assetInventoryTopic.Table.Rows.Add(row);
                i++;
            }
            cat.Topics.Add(assetInventoryTopic);

            survey.Categories.Add(cat);
        }
    }
}
