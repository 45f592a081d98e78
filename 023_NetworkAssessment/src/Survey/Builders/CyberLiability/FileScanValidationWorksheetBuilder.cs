using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Survey.Builders.CyberLiability
{
    /// <summary>
    /// Builds the worksheet where the analyst confirms or rejects each file-scan finding, with one
    /// table per computer that has findings.
    /// </summary>
    public class FileScanValidationWorksheetBuilder
    {
        public static Model.Survey Generate(AssessmentData ad)
        {
            Model.Survey survey = new Model.Survey();
            survey.Name = CyberLiabilityConstants.TITLE_FILE_SCAN_VALIDATION_WORKSHEET;

            survey.Instructions = string.Empty;
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CyberLiability;
            try
            {
                // The analyst can select which computers to scan based on the domain. For each domain, create a table
                // and category.
                if (ad != null)
                {
                    List<SqlDomain> domains = ad.GetDomains();
                    // The id -1 pseudo-domain collects computers without a domain.
                    domains.Add(new SqlDomain { id = -1, Name = "No Domain" });
                    foreach (SqlDomain domain in domains)
                    {
                        // Collect the computers that should receive validation tables for their scan results.
                        List<Computer> computer = ad.GetComputerDetailsByDomain(domain.id);
                        int computersInDomain = 0;
                        foreach (Computer currentComputer in computer)
                        {
                            if (currentComputer.Include(ad.runDate))
                                computersInDomain++;
                        }

                        // A domain gets a category only if at least one of its computers passes
                        // Include.
                        if (computer != null && computer.Count > 0 && computersInDomain > 0)
                        {
                            AddComputerDomainCategory(survey, computer, domain, ad);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }
            // Make all sections mandatory as this worksheet is required to proceed to the next step of the assessment.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        private static void AddComputerDomainCategory(Model.Survey survey, List<Computer> computers, SqlDomain domain, AssessmentData ad)
        {
            bool computersAdded = false;
            Category category = new Category() { Name = domain.Name, Id = "CL_PD_VALIDATION_" + domain.name, Enabled = true };

            // Make a dictionary of computer id to computer so that there are no computers with the same id.
            Dictionary<int, Computer> uniqueComputers = new Dictionary<int, Computer>();
            foreach (Computer currentComputer in computers)
            {
                if (!uniqueComputers.ContainsKey(currentComputer.Id))
                {
                    uniqueComputers.Add(currentComputer.Id, currentComputer);
                }
            }

            // Empty (new) tables are populated row by row as the given computer is traversed with its many personal data sightings.
            Model.InformTable table = null;

            // Get the sorted dictionary of everything found by the scan in the domain including computer, data type, filename/lines/etc.
            var data = ad.GetGdprDataItemsForDomain(domain.id);

            // Create a topic and validation table for each computer.
            foreach (var cur in uniqueComputers)
            {
                // Results are keyed by data type, then by file name, and both levels are sorted,
                // so rows come out grouped and ordered.
                SortedDictionary<string /* datatype */, SortedDictionary<string /* filename */, List<string> /* line, line, line */>> results = ad.GetSensitiveDataForComputerId(cur.Key);
                List<HipaaDeepDataItem> hipaaDeepItems = ad.GetHipaaDeepItemsForComputer(cur.Key);

                // Computers with neither regex results nor deep items get no table.
                if (results.Count > 0 || hipaaDeepItems.Count > 0)
                {
                    // This domain has something to show.
                    computersAdded = true;

                    // Make a table for this computer.
                    Computer computer = cur.Value;
                    string tableName = computer.Name;
                    if (!string.IsNullOrEmpty(ad.GetV4IpFromComputer(computer.Name)))
                    {
                        tableName = computer.Name + " (" + ad.GetV4IpFromComputer(computer.Name) + ")";
                    }

                    // The topic id combines the domain and computer names to keep it unique across
                    // domains.
                    Model.Topic topic = new Model.Topic() { Style = SurveyHelper.TopicStyle.Table, Id = "CL_PD_VALIDATION_TABLE_" + domain.name + "_" + computer.Name, Name = tableName };
                    topic.Instructions = "Verify that all the results of the file scan are valid. Mark any false positives by changing the verified selection to \"No\".";
                    topic.Table = new Model.InformTable();
                    topic.Table.Columns = new List<InformTableColumn>();
                    topic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "File Path", IsKey = true });
                    topic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Type", IsKey = true });
                    // The first three columns together form the row key.
                    topic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Personal Data", IsKey = true });
                    // Every finding starts out verified. The analyst sets false positives to "No".
                    topic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Verified", Choices = new List<string>() { "Yes", "No" }, Defaultvalue = "Yes" });
                    topic.Table.Rows = new List<InformTableRow>();

                    // Store this empty (new) table where we can add rows easily.
                    table = topic.Table;

                    // Add all the data for this category. NOTE: Add too many rows and the performance is terrible.
                    category.Topics.Add(topic);

                    // Create the Inform rows.
                    List<Model.InformTableRow> rows = new List<InformTableRow>();

                    // The pst regex matches on data. Build a row for the validation table for each match.
                    foreach (var filename in results)
                    {
                        foreach (var file in filename.Value)
                        {
                            // Add the file name.
                            string data2 = file.Key;

                            // All the lines and the type of regex match are on a single string in the inform table.
                            string personalData = String.Empty;

                            // Add every line for this file and file type.
                            int count = 0;
                            foreach (string line in file.Value)
                            {
                                // The check runs before appending, so count values 0 through 10
                                // are added. That gives at most 11 lines per cell.
                                if (count > 10)
                                    break;
                                personalData += line + Environment.NewLine;
                                count += 1;
                            }

                            Model.InformTableRow row = new Model.InformTableRow();
                            row.Cells.Add(new Model.InformTableCell() { Value = filename.Key });
                            row.Cells.Add(new Model.InformTableCell() { Value = data2 });
                            row.Cells.Add(new Model.InformTableCell() { Value = personalData });
                            row.Cells.Add(new Model.InformTableCell() { Value = "Yes" });
                            rows.Add(row);
                        }
                    }

                    foreach (var deepItem in hipaaDeepItems)
                    {
                        Model.InformTableRow row = new Model.InformTableRow();

                        row.Cells.Add(new Model.InformTableCell() { Value = deepItem.Filename });
                        // Deep items always appear with type "ePHI" and their matching triggers as
                        // the personal data.
                        row.Cells.Add(new Model.InformTableCell() { Value = "ePHI" });
                        row.Cells.Add(new Model.InformTableCell() { Value = deepItem.MatchingTriggers });
                        row.Cells.Add(new Model.InformTableCell() { Value = "Yes" });
                        rows.Add(row);
                    }

                    // Tables are capped at 100 rows. For example, 130 rows become 100 rows plus a
                    // summary row reading "30 more data items found".
                    const int MAX_ROWS = 100;
                    if (rows.Count <= MAX_ROWS)
                    {
                        table.Rows.AddRange(rows);
                    }
                    else
                    {
                        try
                        {
                            // Only take the first MAX_ROWS and toss the rest. Add a part saying that there are more and re filter the data.
                            table.Rows.AddRange(rows.GetRange(0, MAX_ROWS));
                            Model.InformTableRow row = new Model.InformTableRow();
                            row.Cells.Add(new Model.InformTableCell() { Value = string.Format("{0} more data items found", rows.Count - MAX_ROWS) });
                            row.Cells.Add(new Model.InformTableCell() { Value = string.Empty });
                            row.Cells.Add(new Model.InformTableCell() { Value = string.Empty });
                            // The summary row fills all four columns so it has the same shape as
                            // the data rows.
                            row.Cells.Add(new Model.InformTableCell() { Value = "Yes" });
                            table.Rows.Add(row);
                        }
                        catch (Exception e)
                        {

                        }
                    }
                }
            }

            // Include a category in the survey if there were any data results to show.
            if (computersAdded)
            {
                // The category is added only when some computer produced a table.
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Keeps the first two characters and pads with '*' to the original length; for example,
        /// "123456789" becomes "12*******". Strings of two characters or fewer come back unchanged,
        /// and null gives an empty string.
        /// </summary>
        private static string Redact(string personalData)
        {
            string personalDataDisplay = personalData;
            if (personalData == null)
            {
                return string.Empty;
            }

            if (personalDataDisplay.Length > 2)
            {
                personalDataDisplay = personalData.Substring(0, 2);
                personalDataDisplay = personalDataDisplay.PadRight(personalData.Length, '*');
            }

            return personalDataDisplay;
        }
    }
}
