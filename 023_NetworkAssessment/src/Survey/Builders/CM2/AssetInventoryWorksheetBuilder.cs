/*
 * Builds the asset inventory survey and, separately, marks backup status on an already built
 * survey. Generate creates two categories. The first holds the discovered computer table and an
 * editable additional-assets table. The second holds a table of non-AD devices taken from scan
 * results, merged with Linux data when present. It then makes every topic mandatory and numbers
 * the sections. ApplyObveniaStatus and ApplyUniviewStatus run afterwards on the finished survey
 * and use the index constants to find cells by position. A row's Has Backup Agent cell is set to
 * "Yes" when its device name matches an asset with a successful backup in the supplied JSON.
 */
using NetworkAssessment.Reports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Survey.Util.InformInternationalization;

namespace NetworkAssessment.Survey.Builders.CM2
{
    /// <summary>
    /// Stateless builder: every member is static, so a fresh set of categories, topics and tables
    /// is built on each call.
    /// </summary>
    public class AssetInventoryWorksheetBuilder
    {
        // When unmodified, Asset Type column index
        public const int CAIAA_DEVICE_NAME_INDEX = 0;
        /// <summary>
        /// These positions follow the column order built in GetAssetInventoryColumns.
        /// ApplyObveniaStatus and ApplyUniviewStatus read index 0 and 2 and write index 8 by
        /// position, so reordering those columns requires changing these values too.
        /// </summary>
        public const int CAIAA_DEVICE_TYPE_INDEX = 1;
        public const int CAIAA_IP_ADDRESSES_INDEX = 2;
        public const int CAIAA_OPERATING_SYSTEM_INDEX = 3;
        public const int CAIAA_SYSTEM_DESCRIPTION_INDEX = 4;
        public const int CAIAA_ASSET_OWNER_INDEX = 5;
        public const int CAIAA_ACCEPTABLE_USE_INDEX = 6;
        public const int CAIAA_ENVIRONMENT_INDEX = 7;
        public const int CAIAA_HAS_BACKUP_AGENT_INDEX = 8;
        public const int CAIAA_DEVICE_CLASSIFICATION_INDEX = 9;
        public const int CAIAA_CRITICALITY_INDEX = 10;
        public const int CAIAA_SOURCE_INDEX = 11;
        /// <summary>
        /// The NONAD positions follow GetNonAdDevicesColumns and the cell order in
        /// GetNonAdDevicesRows, where the IP address comes first and the computer name second. This
        /// is the reverse of the computer table's name-then-IP order.
        /// </summary>
        public const int NONAD_IP_ADDRESSES_INDEX = 0;
        public const int NONAD_COMPUTER_NAME_INDEX = 1;
        public const int NONAD_LISTENING_PORTS_INDEX = 2;
        public const int NONAD_DEVICE_TYPE_INDEX = 3;
        public const int NONAD_SYSTEM_DESCRIPTION_INDEX = 4;
        public const int NONAD_ASSET_OWNER_INDEX = 5;
        public const int NONAD_ACCEPTABLE_USE_INDEX = 6;
        public const int NONAD_ENVIRONMENT_INDEX = 7;
        public const int NONAD_HAS_BACKUP_AGENT_INDEX = 8;
        public const int NONAD_DEVICE_CLASSIFICATION_INDEX = 9;
        public const int NONAD_CRITICALITY_INDEX = 10;

        // Ids for categories and topics that get modified by other parts of the program
        public const string ASSET_INVENTORY_CATEGORY_ID = "assetinventory";
        public const string NONAD_DEVICES_CATEGORY_ID = "nonaddevices";
        /// <summary>
        /// The two backup-status methods select topics only by this id, in whatever category they
        /// sit.
        /// </summary>
        public const string COMPUTER_ASSET_INVENTORY_TOPIC_ID = "NIST_ASSET_TABLE";
        public const string ADDITIONAL_ASSETS_TOPIC_ID = "NIST_ADDITIONAL_ASSET_TABLE";
        public const string NONAD_DEVICES_TOPIC_ID = "NON_AD_DEVICES_TABLE";

