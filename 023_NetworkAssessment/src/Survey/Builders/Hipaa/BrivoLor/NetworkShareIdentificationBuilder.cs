/*
 * Builds the HIPAA worksheet in which the user marks each discovered network share as holding ePHI
 * or not, grouped into one category per domain plus "No Domain" for domain id -1. Generate fetches
 * each domain's shares from AssessmentData, skips domains without any, and sets the category
 * instructions before calling AddNetworkSharesToCategory. That method copies the instructions into
 * a single table topic with one row per share. Categories are ordered by name before section
 * numbers are filled.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model.Hipaa;

namespace NetworkAssessment.Survey.Builders.Hipaa.BrivoLor
{
    public static class NetworkShareIdentificationBuilder
    {
        #region Public methods

        /// <summary>
        /// Adds one table topic per call and turns every share into a row, with no filtering. The
        /// topic takes its Instructions from c, so callers must set c.Instructions before calling,
        /// as Generate does.
        /// </summary>
        public static void AddNetworkSharesToCategory(ref Category c, List<Share> shares, AssessmentData ad)
        {
            // The Id is built from the category name, so CORP gives "SHARE_CORP". Categories with
            // the same name would therefore produce topics with the same Id.
            Topic topic = new Topic()
            {
                Name = "Local Account",
                Id = "SHARE_" + c.Name,
                Instructions = c.Instructions,
                Style = SurveyHelper.TopicStyle.Table,
            };
            topic.IsMandatory = true;
            topic.Table = new InformTable();
            topic.Table.Columns = new List<InformTableColumn>();
            // UNC Path and File Path are both key columns. Each row fills them from share.Name and
            // share.Path, in that order.
            topic.Table.Columns.Add(new InformTableColumn()
            {
                Header = "UNC Path",
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                IsKey = true,
            });
            topic.Table.Columns.Add(new InformTableColumn()
            {
                Header = "File Path",
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                IsKey = true,
            });
            topic.Table.Columns.Add(new InformTableColumn()
            {
                Header = "ePHI",
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Choices = new List<string>
                {
                    "Has ePHI",
                    "No ePHI",
                    "Don't know",
                }
            });

            foreach (Share share in shares)
            {
                // Rows carry no Tags, so a share is identified only by its two key cells. Each row
                // defaults to "Has ePHI", which must keep the same spelling as the first choice of
                // the ePHI column.
                InformTableRow r = new InformTableRow();
                r.Cells.Add(new InformTableCell() { Value = share.Name });
                r.Cells.Add(new InformTableCell() { Value = share.Path });
                r.Cells.Add(new InformTableCell() { Value = "Has ePHI" });
                topic.Table.Rows.Add(r);
            }

            c.Topics.Add(topic);
        }

        public static Survey.Model.Survey Generate(List<Survey.Model.Survey> surveys, AssessmentData ad)
        {            
            NetworkAssessment.Survey.Model.Survey document = new NetworkAssessment.Survey.Model.Survey();
            document.Name = HipaaConstants.TITLE_NETWORKIDENTIFICATION;
            document.Module = Survey.Model.Survey.InFormModule.HIPAA;
            document.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            // Let's start with domains
            List<SqlDomain> domains = ad.GetDomains();
            foreach (SqlDomain d in domains)
            {
                List<Share> shares = ad.GetSharesForDomain(d.id);
                // Domains without shares get no category. The query uses the domain's numeric id,
                // while the category uses its name.
                if (shares.Count > 0)
                {
                    document.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
                    Category c = new Category();
                    c.Enabled = true;
                    c.Name = d.name;
                    c.Id = d.name;
                    c.Instructions = "Indicate if you believe the network share either 1) has ePHI, 2) does not have ePHI, or 3) you are unsure if it does. You must indicate a response for every user to complete this worksheet.";
                    AddNetworkSharesToCategory(ref c, shares, ad);
                    c.Topics = c.Topics.OrderBy(o => o.Name).ToList();
                    document.Categories.Add(c);
                }
            }

            // Now let's look for shares without a domain
            List<Share> sharesWithoutDomain = ad.GetSharesForDomain(-1);
            // Domain id -1 returns shares tied to no domain. The "No Domain" category is added
            // only when there is at least one such share.
            if (sharesWithoutDomain.Count > 0)
            {
                document.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
                Category c = new Category();
                c.Enabled = true;
                c.Name = "No Domain";
                c.Id = "No Domain";
                c.Instructions = "Indicate if you believe the network share either 1) has ePHI, 2) does not have ePHI, or 3) you are unsure if it does. You must indicate a response for every user to complete this worksheet.";
                AddNetworkSharesToCategory(ref c, sharesWithoutDomain, ad);
                c.Topics = c.Topics.OrderBy(o => o.Name).ToList();
                document.Categories.Add(c);
            }

            document.Categories = document.Categories.OrderBy(o => o.Name).ToList();
            // The three builders here use SortOrder 4000 for policies, 4001 for inactive computers
            // and 4004 for shares.
            document.SortOrder = 4004;
            document.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return document;
        }

        #endregion
    }
}
