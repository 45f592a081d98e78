/*
 * Builds the HIPAA computer identification worksheet, which asks for each computer to be marked as
 * holding ePHI, not holding it, or serving as an access gateway to it. Generate first reads any
 * existing inactive computer worksheet among the given surveys and collects the ids of rows marked
 * "Verified Active". It then creates one category per domain that has computers, plus one for
 * computers fetched with domain id -1. AddComputerTopicsToCategory fills each category with a
 * single read-only table of the computers that pass its activity test, and the collected ids let
 * verified machines pass that test.
 */
namespace NetworkAssessment.Survey.Builders.Hipaa.BrivoLor
{
    using System;
    using System.Collections.Generic;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.SQLite.Data;
    using NetworkAssessment.Survey.Util;
    using NetworkAssessment.Survey.Model.Hipaa;
    using System.Linq;

    /// <summary>
    /// Stateless: every input comes through Generate's arguments, so repeated calls with the same
    /// data build equivalent surveys.
    /// </summary>
    public static class ComputerIdentificationWorksheetBuilder
    {
        /// <summary>
        /// Adds exactly one table topic to c, named after the category, with one row per qualifying
        /// computer. Each row gets six cells in the same order as the six columns defined here, and
        /// Generate's own six-cell check depends on that layout.
        /// </summary>
        private static void AddComputerTopicsToCategory(ref Category c, List<Computer> computers, AssessmentData ad, List<int> activeInactiveComputerIds)
        {
            // The id prefix plus the category name keeps each domain's table topic id distinct as
            // long as category names differ.
            Topic t = new Topic
            {
                Name = c.Name,
                Id = "CI_1000_" + c.Name,
                Style = SurveyHelper.TopicStyle.Table,
                Enabled = true
            };
            t.Instructions = "";
            t.IsMandatory = true;
            t.Table = new InformTable();
            t.Table.Columns = new List<InformTableColumn>();
            // Device Name and IP Address(es) are the two key columns. Of the six columns, only
            // System Description and ePHI Access are editable.
            t.Table.Columns.Add(new InformTableColumn { Header = "Device Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
            t.Table.Columns.Add(new InformTableColumn { Header = "Device Type", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
            t.Table.Columns.Add(new InformTableColumn { Header = "IP Address(es)", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
            t.Table.Columns.Add(new InformTableColumn { Header = "Operating System", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
            t.Table.Columns.Add(new InformTableColumn { Header = "System Description", ColumnStyle = SurveyHelper.ColumnStyle.Text, Defaultvalue = "", IsRequired = false });
            t.Table.Columns.Add(new InformTableColumn { Header = "ePHI Access", ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string> { "Has ePHI", "No ePHI", "Access Gateway to ePHI" } });
            
            foreach (Computer comp in computers)
            {
                // A computer is listed if any one test passes: the thirty-day login check, a boot
                // within 30 days of runDate, an id verified active in the inactive worksheet, or
                // an empty LastLogin. For example, a boot 29 days before runDate qualifies and one
                // 31 days before does not. If no computer qualifies, the category still gets its
                // table, but the table has no rows.
                if (comp.IsLoggedWithinThirtyDaysCount(ad.runDate) || comp.LastBootTime.AddDays(30) >= ad.runDate || activeInactiveComputerIds.Contains(comp.Id) || comp.LastLogin == "")
                {
                    var ip = AssessmentData.GetOnlyIpV4Addresses(comp.IpAddresses);
                    char[] delim = { ',', ';' };
                    string[] ips = comp.IpAddresses.Split(delim, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string th_ip in ips)
                    {
                        if (!th_ip.Contains(":"))
                        {
                            ip = th_ip;
                            break;
                        }
                    }

                    InformTableRow tr = new InformTableRow();
                    // The computer id is stored as a string in Tags[0]. Generate reads the first
                    // tag of the inactive worksheet's rows back as an integer id.
                    tr.Tags = new List<object> { comp.Id.ToString() ?? "" };

                    tr.Cells.Add(new InformTableCell { Value = comp.Name });
                    // The match is case-insensitive because of ToLower, so any OS string
                    // containing "server" gives "Server" and any other string gives "Workstation".
                    // A null OS gives an empty cell.
                    tr.Cells.Add(new InformTableCell { Value = comp.osBestValue != null ? comp.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation" : "" });
                    tr.Cells.Add(new InformTableCell { Value = ip });
                    tr.Cells.Add(new InformTableCell { Value = comp.osBestValue });
                    
                    tr.Cells.Add(new InformTableCell { Value = comp.Description });
                    // Every row starts with "Has ePHI" selected, which is the first of the
                    // column's three choices.
                    tr.Cells.Add(new InformTableCell { Value = "Has ePHI" });
                    
                    t.Table.Rows.Add(tr);
                }
            }
            c.Topics.Add(t);
        }

        /// <summary>
        /// Reads surveys only to find the inactive computer worksheet. All computer and domain data
        /// comes from ad.
        /// </summary>
        public static Survey Generate(List<Survey> surveys, AssessmentData ad)
        {
            Survey s = new Survey();

            Survey inactives = null;
            // Only the first survey with the inactive title is used. With none, the id list stays
            // empty and only the activity tests decide.
            foreach (var found in SurveyHelper.GetSurveysWithTitle(surveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION))
            {
                inactives = found; break;
            }

            List<int> inactiveIndices = new List<int>();
            if (inactives != null && inactives.Categories != null)
            {
                foreach (var c in inactives.Categories)
                {
                    foreach (Topic t in c.Topics)
                    {
                        //have to then go through each row of that table
                        if (t.Style == SurveyHelper.TopicStyle.Table && t.Table != null && t.Table.Rows != null)
                        {
                            foreach (InformTableRow r in t.Table.Rows)
                            {
                                // The first tag is parsed as an integer before the cell count is
                                // checked.
                                var comp_ind = Convert.ToInt32(r.Tags[0]);
                                if (r.Cells != null && r.Cells.Count() == 6)
                                {
                                    // The sixth cell holds the verification answer. Only the exact
                                    // text "Verified Active" adds the id, and each id is added
                                    // once.
                                    var verified = r.Cells[5].Value?.ToString() ?? "";
                                    if (verified == "Verified Active" && !inactiveIndices.Contains(comp_ind))
                                    {
                                        inactiveIndices.Add(comp_ind);

                                    }
                                }
                            }
                        }
                    }
                }
            }

            s.Name = HipaaConstants.TITLE_COMPUTERIDENTIFICATION;
            s.Instructions = "This worksheet is intended to collect information " +
                            "regarding whether or not a particular computer is believed to have ePHI. The responses are used for electronic verification and may change over time.";
            s.FormType = Survey.InFormType.Mixed;
            s.Module = Survey.InFormModule.HIPAA;

            //first add by domain
            foreach (SqlDomain d in ad.GetDomains())
            {
                var comps = ad.GetComputerDetailsByDomain(d.id);
                // Domains that return no computers produce no category at all.
                if (comps.Count > 0)
                {
                    Category c = new Category
                    {
                        Enabled = true,
                        Name = d.name,
                        Id = d.name
                    };
                    c.Instructions = "Indicate if you believe the computer either 1) has ePHI, 2) does not have ePHI, or 3) is used to access other systems " +
                                     "that may have ePHI and not as a true workstation. Systems used as access gateways (typically to EHR and other medical data systems) should not store data or be used as a workstation. If you do not know for certain the computer contains " +
                                     "or does not contain ePHI, it is best to error on the side of indicating that it can potentially contain ePHI. You must indicate a response for every computer to complete this worksheet.";

                    // Rows follow the Computer type's own sort order.
                    comps.Sort();
                    AddComputerTopicsToCategory(ref c, comps, ad, inactiveIndices);

                    c.Topics = c.Topics.OrderBy(o => o.Name).ToList();
                    
                    s.Categories.Add(c);
                }
            }

            // Computers fetched with id -1 go into a category named "No Domain", which is built
            // the same way as the domain categories.
            var compsng = ad.GetComputerDetailsByDomain(-1);
            if (compsng.Count > 0)
            {
                Category c = new Category
                {
                    Enabled = true,
                    Name = "No Domain",
                    Id = "No Domain"
                };
                c.Instructions = "Indicate if you believe the computer either 1) has ePHI, 2) does not have ePHI, or 3) is used to access other systems " +
                                     "that may have ePHI and not as a true workstation. Systems used as access gateways (typically to EHR and other medical data systems) should not store data or be used as a workstation. If you do not know for certain the computer contains " +
                                     "or does not contain ePHI, it is best to error on the side of indicating that it can potentially contain ePHI. You must indicate a response for every computer to complete this worksheet.";

                compsng.Sort();
                AddComputerTopicsToCategory(ref c, compsng, ad, inactiveIndices);

                c.Topics = c.Topics.OrderBy(o => o.Name).ToList();

                s.Categories.Add(c);
            }
            
            // Sorting by name places "No Domain" alphabetically among the domain names, not
            // necessarily last.
            s.Categories = s.Categories.OrderBy(o => o.Name).ToList();
            s.SortOrder = 4003;

            // Called after all sorting, so any numbers it fills in follow the final category
            // order.
            s.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return s;
        }
    }
}
