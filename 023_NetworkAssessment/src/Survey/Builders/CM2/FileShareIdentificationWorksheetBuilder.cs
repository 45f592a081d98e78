using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using NetworkAssessment.style;
using Utility;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CM2
{
    /// <summary>
    /// Builder for generating the File Share Identification Worksheet assessment survey.
    /// </summary>
    public class FileShareIdentificationWorksheetBuilder
    {
        //table column names
        public const int FSIW_SHARE_INDEX = 0;
        public const int FSIW_LOCATION_INDEX = 1;
        public const int FSIW_STORAGE_AUTHORIZATION_INDEX = 2;
        public const int FSIW_SOURCE = 3;

        //report constants
        private const string S_NODOMAIN = "No Domain";

        /// <summary>
        /// Returns a list of FileShareIdentificationWorksheetTableRow objects based on an user-defined Survey.
        /// </summary>
        /// <param name="fileShareIdentificationWorksheet"> A file share identification survey that has been conducted by the user.</param>
        /// <returns> A list of FileShareIdentificationWorksheetTableRow objects, which represents shares and corresponding information.</returns>
        public static List<FileShareIdentificationWorksheetTableRow> GetFileShareIdentificationWorksheetTableRows(NetworkAssessment.Survey.Model.Survey fileShareIdentificationWorksheet)
        {
            List<FileShareIdentificationWorksheetTableRow> synList = new List<FileShareIdentificationWorksheetTableRow>();

            foreach (var category in fileShareIdentificationWorksheet.Categories)
            {
                foreach (var t in category.Topics)
                {
                    List<InformTableRow> informTableRows = t.Table.Rows;
                    foreach (var tRow in informTableRows)
                    {
                        if (tRow.Cells.Count > 0)
                        {
                            var item = new FileShareIdentificationWorksheetTableRow(tRow, category);
                            synList.Add(item);
                        }
                    }
                }
            }

            return synList;
        }

        public static NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad)
        {
            NetworkAssessment.Survey.Model.Survey s = new NetworkAssessment.Survey.Model.Survey();
            s.Name = "File Share Identification Worksheet";
            s.Instructions = "";
            s.FormType = Survey.Model.Survey.InFormType.Mixed;
            s.Module = Survey.Model.Survey.InFormModule.General;

            //Get all shares for domain by domain
            var sharesDomain = GetSharesByDomain(ad).Where(x => x.Value.Any());

            if (sharesDomain.Any())
            {
                //make category for each domain appended with shares
                foreach (KeyValuePair<string, List<Share>> ds in sharesDomain)
                {
                    var shareDomainCategory = GetDomainCategory(ds.Key, ds.Value);
                    s.Categories.Add(shareDomainCategory);
                }
            }
            else //if not add it to a table for not joined to a domain
            {
                var noDomainShare = GetDomainCategory(S_NODOMAIN, new List<Share>());
                s.Categories.Add(noDomainShare);
            }

            s.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return s;
        }

        public static IEnumerable<KeyValuePair<string, List<Share>>> GetSharesByDomain(AssessmentData ad)
        {
            //Get all shares for domain by domain
            foreach (var domain in ad.GetDomains())
            {
                yield return new KeyValuePair<string, List<Share>>(domain.Name, ad.GetSharesForDomain(domain.id).Where(s => IncludeShare(s)).ToList());
            }
            yield return new KeyValuePair<string, List<Share>>(S_NODOMAIN, ad.GetSharesForDomain(-1).Where(s => IncludeShare(s)).ToList()); //-1 for not part of a domain
        }

        private static bool IncludeShare(Share s)
        {
            if (s.IsHiddenAdminShare()) return false;
            else { return true; }
        }

        public static Category GetDomainCategory(string domain, List<Share> shares)
        {
            //make a category for this domain
            Category c = new Category { Enabled = true, Name = domain, Id = domain };

            //Create share permissions Table
            Topic t = new Topic { Id = "SHARE_" + domain.ToUpper(), Style = SurveyHelper.TopicStyle.Table, IsMandatory = true };
            t.Name = "File Share Authorization";
            t.Instructions = "Indicate if the network share is authorized to store sensitive data.";
            t.Table = new InformTable();
            t.Table.Columns.Add(new InformTableColumn { Header = "Share", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = true });
            t.Table.Columns.Add(new InformTableColumn { Header = "Location", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "" });
            t.Table.Columns.Add(new InformTableColumn { Header = "Storage Authorization", ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new List<string>() { "Authorized", "Not Authorized" }, Defaultvalue = "" });
            t.Table.Columns.Add(new InformTableColumn { Header = "Source", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Defaultvalue = "", IsKey = true });

            //add a row for each
            bool isDomain = (domain != S_NODOMAIN);
            foreach (Share share in shares)
            {
                AddShareRow(share, t.Table, isDomain);
            }

            c.Topics.Add(t);

            return c;
        }

        /// <summary>
        /// Creates a row for a share
        /// </summary>
        /// <param name="share">The share to add.</param>
        /// <param name="table">The table receiving the row.</param>
        /// <param name="isDomain">Whether the share belongs to a domain.</param>
        public static void AddShareRow(Share share, InformTable table, bool isDomain)
        {
            InformTableRow r = new InformTableRow();

            r.Cells.Add(new InformTableCell() { Value = share.Name });
            r.Cells.Add(new InformTableCell() { Value = share.Path });
            r.Cells.Add(new InformTableCell() { Value = "" });
            r.Cells.Add(new InformTableCell() { Value = isDomain ? "On-Prem" : "Local Computer" });

            table.Rows.Add(r);
        }

        /// <summary>
        /// Class to represent a row of the File Share Identification Table.
        /// </summary>
        public class FileShareIdentificationWorksheetTableRow
        {
            public string Share = "";
            public string Location = "";
            public string StorageAuthorization = "";
            public string Source = "";
            public string Domain = "";

            public FileShareIdentificationWorksheetTableRow(InformTableRow tRow, Category cat)
            {
                string share = tRow.GetInformRowCellString(FSIW_SHARE_INDEX);
                string location = tRow.GetInformRowCellString(FSIW_LOCATION_INDEX);
                string storageAuthorization = tRow.GetInformRowCellString(FSIW_STORAGE_AUTHORIZATION_INDEX);
                string source = tRow.GetInformRowCellString(FSIW_SOURCE);
                string domain = cat.Id;

                SetValues(share, location, storageAuthorization, source, domain);
            }

            /// <summary>
            /// Set values directly.
            /// </summary>
            /// <param name="share"></param>
            /// <param name="location"></param>
            /// <param name="storageAuthorization"></param>
            /// <param name="source"></param>
            /// <param name="domain"></param>
            public void SetValues(string share, string location, string storageAuthorization, string source, string domain)
            {
                Share = share;
                Location = location;
                StorageAuthorization = storageAuthorization;
                Source = source;
                Domain = domain;
            }
        }
    }
}
