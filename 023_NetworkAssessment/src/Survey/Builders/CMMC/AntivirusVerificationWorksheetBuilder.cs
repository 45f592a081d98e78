/*
 * Builds an antivirus verification worksheet from collected assessment data. The survey has one
 * category per domain, plus a "No Domain" category when computers without a domain exist. Each
 * category holds one table topic with a row for each included computer. For each computer,
 * Generate reads the stored WMI flag and the endpoint security-software lists from AssessmentData.
 * It then writes a "Not Detected" row or a "Verified Present" row naming the enabled antivirus
 * products. A computer gets no row when nothing was found and WMI did not work, or when an
 * exception is raised for it.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    using Survey = NetworkAssessment.Survey.Model.Survey;

    public class AntivirusVerificationWorksheetBuilder
    {
        public static Survey Generate(AssessmentData data, string[] savedServices) {
            // Prepares the service-based detection list from savedServices before any domain or
            // computer is read.
            data.BuildDetectByServiceList(savedServices);
            Survey survey = new Survey
            {
                Name = "Antivirus Verification Worksheet",
                Instructions = "",
                FormType = Survey.InFormType.Mixed,
                Module = Survey.InFormModule.CMMC
            };

            List<SqlDomain> domains = data.GetDomains();

            // The synthetic "No Domain" entry gets id -1, which is later passed to
            // GetComputerDetailsByDomain like a real domain id. It is appended to the list
            // returned by GetDomains.
            if(data.GetNoDomainComputerCount() > 0) {
                SqlDomain noDomain = new SqlDomain();
                noDomain.Name = "No Domain";
                noDomain.id = -1;
                domains.Add(noDomain);
            }

            // For each domain, create a category
            foreach(SqlDomain domain in domains) {
                Category domainCategory = new Category();
                domainCategory.Name = domain.Name;
                // The category Id embeds the domain's Name, so two domains with the same name
                // would produce the same category Id.
                domainCategory.Id = "CMMC_ANTIVIRUS_VERIFICATION_DOMAIN_" + domain.Name;
                domainCategory.Enabled = true;

                Topic table = new Topic();
                table.Style = SurveyHelper.TopicStyle.Table;
                table.Id = "CMMC_ANTIVIRUS_VERIFICATION_TABLE_DOMAIN_" + domain.name;
                table.Name = domain.Name; 
                table.Instructions = "Please verify the following antivirus software are present.";
                table.Table = new InformTable();
                table.Table.Columns = new List<InformTableColumn>();
                // Five columns are created. Every row below adds five cells in this same order, so
                // a column change here must be mirrored in both row builders. Only the Assessment
                // column is a choice column, and its preset values match the compliance strings
                // written into rows.
                table.Table.Columns.Add(new InformTableColumn { Header = "Computer", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsRequired = false, IsKey = true});
                table.Table.Columns.Add(new InformTableColumn { Header = "IP Address", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsRequired = false});
                table.Table.Columns.Add(new InformTableColumn { Header = "AV Detected", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsRequired = false });
                table.Table.Columns.Add(new InformTableColumn { Header = "Detected Antivirus", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsRequired = false });
                table.Table.Columns.Add(new InformTableColumn { Header = "Assessment", ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Defaultvalue = "", IsRequired = false, Choices = new List<string> { "Verified Present", "Not Detected", "Verified Not Present"} });

                // Add a row for each computer in the domain
                List<Computer> computers = data.GetComputerDetailsByDomain(domain.id);
                // Rows are appended in this name-sorted order.
                computers = computers.OrderBy(o => o.Name).ToList();
                foreach (Computer c in computers) {
                    string computerName = c.Name;
                    string ipAddresses = c.IpAddresses;
                    string avDetected = "";
                    string avName = "";
                    string compliance = "";
                    try {
                        // Rebuilt from savedServices for each computer before the include check.
                        data.BuildDetectByServiceList(savedServices);
                        // Computers for which Include returns false for the assessment run date
                        // are skipped and get no row.
                        if (!c.Include(data.runDate)) { continue; }
                        bool wmiWorks = false;
                        string wmiResult = string.Empty;
                        // The stored wmiWorks value is read as text. Only a case-insensitive
                        // "true" counts as working, so an empty or other value leaves wmiWorks
                        // false.
                        data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + c.Id.ToString(), ref wmiResult);

                        if (wmiResult.ToLower() == "true") {
                            wmiWorks = true;
                        }

                        List<SecurityCenter> sc_av = new List<SecurityCenter>();
                        List<SecurityCenter> sc_as = new List<SecurityCenter>();
                        List<SecurityCenter> sc_fw = new List<SecurityCenter>();
                        List<SecurityCenter> sc_bu = new List<SecurityCenter>();
                        data.GetEndpointSoftware(c.Id, ref sc_av, ref sc_as, ref sc_fw, ref sc_bu, savedServices);
                        // There are three outcomes. No antivirus entries with working WMI gives a
                        // "No"/"Not Detected" row. One or more entries gives a "Yes"/"Verified
                        // Present" row. No entries with WMI not working adds no row at all.
                        if (sc_av.Count == 0 & wmiWorks) {
                            // No AV was detected for this endpoint and WMI works
                            avDetected = "No";
                            avName = "";
                            compliance = "Not Detected";

                            InformTableRow noAvRow = new InformTableRow();
                            noAvRow.Cells.Add(new InformTableCell { Value = computerName });
                            noAvRow.Cells.Add(new InformTableCell { Value = ipAddresses });
                            noAvRow.Cells.Add(new InformTableCell { Value = avDetected });
                            noAvRow.Cells.Add(new InformTableCell { Value = avName });
                            noAvRow.Cells.Add(new InformTableCell { Value = compliance });
                            // The row's Tags carry the computer's database Id alongside its
                            // displayed values.
                            noAvRow.Tags = new List<object> { c.Id };
                            table.Table.Rows.Add(noAvRow);
                        } else if (sc_av.Count > 0) {
                            List<string> sentFor = new List<string>();

                            // Only entries whose IsEnabled is exactly "True" contribute a name,
                            // and each name appears once. For example, two enabled "A" entries and
                            // a disabled "B" entry give "A". If no entry is enabled, the row still
                            // reads "Yes"/"Verified Present", with an empty product cell.
                            foreach (SecurityCenter sc in sc_av){
                                if (sc.IsEnabled == "True") {
                                    if (!sentFor.Contains(sc.Name)) {
                                        sentFor.Add(sc.Name);
                                    }
                                }
                            }

                            avDetected = "Yes";
                            avName = string.Join(", ", sentFor.ToList());
                            compliance = "Verified Present";

                            InformTableRow avRow = new InformTableRow();
                            avRow.Cells.Add(new InformTableCell { Value = computerName });
                            avRow.Cells.Add(new InformTableCell { Value = ipAddresses });
                            avRow.Cells.Add(new InformTableCell { Value = avDetected });
                            avRow.Cells.Add(new InformTableCell { Value = avName });
                            avRow.Cells.Add(new InformTableCell { Value = compliance});
                            avRow.Tags = new List<object> { c.Id };
                            table.Table.Rows.Add(avRow);
                        }
                    }
                    catch (System.Exception) {
                    }
                }
                // The table is added even when it has no rows, so every domain in the list
                // produces a category.
                domainCategory.Topics.Add(table);
                survey.Categories.Add(domainCategory);
            }
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }
    }
}
