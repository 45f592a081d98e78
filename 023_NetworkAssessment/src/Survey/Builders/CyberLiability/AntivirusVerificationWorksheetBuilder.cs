/*
 * Builds the antivirus verification survey: one category per domain, each with a single table
 * topic that lists the domain's computers and a prefilled assessment. Domains come from the
 * assessment data, and a "No Domain" entry is added when computers without a domain exist. Each
 * domain's computers are read, sorted by name and filtered by their run-date check. For each
 * computer, the stored WMI flag and the antivirus entries from GetEndpointSoftware decide the row:
 * antivirus found gives "Yes" and "Verified Present", none found with WMI working gives "No" and
 * "Not Detected", and any other case adds no row. Section numbers are filled once all categories
 * exist.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NetworkAssessment.Survey.Builders.CyberLiability
{
    public class AntivirusVerificationWorksheetBuilder
    {
        public static NetworkAssessment.Survey.Model.Survey Generate(AssessmentData data, string[] savedServices)
        {
            // The detection list is built from savedServices before any domain or computer is
            // read.
            data.BuildDetectByServiceList(savedServices);
            NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();
            survey.Name = CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET;
            survey.Instructions = "";
            survey.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            survey.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.CyberLiability;
            List<SqlDomain> domains = data.GetDomains();
            // The pseudo-domain with id -1 is appended only when computers without a domain were
            // counted. Its id is then passed to GetComputerDetailsByDomain like any real domain
            // id, so those computers get their own "No Domain" category.
            if (data.GetNoDomainComputerCount() > 0)
            {
                var domain = new SqlDomain();
                domain.Name = "No Domain";
                domain.id = -1;
                domains.Add(domain);
            }

            foreach (SqlDomain d in domains)
            {
                // Category and topic Ids are built by appending the domain's name to a fixed
                // prefix, so each domain's table is addressed by name rather than by its numeric
                // id.
                Category c = new Category()
                {
                    Name = d.Name,
                    Id = "CL_ANTIVIRUS_VERIFICATION_DOMAIN_" + d.Name,
                    Enabled = true
                };
                Topic overviewTopic = new Topic()
                {
                    Style = SurveyHelper.TopicStyle.Table,
                    Id = "CL_ANTIVIRUS_VERIFICATION_TABLE_DOMAIN_" + d.name,
                    Name = d.Name
                };
                overviewTopic.Instructions = "Please verify the following antivirus software are present.";
                overviewTopic.Table = new InformTable();
                overviewTopic.Table.Columns = new List<InformTableColumn>();
                // There are five columns in a fixed order, and every row below adds exactly five
                // cells in the same order, so a column change needs the matching cell change in
                // both row branches. Computer is the key column, and Assessment is the only
                // multiple-choice column, offering three answers.
                overviewTopic.Table.Columns.Add(new InformTableColumn()
                {
                    Header = "Computer",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    Defaultvalue = "",
                    IsRequired = false,
                    IsKey = true
                });
                overviewTopic.Table.Columns.Add(new InformTableColumn()
                {
                    Header = "IP Address",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    Defaultvalue = "",
                    IsRequired = false
                });
                overviewTopic.Table.Columns.Add(new InformTableColumn()
                {
                    Header = "AV Detected",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    Defaultvalue = "",
                    IsRequired = false
                });
                overviewTopic.Table.Columns.Add(new InformTableColumn()
                {
                    Header = "Detected Antivirus",
                    ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                    Defaultvalue = "",
                    IsRequired = false
                });
                overviewTopic.Table.Columns.Add(new InformTableColumn()
                {
                    Header = "Assessment",
                    ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                    Defaultvalue = "",
                    IsRequired = false,
                    Choices = new List<string>()
                            {
                                "Verified Present",
                                "Not Detected",
                                "Verified Not Present"
                            }
                });

                List<Computer> comps = data.GetComputerDetailsByDomain(d.id);
                // Rows appear in computer-name order because the list is sorted before the loop,
                // and OrderBy keeps the database order for equal names.
                comps = comps.OrderBy(o => o.Name).ToList();
                foreach (Computer comp in comps)
                {
                    string compName = comp.Name;
                    string compIP = comp.IpAddresses;
                    string avDetected = "";
                    string antivirusName = "";
                    string compAssess = "";
                    // Any exception while reading one computer's data ends that computer's
                    // iteration without a row, and the loop moves on to the next computer.
                    try
                    {
                        data.BuildDetectByServiceList(savedServices);
                        // Computers whose Include check fails for the assessment run date get no
                        // row at all.
                        if (!comp.Include(data.runDate))
                        {
                            continue;
                        }
                        bool wmiOk = false;
                        string wmiWorksString = "";
                        // Reads the computers table's wmiWorks column for this computer's id. Only
                        // the text "true" in any letter case sets wmiOk, so "True" or "TRUE"
                        // count, and anything else, including an empty result, does not.
                        data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + comp.Id.ToString(), ref wmiWorksString);
                        if (wmiWorksString.ToLower() == "true")
                        {
                            wmiOk = true;
                        }
                        List<SecurityCenter> avList = new List<SecurityCenter>();
                        List<SecurityCenter> fwList = new List<SecurityCenter>();
                        List<SecurityCenter> updateList = new List<SecurityCenter>();
                        List<SecurityCenter> spywareList = new List<SecurityCenter>();
                        // Fills four lists for the computer; the row depends only on avList.
                        data.GetEndpointSoftware(comp.Id, ref avList, ref fwList, ref updateList, ref spywareList, savedServices);

                        // There are three outcomes. No antivirus entry with working WMI reports
                        // "Not Detected", and at least one entry reports "Verified Present". No
                        // entry while WMI did not work matches neither branch, so the computer is
                        // left out of the table.
                        if (avList.Count == 0 & wmiOk)
                        {
                            avDetected = "No";
                            antivirusName = "";
                            compAssess = "Not Detected";

                            InformTableRow overviewTopicRow = new InformTableRow();
                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = compName
                            });
                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = compIP
                            });
                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = avDetected
                            });
                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = antivirusName
                            });

                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = compAssess
                            });

                            // The row's tag holds the computer id, tying the table row back to the
                            // computer record.
                            overviewTopicRow.Tags = new List<object>() { comp.Id };
                            overviewTopic.Table.Rows.Add(overviewTopicRow);
                        }
                        else if (avList.Count > 0)
                        {
                            List<string> tempAvNames = new List<string>();
                            // Collects the distinct names of entries whose IsEnabled is exactly
                            // the string "True"; for entries A (enabled), A (enabled) and B
                            // (disabled), the Detected Antivirus cell reads "A".
                            foreach (SecurityCenter sc in avList)
                            {
                                if (sc.IsEnabled == "True")
                                {
                                    if (!tempAvNames.Contains(sc.Name))
                                    {
                                        tempAvNames.Add(sc.Name);
                                    }
                                }
                            }
                            avDetected = "Yes";
                            antivirusName = String.Join(", ", tempAvNames.ToList());
                            compAssess = "Verified Present";


                            InformTableRow overviewTopicRow = new InformTableRow();
                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = compName
                            });
                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = compIP
                            });
                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = avDetected
                            });
                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = antivirusName
                            });

                            overviewTopicRow.Cells.Add(new InformTableCell()
                            {
                                Value = compAssess
                            });
                            overviewTopicRow.Tags = new List<object>() { comp.Id };
                            overviewTopic.Table.Rows.Add(overviewTopicRow);
                        }
                    }
                    catch (Exception) { }
                }

                // The category is added even when no computer produced a row, leaving an empty
                // table for that domain.
                c.Topics.Add(overviewTopic);
                survey.Categories.Add(c);
            }
            // Numbering runs once, after every domain category has been added.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }
    }
}
