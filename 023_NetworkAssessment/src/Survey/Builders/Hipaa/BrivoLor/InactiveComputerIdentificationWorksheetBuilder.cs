/*
 * Builds the HIPAA worksheet listing computers that may be inactive, with one category per domain
 * plus a "No Domain" category. Generate asks the AssessmentData for each domain's computers and
 * skips domains that return none. It sorts the rest and hands them to AddComputerTopicsToCategory,
 * which adds one table topic whose rows hold only the computers that fail both a 30-day login test
 * and a 30-day boot test against ad.runDate. Computers for domain id -1 go through the same path
 * into "No Domain". Categories are ordered by name before
 * PopulateCategoryTopicSectionNumbersIfNotFilled runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model.Hipaa;

namespace NetworkAssessment.Survey.Builders.Hipaa.BrivoLor
{
    public static class InactiveComputerIdentificationWorksheetBuilder
    {
        #region Public methods

        /// <summary>
        /// Adds exactly one table topic to c, named after the category and identified from it: a
        /// category named CORP gives the Id "ICI_1000_CORP". The topic is added even when no
        /// computer qualifies, so its table can have zero rows.
        /// </summary>
        private static void AddComputerTopicsToCategory(ref Category c, List<Computer> computers, AssessmentData ad)
        {
            Topic topic = new Topic()
            {
                Name = c.Name,
                Id = "ICI_1000_" + c.Name,
                Style = SurveyHelper.TopicStyle.Table,
                Enabled = true,
                
            };
            topic.Instructions = "The following computers have been tagged as possibly being inactive due to their last login time. Each inactive computer should be verified as computers which are connected to the network but experiencing communication issues may be falsely marked as inactive. Verified inactive computers should be removed from Active Directory to prevent misidentification in the future.";
            topic.IsMandatory = true;
            topic.Table = new InformTable();
            // The row loop adds its six cells in the same order as these six columns. Adding,
            // removing or reordering a column needs the matching change to the cells below.
            topic.Table.Columns = new List<InformTableColumn>();
            
            topic.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Device Name",
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                IsKey = true,
            });
            topic.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Device Type",
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            });
            topic.Table.Columns.Add(new InformTableColumn()
            {
                Header = "IP Address(es)",
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                IsKey = true,
            });
            topic.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Operating System",
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            });
            topic.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Last Login",
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            });
            // This is the only editable column. Every row starts on the text "Possibly Inactive",
            // which must stay spelled the same as the first choice here.
            topic.Table.Columns.Add(new InformTableColumn()
            {
                Header = "Verification",
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Choices = new List<string>
                {
                    "Possibly Inactive",
                    "Verified Inactive",
                    "Verified Active",
                }
            });

            
            foreach (Computer computer in computers)
            {
                // A computer is listed only when IsLoggedWithinDaysCount(runDate, 30) is false and
                // LastBootTime plus 30 days is earlier than runDate. A boot 45 days before runDate
                // passes the boot test. A boot exactly 30 days before gives AddDays(30) equal to
                // runDate, which is not less, so that computer is left out.
                if (!computer.IsLoggedWithinDaysCount(ad.runDate, 30) && computer.LastBootTime.AddDays(30) < ad.runDate)
                {
                    string ipAddress = computer.IpAddresses;
                    string[] addresses = computer.IpAddresses.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string address in addresses)
                    {
                        if (!address.Contains(":"))
                        {
                            ipAddress = address;
                            break;
                        }
                    }

                    // Tags keep the computer's Id with the row, while no cell displays it.
                    InformTableRow r = new InformTableRow()
                    {
                        Tags = new List<object> { computer.Id },
                    };
                    r.Cells.Add(new InformTableCell() { Value = computer.Name });
                    // The device type comes from the OS text. Null gives an empty cell. Text
                    // containing "server" in any letter case, such as "Windows Server Standard",
                    // gives "Server". Anything else gives "Workstation".
                    r.Cells.Add(new InformTableCell() { Value = ((computer.osBestValue != null) ? (computer.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation") : "") });
                    r.Cells.Add(new InformTableCell() { Value = ipAddress });
                    r.Cells.Add(new InformTableCell() { Value = computer.osBestValue });
                    r.Cells.Add(new InformTableCell() { Value = computer.GetBestLastLogonString() });
                    r.Cells.Add(new InformTableCell() { Value = "Possibly Inactive" });
                    topic.Table.Rows.Add(r);
                }
            }

            c.Topics.Add(topic);
        }

        public static Survey.Model.Survey Generate(List<Survey.Model.Survey> surveys, AssessmentData ad)
        {            
            NetworkAssessment.Survey.Model.Survey document = new NetworkAssessment.Survey.Model.Survey();
            document.Name = HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION;
            document.Instructions = "This worksheet is intended to collect information regarding whether or not a particular computer is believed to inactive. ";
            document.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            document.Module = Survey.Model.Survey.InFormModule.HIPAA;

            // Let's start with domains
            List<SqlDomain> domains = ad.GetDomains();
            foreach (SqlDomain d in domains)
            {
                // A domain with no computers gets no category. A domain whose computers all pass
                // the activity tests still gets a category, holding a topic with an empty table.
                List<Computer> computers = ad.GetComputerDetailsByDomain(d.id);
                if (computers.Count > 0)
                {
                    Category c = new Category();
                    c.Enabled = true;
                    c.Name = d.name;
                    c.Id = d.name;
                    c.Instructions = "The following computers have been tagged as possibly being inactive due to their last login time. Each inactive computer should be verified as computers which are connected to the network but experiencing communication issues may be falsely marked as inactive. Verified inactive computers should be removed from Active Directory to prevent misidentification in the future.";
                    // Sort uses Computer's default comparer. The row loop walks the list in this
                    // order, so it sets the order of the table rows.
                    computers.Sort();
                    AddComputerTopicsToCategory(ref c, computers, ad);
                    c.Topics = c.Topics.OrderBy(o => o.Name).ToList();
                    document.Categories.Add(c);
                }
            }

            // Now let's look for computers without a domain
            List<Computer> computersWithoutDomain = ad.GetComputerDetailsByDomain(-1);
            // Domain id -1 is the query for computers tied to no domain. Their category is named
            // and identified "No Domain" and is added only when at least one such computer exists.
            if (computersWithoutDomain.Count > 0)
            {
                Category c = new Category();
                c.Enabled = true;
                c.Name = "No Domain";
                c.Id = "No Domain";
                c.Instructions = "The following computers have been tagged as possibly being inactive due to their last login time. Each inactive computer should be verified as computers which are connected to the network but experiencing communication issues may be falsely marked as inactive. Verified inactive computers should be removed from Active Directory to prevent misidentification in the future.";
                computersWithoutDomain.Sort();
                AddComputerTopicsToCategory(ref c, computersWithoutDomain, ad);
                c.Topics = c.Topics.OrderBy(o => o.Name).ToList();
                document.Categories.Add(c);
            }

            // Ordering by name places "No Domain" alphabetically among the domain categories
            // rather than always last.
            document.Categories = document.Categories.OrderBy(o => o.Name).ToList();
            document.SortOrder = 4001;
            // Called after every category has been added and sorted, so it works on the final
            // structure.
            document.PopulateCategoryTopicSectionNumbersIfNotFilled();


            return document;
        }

        #endregion
    }
}