        /// <summary>
        /// Passed as the first argument to every NationalizationString and NationalizationList
        /// call, grouping the "S" keys below under one name. Inside the two Apply methods, the loop
        /// variable of the same name hides this field.
        /// </summary>
        private const string category = "NIST Asset Inventory Worksheet";
        /// <summary>
        /// Generates a survey for AssetInventoryWorksheet
        /// </summary>
        /// <param name="ad">AssessmentData</param>
        /// <returns>survey</returns>
        public static Survey.Model.Survey Generate(AssessmentData ad, CloudData azureAdData)
        {
            // Order matters here: both categories must be added before SetAllTopicsMandatory runs
            // so that every topic, including the row-less additional assets table, is flagged.
            // Section numbering runs last so it sees the final category and topic order.
            Survey.Model.Survey survey = new Survey.Model.Survey();

            survey.Name = "Asset Inventory Worksheet";
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Asset Inventory");
            survey.Instructions = ""; // no document for this report
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Survey.Model.Survey.InFormModule.General;

            // AddAssetInventoryCategory appends its category to the survey itself, whereas
            // GetNonAdDevicesCategory only returns one. The asset inventory category therefore
            // always comes first and non-AD devices second.
            AddAssetInventoryCategory(survey, ad, azureAdData);

            var nonADCategory = GetNonAdDevicesCategory(ad, azureAdData);
            survey.Categories.Add(nonADCategory);

            // Asset Inventory Worksheet requires everything to be answered
            SurveyHelper.SetAllTopicsMandatory(survey, true);

            // Runs after the mandatory flag so numbering covers the complete set of categories and
            // topics.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Walks every category and every table-style topic with the computer asset inventory id,
        /// checking each row's device name against the JSON. Only "Yes" is ever written; a row with
        /// no successful match keeps its current value. A null JSON object returns at once without
        /// touching the survey.
        /// </summary>
        public static void ApplyObveniaStatus(Survey.Model.Survey survey, JObject obveniaAssets)
        {
            if (obveniaAssets is null)
                return;

            // Any exception ends the whole pass silently: rows already set to "Yes" stay set and
            // later rows are not examined.
            try
            {
                foreach (Model.Category category in survey.Categories)
                {
                    foreach (Topic topic in category.Topics.Where(t => t.Id == COMPUTER_ASSET_INVENTORY_TOPIC_ID))
                    {
                        if (topic.Style == SurveyHelper.TopicStyle.Table)
                        {
                            foreach (InformTableRow row in topic.Table.Rows)
                            {
                                // The casts use "as string", so a non-string cell value becomes
                                // null. A null hostname makes the lookup throw on its first name
                                // comparison, which is caught there and yields false.
                                string hostname = row.Cells[CAIAA_DEVICE_NAME_INDEX].Value as string;
                                string ip = row.Cells[CAIAA_IP_ADDRESSES_INDEX].Value as string;
                                if (IsObveniaAssetBackedUp(obveniaAssets, hostname, ip))
                                {
                                    // "Yes" is one of the two choices the computer table offers
                                    // for this column, so the written value stays within its
                                    // choice list.
                                    row.Cells[CAIAA_HAS_BACKUP_AGENT_INDEX].Value = "Yes";
                                }
                            }
                        }
                    }
                }
            } catch (Exception)
            {
            }
        }

        /// <summary>
        /// Expects an object whose "devices" array holds items with an "assets" array. Each asset
        /// has a "name" and a "backups" array whose entries carry backup.status. Names are compared
        /// after ToLower on both sides, so "PC01" matches "pc01". Once result becomes true it is
        /// never set back to false.
        /// </summary>
        private static bool IsObveniaAssetBackedUp(JObject obveniaAssets, string hostname, string ip)
        {
            bool result = false;

            if (obveniaAssets is null)
                return result;

            try
            {
                // If "devices" is missing or not an array, the as-cast gives null and the foreach
                // throws; the catch then returns false.
                JArray devicesArray = obveniaAssets["devices"] as JArray;
                foreach (JToken samaDevice in devicesArray)
                {
                    JArray assets = samaDevice["assets"] as JArray;
                    foreach (var asset in assets)
                    {
                        // The first matching asset within a device ends the scan of that device's
                        // assets (the break below), found or not. The outer loop still goes on to
                        // later devices, so a match under a later device can still turn the result
                        // true.
                        if (asset["name"].ToString().ToLower() == hostname.ToLower())
                        {
                            foreach (JToken backup in asset["backups"] as JArray)
                            {
                                // The status must equal "success" exactly, including case. An
                                // entry without a "backup" object throws; this ends the whole
                                // search and returns whatever result had been reached by then.
                                if (backup["backup"]["status"].ToString() == "success")
                                {
                                    result = true;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            } catch (Exception)
            {
            }
            // Returns false when nothing matched, when the JSON was null, or when an exception
            // occurred before any success was found.
            return result;
        }

        /// <summary>
        /// Same walk and same "Yes"-only update as ApplyObveniaStatus, but the check reads the flat
        /// asset list layout handled by IsUniviewAssetBackedUp.
        /// </summary>
        public static void ApplyUniviewStatus(Survey.Model.Survey survey, JObject univiewAssets)
        {
            if (univiewAssets is null)
                return;

            try
            {
                foreach (Model.Category category in survey.Categories)
                {
                    foreach (Topic topic in category.Topics.Where(t => t.Id == COMPUTER_ASSET_INVENTORY_TOPIC_ID))
                    {
                        if (topic.Style == SurveyHelper.TopicStyle.Table)
                        {
                            foreach (InformTableRow row in topic.Table.Rows)
                            {
                                string hostname = row.Cells[CAIAA_DEVICE_NAME_INDEX].Value as string;
                                string ip = row.Cells[CAIAA_IP_ADDRESSES_INDEX].Value as string;
                                if (IsUniviewAssetBackedUp(univiewAssets, hostname, ip))
                                {
                                    row.Cells[CAIAA_HAS_BACKUP_AGENT_INDEX].Value = "Yes";
                                }
                            }
                        }
                    }
                }
            } catch (Exception)
            {
            }
        }

        /// <summary>
        /// Expects a flat "assets" array whose items carry a "name" and a last_backup.status. Only
        /// the first asset whose name matches (case-insensitively, via ToLower) decides the result.
        /// For example, an earlier "srv1" with status "Failed" followed by a "srv1" with
        /// "Successful" yields false.
        /// </summary>
        private static bool IsUniviewAssetBackedUp(JObject univiewAssets, string hostname, string ip)
        {
            bool result = false;

            if (univiewAssets is null)
                return result;

            try
            {
                JArray assetsArray = univiewAssets["assets"] as JArray;
                foreach (JToken asset in assetsArray)
                {
                    if (asset["name"].ToString().ToLower() == hostname.ToLower())
                    {
                        // The status must equal "Successful" exactly. A missing "last_backup"
                        // throws, is caught, and leaves result false.
                        result = asset["last_backup"]["status"].ToString() == "Successful";
                        break;
                    }
                }
            } catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Gets the columns for NonAD Devices table
        /// </summary>
        /// <returns></returns>
        public static List<InformTableColumn> GetNonAdDevicesColumns()
        {
            // Eleven columns in NONAD index order. The first four are read-only because
            // GetNonAdDevicesRows fills them from scan data; the remaining columns are for the
            // user to answer.
            var columns = new List<InformTableColumn>();
            // Both IP Address and Listening Port(s) are marked IsKey, while Computer Name is not.
            columns.Add(new InformTableColumn { Header = "IP Address", HeaderLocalized = InformInternationalization.NationalizationString(category, "S34", "IP Address"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = true });
            columns.Add(new InformTableColumn { Header = "Computer Name", HeaderLocalized = InformInternationalization.NationalizationString(category, "S35", "Computer Name"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Listening Port(s)", HeaderLocalized = InformInternationalization.NationalizationString(category, "S36", "Listening Port(s)"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = true });
            columns.Add(new InformTableColumn { Header = "Device Type", HeaderLocalized = InformInternationalization.NationalizationString(category, "S37", "Device Type"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "System Description", HeaderLocalized = InformInternationalization.NationalizationString(category, "S38", "System Description"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Asset Owner", HeaderLocalized = InformInternationalization.NationalizationString(category, "S39", "Asset Owner"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Acceptable Use", HeaderLocalized = InformInternationalization.NationalizationString(category, "S40", "Acceptable Use"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            // Each key list and its English list are given in the same order and length, so the
            // key at a position pairs with the choice at that position; "S17" goes with
            // "Development".
            columns.Add(new InformTableColumn { Header = "Environment", HeaderLocalized = InformInternationalization.NationalizationString(category, "S11", "Environment"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Development", "Test", "Operation" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S17", "S18", "S19" }, new List<string> { "Development", "Test", "Operation" }) });
            // Unlike the computer table, this column also offers "N/A" (key "S41").
            columns.Add(new InformTableColumn { Header = "Has Backup Agent", HeaderLocalized = InformInternationalization.NationalizationString(category, "S12", "Has Backup Agent"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Yes", "No", "N/A" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S20", "S21", "S41" }, new List<string> { "Yes", "No", "N/A" }) });
            // This classification list differs from the computer table's: it offers "Authorized
            // Computer" and "Authorized Device" instead of "Authorized Desktop" and "Authorized
            // Server".
            columns.Add(new InformTableColumn { Header = "Device Classification", HeaderLocalized = InformInternationalization.NationalizationString(category, "S13", "Device Classification"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Authorized Computer", "Authorized Device", "Authorized IoT Device", "Authorized Mobile Device", "Authorized VM", "Other Authorized Device", "Not Authorized" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S42", "S43", "S44", "S45", "S46", "S47", "S24" }, new List<string> { "Authorized Computer", "Authorized Device", "Authorized IoT Device", "Authorized Mobile Device", "Authorized VM", "Other Authorized Device", "Not Authorized" }) });
            // The "Medium" default matches the "Medium" value GetNonAdDevicesRows places in the
            // last cell of every row.
            columns.Add(new InformTableColumn { Header = "Criticality", HeaderLocalized = InformInternationalization.NationalizationString(category, "S14", "Criticality"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Critical", "High", "Medium", "Low" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S25", "S26", "S27", "S28" }, new List<string> { "Critical", "High", "Medium", "Low" }), Defaultvalue = "Medium" });
            return columns;
        }

        /// <summary>
        /// Gets the columns for Additional Asset table.
        /// </summary>
        /// <returns></returns>
        public static List<InformTableColumn> GetAdditionalAssetColumns()
        {
            // Uses the same first eleven headers, in the same order and with the same keys "S4" to
            // "S14", as the computer table, so CAIAA indexes 0 to 10 describe these columns too.
            // There is no Source column and no IsKey flag. Every descriptive column is Text rather
            // than ReadOnly, since these rows are typed in by hand.
            var columns = new List<InformTableColumn>();
            columns.Add(new InformTableColumn { Header = "Device Name", HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Device Name"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Device Type", HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Device Type"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "IP Address(es)", HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "IP Address(es)"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Operating System", HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Operating System"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "System Description", HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "System Description"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Asset Owner", HeaderLocalized = InformInternationalization.NationalizationString(category, "S9", "Asset Owner"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Acceptable Use", HeaderLocalized = InformInternationalization.NationalizationString(category, "S10", "Acceptable Use"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Environment", HeaderLocalized = InformInternationalization.NationalizationString(category, "S11", "Environment"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Development", "Test", "Operation" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S17", "S18", "S19" }, new List<string> { "Development", "Test", "Operation" }) });
            // Like the non-AD table, and unlike the computer table, this offers "N/A" as well as
            // "Yes" and "No".
            columns.Add(new InformTableColumn { Header = "Has Backup Agent", HeaderLocalized = InformInternationalization.NationalizationString(category, "S12", "Has Backup Agent"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Yes", "No", "N/A" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S20", "S21", "S41" }, new List<string> { "Yes", "No", "N/A" }) });
            columns.Add(new InformTableColumn { Header = "Device Classification", HeaderLocalized = InformInternationalization.NationalizationString(category, "S13", "Device Classification"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Authorized Computer", "Authorized Device", "Authorized IoT Device", "Authorized Mobile Device", "Authorized VM", "Other Authorized Device", "Not Authorized" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S42", "S43", "S44", "S45", "S46", "S47", "S24" }, new List<string> { "Authorized Computer", "Authorized Device", "Authorized IoT Device", "Authorized Mobile Device", "Authorized VM", "Other Authorized Device", "Not Authorized" }) });
            columns.Add(new InformTableColumn { Header = "Criticality", HeaderLocalized = InformInternationalization.NationalizationString(category, "S14", "Criticality"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Critical", "High", "Medium", "Low" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S25", "S26", "S27", "S28" }, new List<string> { "Critical", "High", "Medium", "Low" }), Defaultvalue = "Medium" });
            
            return columns;
        }

        /// <summary>
        /// Gets the columns for Asset Inventory table
        /// </summary>
        /// <returns></returns>
        public static List<InformTableColumn> GetAssetInventoryColumns()
        {
            // Twelve columns in CAIAA index order. The five discovered fields are read-only, owner
            // and acceptable use are free text, and the rest are choice lists.
            var columns = new List<InformTableColumn>();
            // Device Name is one of two IsKey columns here; the other is Source at the end.
            columns.Add(new InformTableColumn { Header = "Device Name", HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Device Name"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = true });
            columns.Add(new InformTableColumn { Header = "Device Type", HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Device Type"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "IP Address(es)", HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "IP Address(es)"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Operating System", HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Operating System"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "System Description", HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "System Description"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Asset Owner", HeaderLocalized = InformInternationalization.NationalizationString(category, "S9", "Asset Owner"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Acceptable Use", HeaderLocalized = InformInternationalization.NationalizationString(category, "S10", "Acceptable Use"), ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "" });
            columns.Add(new InformTableColumn { Header = "Environment", HeaderLocalized = InformInternationalization.NationalizationString(category, "S11", "Environment"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Development", "Test", "Operation" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S17", "S18", "S19" }, new List<string> { "Development", "Test", "Operation" }) });
            // Only "Yes" and "No" are offered, which covers the "Yes" written by the backup-status
            // methods.
            columns.Add(new InformTableColumn { Header = "Has Backup Agent", HeaderLocalized = InformInternationalization.NationalizationString(category, "S12", "Has Backup Agent"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Yes", "No" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S20", "S21" }, new List<string> { "Yes", "No" }) });
            // Uses "S22" and "S23" for Desktop and Server and otherwise shares keys with the other
            // tables' classification lists, so those keys must stay in the same position within
            // both lists.
            columns.Add(new InformTableColumn { Header = "Device Classification", HeaderLocalized = InformInternationalization.NationalizationString(category, "S13", "Device Classification"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Authorized Desktop", "Authorized IoT Device", "Authorized Mobile Device", "Authorized Server", "Authorized VM", "Other Authorized Device", "Not Authorized" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S22", "S44", "S45", "S23", "S46", "S47", "S24" }, new List<string> { "Authorized Desktop", "Authorized IoT Device", "Authorized Mobile Device", "Authorized Server", "Authorized VM", "Other Authorized Device", "Not Authorized" }) });
            columns.Add(new InformTableColumn { Header = "Criticality", HeaderLocalized = InformInternationalization.NationalizationString(category, "S14", "Criticality"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Critical", "High", "Medium", "Low" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S25", "S26", "S27", "S28" }, new List<string> { "Critical", "High", "Medium", "Low" }), Defaultvalue = "Medium" });
            // Source has no Defaultvalue and is the last column; it is filled from computer.Source
            // in GetAssetInventoryTopic.
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Source", IsKey = true, HeaderLocalized = InformInternationalization.NationalizationString(category, "S29", "Source") });
            return columns;
        }

        /// <summary>
        /// Gets the Additional Assets topic.
        /// </summary>
        /// <returns>AdditionalAssetsTopic</returns>
        public static Topic GetAdditionalAssetsTopic()
        {
            // No rows are added here, and CanAddRows is the only table permission in this builder
            // that lets the user add rows. The table therefore begins empty and is filled by hand.
            Topic additionalAssetsTopic = new Topic { Name = "Additional Assets", Id = ADDITIONAL_ASSETS_TOPIC_ID, Style = SurveyHelper.TopicStyle.Table };
            additionalAssetsTopic.NameLocalized = InformInternationalization.NationalizationString(category, "S30", "Additional Assets");
            additionalAssetsTopic.Instructions = "Document additional assets that could not be discovered during the scanning process and were added manually during the assessment process. " +
            "For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and component criticality classification. " +
            "For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. " +
            "The owner does not need to be the actual user of the system. " +
            "In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").";
            // The English Instructions text is passed as the fallback for key "S31", so editing
            // the instructions above also changes this default.
            additionalAssetsTopic.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S31", additionalAssetsTopic.Instructions);
            
            additionalAssetsTopic.Table = new InformTable();
            additionalAssetsTopic.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            additionalAssetsTopic.Table.Columns = GetAdditionalAssetColumns();
            return additionalAssetsTopic;
        }

		/// <summary>
        /// Gets the non-ad device rows.
        /// </summary>
        /// <param name="ad"></param>
        /// <returns>Non-Ad Device rows</returns>
        public static List<InformTableRow> GetNonAdDevicesRows(AssessmentData ad)
        {
            // Each device is a list of strings whose first four entries fill IP address, computer
            // name, listening ports and device type, in NONAD order. A device list shorter than
            // four entries makes the List indexer throw ArgumentOutOfRangeException.
            var rows = new List<InformTableRow>();
            var devicesList = new List<List<string>>();
            var evidenceObjects = ComplianceHelper.GetNonADScanResultsDevices(ad, false);
            devicesList.AddRange(evidenceObjects.Values.ToList());
            // When Linux tables exist, devicesList is replaced rather than extended. The combined
            // result is built from the same scan results plus the Linux computers, so the entries
            // added by AddRange above are discarded.
            if (ad.HasLinuxDataTables())
            {
                var linuxComputersList = ComplianceHelper.GetNonADLinuxComputers(ad);
                devicesList = ComplianceHelper.CombineLinuxAndDevicesDicts(evidenceObjects, linuxComputersList);
            }
            foreach (var device in devicesList)
            {
                var row = new InformTableRow();
                row.Cells.Add(new InformTableCell { Value = device[0] });
                row.Cells.Add(new InformTableCell { Value = device[1] });
                row.Cells.Add(new InformTableCell { Value = device[2] });
                row.Cells.Add(new InformTableCell { Value = device[3] });
                // Positions 4 to 9 (description, owner, acceptable use, environment, backup agent
                // and classification) start empty for the user to answer.
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                // Position 10, criticality, matches the "Medium" Defaultvalue of that column.
                row.Cells.Add(new InformTableCell { Value = "Medium" }); // set up default
                rows.Add(row);
            }

            return rows;
        }

        /// <summary>
        /// GEts the nonAdDevices Topic
        /// </summary>
        /// <param name="ad">ad</param>
        /// <returns>topic</returns>
        public static Topic GetNonAdDevicesTopic(AssessmentData ad)
        {
            // Permissions are None, so the user cannot add rows; every row comes from the scan
            // results.
            Topic nonAdDevicesCategory = new Topic { Name = "Non-AD Devices", Id = NONAD_DEVICES_TOPIC_ID, Style = SurveyHelper.TopicStyle.Table };
            nonAdDevicesCategory.NameLocalized = InformInternationalization.NationalizationString(category, "S32", "Non-AD Devices");
            nonAdDevicesCategory.Instructions = "This section contains a listing of all devices which were not joined to a domain or workgroup that were discovered during the LAN network scanning process. " +
                "For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and component criticality classification. " +
                "For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. " +
                "The owner does not need to be the actual user of the system. " +
                "In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").";
            nonAdDevicesCategory.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S33", nonAdDevicesCategory.Instructions);
            nonAdDevicesCategory.Table = new InformTable();
            nonAdDevicesCategory.Table.Permissions = SurveyHelper.TablePermissions.None;
            nonAdDevicesCategory.Table.Columns = GetNonAdDevicesColumns();
            // A null AssessmentData yields an empty row list instead of calling
            // GetNonAdDevicesRows, which dereferences ad through ad.HasLinuxDataTables.
            if (ad is null)
                nonAdDevicesCategory.Table.Rows = new List<InformTableRow>();
            else
                nonAdDevicesCategory.Table.Rows = GetNonAdDevicesRows(ad);

            return nonAdDevicesCategory;
        }

        /// <summary>
        /// Gets the asset inventory topic
        /// </summary>
        /// <returns></returns>
        public static Topic GetAssetInventoryTopic(AssessmentData ad, CloudData azureAdData)
        {
            // Builds one row per computer returned by CountableComputerProvider, in the order
            // returned. Unlike GetNonAdDevicesTopic, ad is passed on without a null check here.
            Topic AssetInventoryTopic = new Topic { Name = "Computer Asset Inventory", Id = COMPUTER_ASSET_INVENTORY_TOPIC_ID, Style = SurveyHelper.TopicStyle.Table };
            AssetInventoryTopic.Instructions = "The table below details the computer assets discovered on the network. " +
                 "For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and component criticality classification. " +
                 "For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. " +
                 "The owner does not need to be the actual user of the system. " +
                 "In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").";
            AssetInventoryTopic.NameLocalized = InformInternationalization.NationalizationString(category, "S2", "Computer Asset Inventory");
            // The English fallback for "S3" repeats the Instructions text literally rather than
            // reading Instructions, so a wording change must be made in both places.
            AssetInventoryTopic.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S3", "The table below details the computer assets discovered on the network. " +
                 "For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and component criticality classification. " +
                 "For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. " +
                 "The owner does not need to be the actual user of the system. " +
                 "In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").");
            AssetInventoryTopic.Table = new InformTable();
            AssetInventoryTopic.Table.Permissions = SurveyHelper.TablePermissions.None;
            AssetInventoryTopic.Table.Columns = GetAssetInventoryColumns();
            // The provider receives both the on-premises data and the cloud data.
            var countable = CountableComputerProvider.GetCountableComputers(ad, azureAdData);
            var count = 0;
            foreach (var computer in countable)
            {
                var row = new InformTableRow();
                row.Cells.Add(new InformTableCell { Value = computer.Name });
                // The device type comes from the OS text. If the lowercased text contains "server"
                // the type is "Server" ("Windows Server Standard"), otherwise "Workstation"
                // ("Windows 10 Pro"). A null OS gives an empty string and an empty localization
                // dictionary.
                row.Cells.Add(new InformTableCell { Value = computer.osBestValue != null ? computer.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation" : "",
                    ValueLocalized = computer.osBestValue != null ? computer.osBestValue.ToLower().Contains("server") ? InformInternationalization.NationalizationString(category, "S15", "Server") : InformInternationalization.NationalizationString(category, "S16", "Workstation") : new Dictionary<string, string>() });
                
                // Only IPv4 addresses are kept from the computer's address list.
                row.Cells.Add(new InformTableCell { Value = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses) });
                // The raw OS text is stored as is and may be null, whereas the type cell above
                // always gets a string.
                row.Cells.Add(new InformTableCell { Value = computer.osBestValue });
                row.Cells.Add(new InformTableCell { Value = computer.Description });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = string.Empty });
                row.Cells.Add(new InformTableCell { Value = "Medium" });
                row.Cells.Add(new InformTableCell { Value = computer.Source });
                AssetInventoryTopic.Table.Rows.Add(row);
                count++;
            }
            return AssetInventoryTopic;
        }

        /// <summary>
        /// Adds an Asset Inventory Category
        /// </summary>
        /// <param name="survey"></param>
        /// <param name="ad"></param>
        private static void AddAssetInventoryCategory(Survey.Model.Survey survey, AssessmentData ad, CloudData azureAdData)
        {
            // Reuses key "S1", the same one Generate uses for the survey name. The discovered
            // computer table is added before the additional assets table, which sets their order
            // inside this category.
            Category assetInventoryCategory = new Category { Name = "Asset Inventory", Id = ASSET_INVENTORY_CATEGORY_ID, Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Asset Inventory") };
            Topic assetInventory = GetAssetInventoryTopic(ad, azureAdData);
            assetInventoryCategory.Topics.Add(assetInventory);

            Topic additionalAssets = GetAdditionalAssetsTopic();
            assetInventoryCategory.Topics.Add(additionalAssets);
            survey.Categories.Add(assetInventoryCategory);
        }

        public static Category GetNonAdDevicesCategory(AssessmentData ad, CloudData azureAdData)
        {
            // Returns the category instead of adding it; Generate appends it after the asset
            // inventory category. The key "S32" is shared with the topic name in
            // GetNonAdDevicesTopic.
            Category nonAdDevicesCategory = new Category { Name = "Non-AD Devices", Id = NONAD_DEVICES_CATEGORY_ID, Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S32", "Non-AD Devices") };
            // The topic gets its rows from ad, and a null ad produces an empty table.
            Topic nonAdDevices = GetNonAdDevicesTopic(ad);
            nonAdDevicesCategory.Topics.Add(nonAdDevices);

            return nonAdDevicesCategory;
        }

    }
}
