/*
 * Builds the cyber liability worksheet in which the analyst picks which computers receive the file
 * scan. Generate walks every domain returned by AssessmentData plus a trailing "No Domain" entry.
 * It counts the computers that pass Include for the run date and hands each domain with at least
 * one such computer to AddComputerDomainCategory. That method adds one category holding one table
 * topic, with a read-only row per included computer sorted by name and a Yes/No choice that starts
 * at "No". Once every category exists, all topics are made mandatory and section numbers are
 * filled in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Survey.Builders.CyberLiability
{
    public class FileScanSelectionWorksheetBuilder
    {
        public static Model.Survey Generate(AssessmentData ad)
        {
            Model.Survey survey = new Model.Survey();
            survey.Name = CyberLiabilityConstants.TITLE_FILE_SCAN_SELECTION_WORKSHEET;

            survey.Instructions = string.Empty;
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CyberLiability;

            // The analyst can select which computers to scan based on the domain. For each domain, create a table
            // and category.
            List<SqlDomain> domains = ad.GetDomains();
            // The sentinel id -1 is appended to the list that GetDomains returned, so the loop
            // also calls GetComputerDetailsByDomain with -1 and shows any result under the "No
            // Domain" heading.
            domains.Add(new SqlDomain() { id = -1, Name = "No Domain" });
            foreach (SqlDomain domain in domains)
            {
                List<Computer> computer = ad.GetComputerDetailsByDomain(domain.id);
                int computersInDomain = 0;
                foreach (Computer currentComputer in computer)
                {
                    if (currentComputer.Include(ad.runDate))
                        computersInDomain++;
                }

                // A domain gets a table only when at least one of its computers passes
                // Include(runDate); a domain whose computers are all excluded for the run date
                // produces no category.
                if (computer != null && computer.Count > 0 && computersInDomain > 0)
                {
                    AddComputerDomainCategory(survey, computer, domain, ad.runDate);
                }
            }
            // Make all sections mandatory as this worksheet is required to proceed to the next step of the assessment.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            // Numbering runs after every domain category has been added, so the numbers cover all
            // tables.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        private static void AddComputerDomainCategory(Model.Survey survey, List<Computer> computers, SqlDomain domain, DateTime runDate)
        {
            Category deviceCategory = new Category() { Name = domain.Name, Id = "CL_FILE_SCAN_SELECTION_" + domain.name, Enabled = true };
            Model.Topic deviceTopic = new Model.Topic()
            {
                Name = domain.Name + " Scan Selection",
                Id = "CL_FILE_SCAN_SELECTION_TABLE" + domain.Name,
                Style = SurveyHelper.TopicStyle.Table
            };
            deviceTopic.Instructions = "In this worksheet, select each system that you wish to scan. "
                + "This scan is CPU intensive and may require a significant amount of time to complete. It is best to coordinate the scan with office downtime or a non-critical period. "
                + "If you cannot run the scan on all computers, we recommended that you run the scan on a random sampling of systems during each assessment. "
                + "NOTE: You must select at least one computer to proceed.";
            deviceTopic.Table = new Model.InformTable();
            deviceTopic.Table.Columns = new List<InformTableColumn>();
            deviceTopic.Table.Columns.Add(new Model.InformTableColumn() { Header = "Device Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
            deviceTopic.Table.Columns.Add(new Model.InformTableColumn() { Header = "Device Type", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
            deviceTopic.Table.Columns.Add(new Model.InformTableColumn() { Header = "IP Address(es)", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
            deviceTopic.Table.Columns.Add(new Model.InformTableColumn() { Header = "Operating System", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
            deviceTopic.Table.Columns.Add(new Model.InformTableColumn() { Header = "System Description", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
            // The six columns fix the cell order that each row below must follow. The choice
            // column carries the validation rule string that goes with the instruction that at
            // least one computer must be selected.
            deviceTopic.Table.Columns.Add(new Model.InformTableColumn() { Header = "Include in Scan?", ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string>() { "Yes", "No" }, ValidationRule = "requireCount:1:Yes" });

            // Sort the computers in the table by computer name so they appear in a nice order. The computer names is the
            // column that is readonly (cannot be edited in the table).
            int computersAdded = 0;
            // Sorting uses Name only; computers with equal names keep the order they had in the
            // list.
            List<Computer> computerByName = computers.OrderBy(o => o.Name).ToList<Computer>();
            foreach (Computer currentComputer in computerByName)
            {
                // This is the same Include(runDate) filter that Generate used for counting, so a
                // table built here keeps at least one row.
                if (currentComputer.Include(runDate) == false)
                    continue;

                // Decide which IP is the best to select by filtering the list on v4 addresses and then
                // choosing the first.
                string selectedIp = AssessmentData.GetOnlyIpV4Addresses(currentComputer.IpAddresses);
                // The address string is split on commas and semicolons, and the first entry
                // without a colon replaces the GetOnlyIpV4Addresses result. That result is kept
                // only when every entry contains a colon or there are no entries. For example, an
                // IPv6 entry followed by an IPv4 entry yields the IPv4 entry.
                string[] ips = currentComputer.IpAddresses.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string currentIp in ips)
                {
                    if (!currentIp.Contains(":"))
                    {
                        selectedIp = currentIp;
                        break;
                    }
                }

                Model.InformTableRow deviceRow = new Model.InformTableRow();
                deviceRow.Cells.Add(new Model.InformTableCell() { Value = currentComputer.Name });
                // Device type comes from the best OS value: null gives an empty cell, a value
                // containing "server" in any case (e.g. "Windows Server Standard") gives "Server",
                // and anything else gives "Workstation".
                deviceRow.Cells.Add(new Model.InformTableCell() { Value = currentComputer.osBestValue != null ? currentComputer.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation" : "" });
                deviceRow.Cells.Add(new Model.InformTableCell() { Value = selectedIp });
                deviceRow.Cells.Add(new Model.InformTableCell() { Value = currentComputer.osBestValue });
                deviceRow.Cells.Add(new Model.InformTableCell() { Value = string.Empty });
                // Every row starts at "No", so the analyst must switch at least one row to "Yes"
                // to meet the column rule.
                deviceRow.Cells.Add(new Model.InformTableCell() { Value = "No" });
                deviceTopic.Table.Rows.Add(deviceRow);

                computersAdded++;
            }

            deviceCategory.Topics.Add(deviceTopic);
            survey.Categories.Add(deviceCategory);
        }
    }
}
