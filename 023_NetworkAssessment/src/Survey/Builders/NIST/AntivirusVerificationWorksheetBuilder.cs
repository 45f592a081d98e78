/*
 * Builds the NIST antivirus verification worksheet from assessment data, with one category per
 * domain and one table in each category holding a row per included computer. Domains come from
 * AssessmentData, and a synthetic "No Domain" entry is appended when some computers have no
 * domain. Each domain's computers are sorted by name, filtered by Include against the run date,
 * and checked for antivirus through GetEndpointSoftware. Rows are prefilled as "Verified Present"
 * or "Not Detected" so the assessor can confirm them in the multiple-choice Assessment column.
 * BuildDetectByServiceList is called with the saved services before any endpoint lookup on the
 * same AssessmentData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.NIST
{
    public class AntivirusVerificationWorksheetBuilder
    {
        private const string category = "NIST CSF Antivirus Verification Worksheet";

        /// <summary>
        /// The returned categories follow the order of data.GetDomains(), with "No Domain" last
        /// when present. A domain with no qualifying computers still gets a category with an empty
        /// table.
        /// </summary>
        public static Model.Survey Generate(AssessmentData data, string[] savedServices)
        {
            data.BuildDetectByServiceList(savedServices);

            Model.Survey result = new Model.Survey();
            result.Name = "NIST Antivirus Verification Worksheet";
            result.NameLocalized = InformInternationalization.NationalizationString(AntivirusVerificationWorksheetBuilder.category, "S1", AntivirusVerificationWorksheetBuilder.category);
            result.Instructions = "";
            result.FormType = Model.Survey.InFormType.Mixed;
            result.Module = Model.Survey.InFormModule.NIST;

            List<SqlDomain> domains = data.GetDomains();
            // The pseudo-domain uses id -1 so it can be passed to GetComputerDetailsByDomain like
            // a real domain id. It is added only when at least one computer has no domain, so
            // there is no empty "No Domain" table otherwise.
            int noDomainCount = data.GetNoDomainComputerCount();
            if (noDomainCount > 0)
            {
                SqlDomain dmn = new SqlDomain();
                dmn.Name = "No Domain";
                dmn.id = -1;
                domains.Add(dmn);
            }

            foreach (SqlDomain dmn in domains)
            {
                // Create a category for each domain
                Category dmnCat = new Category
                {
                    Name = dmn.Name,
                    Id = "NIST_ANTIVIRUS_VERIFICATION_DOMAIN_" + dmn.Name,
                    Enabled = true,
                };

                // Each category has a table
                Topic tb = new Topic()
                {
                    Style = SurveyHelper.TopicStyle.Table,
                    Id = "NIST_ANTIVIRUS_VERIFICATION_TABLE_DOMAIN_" + dmn.name,
                    Name = dmn.Name,
                };
                tb.Instructions = "Please verify the following antivirus software are present.";

                // Setup table columns for the current category
                tb.Table = new InformTable();
                // The column order is fixed, and both row builders below add their five cells in
                // exactly this order. Inserting or reordering a column means changing both
                // builders. Computer is the key column, and only Assessment is editable, with
                // three choices.
                tb.Table.Columns = new List<InformTableColumn>();
                /* 0 */ tb.Table.Columns.Add(new InformTableColumn { Header = "Computer", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsRequired = false, IsKey = true });
                /* 1 */ tb.Table.Columns.Add(new InformTableColumn { Header = "IP Address", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsRequired = false});
                /* 2 */ tb.Table.Columns.Add(new InformTableColumn { Header = "AV Detected", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsRequired = false });
                /* 3 */ tb.Table.Columns.Add(new InformTableColumn { Header = "Detected Antivirus", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsRequired = false });
                /* 4 */ tb.Table.Columns.Add(new InformTableColumn { Header = "Assessment", ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Defaultvalue = "", IsRequired = false, Choices = new List<string> { "Verified Present", "Not Detected", "Verified Not Present" } });

                // Setup table rows for the current category from all computers of the domain
                var computersOfDomain = data.GetComputerDetailsByDomain(dmn.id);

                // This usage creates a sorted list
                computersOfDomain = computersOfDomain.OrderBy(o => o.Name).ToList();

                // Foreach computer, assemble one row describing AV status and present/missing condition.
                foreach (var computer in computersOfDomain)
                {
                    string computerName = computer.Name;
                    string computerIp = computer.IpAddresses;

                    // Initialize columns
                    string detected = "", avOutput = "", assessment = "";
                    
                    // Any exception while handling one computer is caught below and drops that
                    // computer's row without a message. The loop then moves on to the next
                    // computer.
                    try
                    {
                        data.BuildDetectByServiceList(savedServices);

                        // Include or not include this computer
                        bool include = computer.Include(data.runDate);
                        // A computer that fails Include for the assessment's run date gets no row
                        // at all.
                        if (!include)
                        {
                            // Skip computers that failed the inclusion criteria
                            continue;
                        }

                        bool wmiWorks = false;
                        string temp = string.Empty;
                        data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + computer.Id.ToString(), ref temp);
                        // The wmiWorks column is read as text and lower-cased before comparing, so
                        // "True" and "TRUE" both count. Any other value, including an empty
                        // result, leaves wmiWorks false.
                        if (temp.ToLower() == "true") { wmiWorks = true; }
                        
                        // Using the computer's id, get all assocated AV/EPS
                        List<SecurityCenter> AvStatusList = new List<SecurityCenter>();
                        List<SecurityCenter> SpywareStatusList = new List<SecurityCenter>();
                        List<SecurityCenter> FirewallStatusList = new List<SecurityCenter>();
                        List<SecurityCenter> DlpStatusList = new List<SecurityCenter>();
                        // Only the AV list is used in this method. The spyware, firewall and DLP
                        // lists are passed because GetEndpointSoftware takes all four by
                        // reference.
                        data.GetEndpointSoftware(computer.Id, ref AvStatusList, ref SpywareStatusList, ref FirewallStatusList, ref DlpStatusList, savedServices);

                        // The path to this section of logic is executed if the computer was able to be contacted
                        if (AvStatusList.Count == 0 && wmiWorks == true)
                        {
                            // This branch needs both an empty AV list and a working WMI. A
                            // computer with no AV entries whose WMI does not work matches neither
                            // branch and gets no row.
                            detected = "No";
                            avOutput = "";
                            assessment = "Not Detected";

                            // Build the row column data
                            InformTableRow nothingFound = new InformTableRow();
                            nothingFound.Cells.Add(new InformTableCell { Value = computerName });
                            nothingFound.Cells.Add(new InformTableCell { Value = computerIp });
                            nothingFound.Cells.Add(new InformTableCell { Value = detected });
                            nothingFound.Cells.Add(new InformTableCell { Value = avOutput });
                            nothingFound.Cells.Add(new InformTableCell { Value = assessment });

                            // Tag the row with information for back-references
                            nothingFound.Tags = new List<object> { computer.Id };

                            // Append the content to the domain-organized table
                            tb.Table.Rows.Add(nothingFound);
                        }
                        else if (AvStatusList.Count > 0)
                        {
                            // Collects the distinct names of AV entries whose IsEnabled text is
                            // exactly "True", with case mattering. Example: entries Defender/True,
                            // Defender/True and OtherAV/False give "Defender". If every entry is
                            // disabled, the row still says "Yes" and "Verified Present", but the
                            // Detected Antivirus cell is empty.
                            List<string> enabled = new List<string>();
                            foreach (var avItem in AvStatusList)
                            {
                                if(avItem.IsEnabled == "True")
                                {
                                    if (!enabled.Contains(avItem.Name))
                                    {
                                        enabled.Add(avItem.Name);
                                    }
                                }
                            }

                            detected = "Yes";
                            avOutput = String.Join(", ", enabled.ToList()); 
                            assessment = "Verified Present";

                            // Build the row column data
                            InformTableRow anyFound = new InformTableRow();
                            anyFound.Cells.Add(new InformTableCell { Value = computerName });
                            anyFound.Cells.Add(new InformTableCell { Value = computerIp });
                            anyFound.Cells.Add(new InformTableCell { Value = detected });
                            anyFound.Cells.Add(new InformTableCell { Value = avOutput });
                            anyFound.Cells.Add(new InformTableCell { Value = assessment });

                            // Tag the row with information for back-references
                            anyFound.Tags = new List<object> { computer.Id };

                            // Append the content to the domain-organized table
                            tb.Table.Rows.Add(anyFound);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // The table is attached and the category is added even when no computer produced a
                // row.
                dmnCat.Topics.Add(tb);
                result.Categories.Add(dmnCat);
            }

            // Section numbers are filled in after all domain categories exist, so the numbering
            // follows the final category order.
            result.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return result;
        }
    }
}
