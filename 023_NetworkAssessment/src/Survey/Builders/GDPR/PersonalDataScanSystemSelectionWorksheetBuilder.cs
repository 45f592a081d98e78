/*
 * Builds the GDPR worksheet that lists every computer found by the assessment so the user can pick
 * which systems get a personal data scan. Generate walks the assessment's domains plus an added
 * "No Domain" entry. For each domain that has computers it calls AddComputerDomainCategory, which
 * adds one category holding a single table topic. That helper first indexes the rows of the asset
 * inventory worksheet's GDPR_ASSET_TABLE by device name and IP text. It then emits one row per
 * computer that passes its Include check, carrying values copied from the matching inventory row,
 * while the inventory worksheet itself is only read.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.GDPR
{
    public class PersonalDataScanSystemSelectionWorksheetBuilder
    {
        /// <summary>
        /// Category name passed to every localization lookup in this class; the S-numbered keys
        /// below are resolved within it, so the same key, such as S18 for "No", gives the same text
        /// in both places it is used.
        /// </summary>
        private const string category = "GDPR Personal Data Scan System Selection Worksheet";

        /// <summary>
        /// Returns a new survey; the asset inventory worksheet must be non-null, because its
        /// Categories property is read without first checking the worksheet itself.
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad, Model.Survey assetInventoryWorksheet)
        {
            Model.Survey survey = new Model.Survey();
            survey.Name = GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET;
            survey.NameLocalized = InformInternationalization.NationalizationString(
               PersonalDataScanSystemSelectionWorksheetBuilder.category,
               "S1",
               "Personal Data Scan System Selection Worksheet"
            );
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.GDPR;

            // Appends an entry with id -1 to the returned list, so computers queried under that id
            // get their own "No Domain" category after all real domains.
            List<SqlDomain> domains = ad.GetDomains();
            domains.Add(new SqlDomain { id = -1, Name = "No Domain" });
            foreach (SqlDomain domain in domains)
            {
                List<Computer> computers = ad.GetComputerDetailsByDomain(domain.id);
                // Domains whose query returns null or an empty list are skipped, so no category
                // without rows is produced for them.
                if (computers != null && computers.Count > 0)
                {
                    PersonalDataScanSystemSelectionWorksheetBuilder.AddComputerDomainCategory(survey, computers, domain, ad.runDate, assetInventoryWorksheet);
                }
            }

            // Runs after all domain categories are added so every generated table topic is marked
            // mandatory, and section numbering then covers the full set in the order the
            // categories were added.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        /// <summary>
        /// Builds one category per domain: a table of twelve columns, eleven read-only plus a
        /// Yes/No choice, with one row per included computer.
        /// </summary>
        private static void AddComputerDomainCategory(
            Model.Survey survey,
            List<Computer> computers,
            SqlDomain domain,
            DateTime runDate,
            Model.Survey assetInventoryWorksheet)
        {
            Dictionary<string, Model.InformTableRow> mappedInventory = new Dictionary<string, Model.InformTableRow>();
            if (assetInventoryWorksheet.Categories != null)
            {
                foreach (Model.Category category in assetInventoryWorksheet.Categories)
                {
                    // Only the first topic with this id in each inventory category is read; any
                    // further matches are ignored.
                    List<Model.Topic> topics = SurveyHelper.GetTopicWithId(category, "GDPR_ASSET_TABLE");
                    if (topics.Count > 0)
                    {
                        Model.Topic topic = topics[0];
                        if (topic.Table != null && topic.Table.Rows != null)
                        {
                            foreach (Model.InformTableRow inventory in topic.Table.Rows)
                            {
                                // Rows with fewer than three cells cannot supply both key parts
                                // and are left out; a null cell value becomes empty text inside
                                // the key.
                                if (inventory.Cells != null && inventory.Cells.Count >= 3)
                                {
                                    string mapIndex = $"{inventory.Cells[0].Value?.ToString()}|{inventory.Cells[2].Value?.ToString()}";
                                    // When two inventory rows produce the same key, the first one
                                    // found is kept and later ones are ignored.
                                    if (!mappedInventory.ContainsKey(mapIndex)) mappedInventory.Add(mapIndex, inventory);
                                }
                            }
                        }
                    }
                }

                // The display name comes from the domain, and the id carries the SCAN_SELECTION_
                // prefix.
                Model.Category generatedCategory = new Model.Category
                {
                    Name = domain.Name,
                    Id = $"SCAN_SELECTION_{domain.name}",
                    Enabled = true
                };

                Model.Topic generatedTopic = new Model.Topic
                {
                    Name = "Scan Selection",
                    Id = "SCAN_SELECTION_TABLE",
                    Style = SurveyHelper.TopicStyle.Table,
                    NameLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S2", "Scan Selection"),
                    Instructions = "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment.  NOTE: You must select at least one computer to proceed.",
                    InstructionsLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S3",
                        "In this worksheet, select each system that you wish to scan for Personal Data as defined by GDPR. This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment. NOTE: You must select at least one computer to proceed.")
                };

                generatedTopic.Table = new Model.InformTable();
                generatedTopic.Table.Columns = new List<Model.InformTableColumn>();
                // Device Name and IP Address(es) are the two columns flagged IsKey, mirroring the
                // name and IP pair used to match inventory rows above.
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Device Name",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    IsKey = true,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S5", "Device Name")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Device Type",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S6", "Device Type")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "IP Address(es)",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    IsKey = true,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S7", "IP Address(es)")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Operating System",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S8", "Operating System")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "System Description",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S9", "System Description")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Asset Owner",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S10", "Asset Owner")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Acceptable Use",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S11", "Acceptable Use")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Environment",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S12", "Environment")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Has Backup Agent",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S13", "Has Backup Agent")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Device Classification",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S14", "Device Classification")
                });
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Sensitive Information Classification",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S15", "Sensitive Information Classification")
                });
                // The only editable column. Its rule names a count of 1 and the choice Yes,
                // matching the instruction that at least one computer must be selected; keys S17
                // and S18 pair by position with Yes and No.
                generatedTopic.Table.Columns.Add(new Model.InformTableColumn
                {
                    Header = "Include in Scan?",
                    HeaderLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S16", "Include in Scan?"),
                    ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                    Choices = new List<string> { "Yes", "No" },
                    ChoicesLocalized = InformInternationalization.NationalizationList(
                        PersonalDataScanSystemSelectionWorksheetBuilder.category,
                        new List<string> { "S17", "S18" },
                        new List<string> { "Yes", "No" }),
                    ValidationRule = "requireCount:1:Yes"
                });

                int count = 0;
                foreach (Computer computer in computers)
                {

                    // Computers whose Include check fails for the run date get no row at all.
                    if (!computer.Include(runDate)) continue;

                    string environment = string.Empty;
                    string hasBackupAgent = string.Empty;
                    string deviceClassification = string.Empty;
                    string sensitiveClassification = string.Empty;

                    string category = string.Empty;
                    string acceptableUse = string.Empty;

                    // The key uses the computer's full IpAddresses text rather than the single
                    // address shown later, so it matches only inventory rows whose third cell
                    // holds that same full text.
                    string mappedInventoryKey = $"{computer.Name}|{computer.IpAddresses}";
                    if (mappedInventory.ContainsKey(mappedInventoryKey))
                    {
                        Model.InformTableRow mappedInventoryRow = mappedInventory[mappedInventoryKey];
                        // Values are copied only from rows with at least eleven cells, since
                        // indices 5 through 10 are read; otherwise all six stay empty strings.
                        if (mappedInventoryRow.Cells != null && mappedInventoryRow.Cells.Count >= 11)
                        {
                            environment = mappedInventoryRow.Cells[5].Value?.ToString() ?? "";
                            hasBackupAgent = mappedInventoryRow.Cells[6].Value?.ToString() ?? "";
                            deviceClassification = mappedInventoryRow.Cells[7].Value?.ToString() ?? "";
                            sensitiveClassification = mappedInventoryRow.Cells[8].Value?.ToString() ?? "";

                            category = mappedInventoryRow.Cells[9].Value?.ToString() ?? "";
                            acceptableUse = mappedInventoryRow.Cells[10].Value?.ToString() ?? "";
                        }
                    }

                    string ipAddress = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses);
                    var ipAddresses = computer.IpAddresses.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var ip in ipAddresses)
                    {
                        if (ip.Contains(":")) continue;
                        ipAddress = ip;
                        break;
                    }

                    // Cells are added in column order. Position 4 stays empty, and positions 5 to
                    // 10 take the six inventory values in the order they were read from inventory
                    // cells 5 to 10.
                    Model.InformTableRow newRow = new Model.InformTableRow();
                    newRow.Cells.Add(new Model.InformTableCell { Value = computer.Name });
                    // Lower-cases the operating system text and looks for "server": "Windows
                    // Server Standard" gives Server, and any other non-null text gives
                    // Workstation. A null value gives empty text and an empty localization
                    // dictionary.
                    newRow.Cells.Add(new Model.InformTableCell
                    {
                        Value = computer.osBestValue != null ? computer.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation" : "",
                        ValueLocalized = computer.osBestValue != null
                            ? (computer.osBestValue.ToLower().Contains("server")
                                ? InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S19", "Server")
                                : InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S20", "Workstation")
                                )
                            : new Dictionary<string, string>()
                    });
                    newRow.Cells.Add(new Model.InformTableCell { Value = ipAddress });
                    newRow.Cells.Add(new Model.InformTableCell { Value = computer.osBestValue });
                    newRow.Cells.Add(new Model.InformTableCell { Value = string.Empty });
                    newRow.Cells.Add(new Model.InformTableCell { Value = environment });
                    newRow.Cells.Add(new Model.InformTableCell { Value = hasBackupAgent });
                    newRow.Cells.Add(new Model.InformTableCell { Value = deviceClassification });
                    newRow.Cells.Add(new Model.InformTableCell { Value = sensitiveClassification });
                    newRow.Cells.Add(new Model.InformTableCell { Value = category });
                    newRow.Cells.Add(new Model.InformTableCell { Value = acceptableUse });
                    // Every row starts at No, so a system is included only if the user changes it
                    // to Yes.
                    newRow.Cells.Add(new Model.InformTableCell { Value = "No", ValueLocalized = InformInternationalization.NationalizationString(PersonalDataScanSystemSelectionWorksheetBuilder.category, "S18", "No") }); // Default No
                    generatedTopic.Table.Rows.Add(newRow);
                    count++;
                }

                // The topic is attached once all rows exist, and the category is appended to the
                // survey in the order the domains were visited.
                generatedCategory.Topics.Add(generatedTopic);
                survey.Categories.Add(generatedCategory);
            }
        }
    }
}
