/*
 * Builds the HIPAA user identification worksheet from AssessmentData in one pass through Generate.
 * Directory users are gathered per domain and again for domain id -1, and local accounts are read
 * separately. Each non-empty group becomes a category with one mandatory table topic, and the
 * columns and row layout are the same in all three cases. Rows are skipped for accounts found not
 * enabled. Each remaining row holds four read-only values, a preset ePHI Access answer and a
 * five-item Tags list. Categories are sorted by name before section numbers are filled in.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.Hipaa.BrivoLor {
    public static class UserIdentificationWorksheetBuilder {
        /// <summary>
        /// Returns a new survey. The domain, no-domain and local blocks below repeat the same
        /// columns, row cell order and Tags order. A change to one block has to be made in all
        /// three to keep the tables alike.
        /// </summary>
        public static NetworkAssessment.Survey.Model.Survey Generate(List<NetworkAssessment.Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad) {
            NetworkAssessment.Survey.Model.Survey retVal = new NetworkAssessment.Survey.Model.Survey();

            retVal.Name = NetworkAssessment.Survey.Model.Hipaa.HipaaConstants.TITLE_USERIDENTIFICATION;
            retVal.Instructions = "This worksheet is intended to collect information regarding users relationship with the covered entity and if they have authorization to access ePHI. The responses are used for electronic verification and may change over time.";
            retVal.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            retVal.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.HIPAA;

            // add domains
            foreach (SQLite.Data.SqlDomain domain in ad.GetDomains()) {

                List<User> listEnabled = new List<User>();
                List<User> listDisabled = new List<User>();
                List<User> lstAllUser = new List<User>();

                // Each domain is read twice, with the last argument false and then true, and both
                // results are merged. Each call fills an enabled and a disabled list through ref.
                ad.GetSortedUsersForDomain(domain.id, ref listEnabled, ref listDisabled, ad.runDate, false);

                lstAllUser.AddRange(listEnabled);
                lstAllUser.AddRange(listDisabled);

                // Cleared between the calls so the second call starts from empty lists. This keeps
                // the first call's users, already copied into lstAllUser, from being added again.
                listEnabled.Clear();
                listDisabled.Clear();

                ad.GetSortedUsersForDomain(domain.id, ref listEnabled, ref listDisabled, ad.runDate, true);

                lstAllUser.AddRange(listEnabled);
                lstAllUser.AddRange(listDisabled);

                // The merged list is sorted with UserDisplayNameComparer, so rows follow that
                // order rather than the enabled-then-disabled order of the calls.
                lstAllUser.Sort(new UserDisplayNameComparer());

                // The count is taken before the enabled filter below. A domain whose users are all
                // skipped still gets a category with an empty table, while a domain with no users
                // gets none.
                if (lstAllUser.Count > 0) {
                    Category category = new Category() { Enabled = true, Name = domain.name, Id = domain.name };
                    category.Instructions = "Indicate if the user is an employee, vendor, former employee or former vendor. Note that employees may also be users who are on contract or have relationships (such as privileges) with the covered entity. For active employees and vendors, indicate if the user is authorized to access ePHI. You must indicate a response for every user to complete this worksheet.";

                    Topic topic = new Topic() { Name = domain.name, Id = "USERIDENTIFICATION_" + domain.Name, Instructions = category.Instructions, Style = SurveyHelper.TopicStyle.Table };

                    //mark all topics mandatory
                    topic.IsMandatory = true;

                    topic.Table = new InformTable();
                    topic.Table.Columns = new List<InformTableColumn>();

                    // User Name and Display Name are both marked IsKey. The cells added to each
                    // row below follow these five columns in order.
                    topic.Table.Columns.Add(new InformTableColumn() { Header = "User Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
                    topic.Table.Columns.Add(new InformTableColumn() { Header = "Display Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
                    topic.Table.Columns.Add(new InformTableColumn() { Header = "Privileged (Administrator Account)", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
                    topic.Table.Columns.Add(new InformTableColumn() { Header = "Last Login", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
                    topic.Table.Columns.Add(new InformTableColumn() {
                        Header = "ePHI Access", ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                        Choices = new List<string> {
                            "Employee - ePHI authorization",
                            "Employee - no ePHI authorization",
                            "Vendor - ePHI authorization",
                            "Vendor - no ePHI authorization",
                            "Former Employee",
                            "Former Vendor",
                            "Service Account",
                            "Generic Account"
                        }
                    });

                    foreach (User itemUser in lstAllUser) {
                        try {
                            // Skips a user whose Enabled text, upper-cased, is not "ENABLED"; for
                            // example, "Disabled" is skipped and "enabled" is kept. A null Enabled
                            // throws inside the try, the empty catch swallows it, and that user is
                            // kept.
                            if (itemUser.Enabled.ToUpper() != "ENABLED")
                                continue;
                        } catch (Exception) { }

                        string strLastLogon = "";

                        try {
                            // GetBestLastLogin's result is turned into text with ToString. If it
                            // throws, the Last Login cell and the fourth tag stay empty.
                            strLastLogon = itemUser.GetBestLastLogin().ToString();
                        } catch { }

                        string strAdmin = "No";

                        try {
                            // Case-insensitive substring test on MemberOf, so any group text
                            // containing "admin", such as "Domain Admins", yields "Yes". A null
                            // MemberOf throws, is caught, and leaves "No".
                            if (itemUser.MemberOf.ToLower().Contains("admin")) {
                                strAdmin = "Yes";
                            }
                        } catch (Exception) { }

                        // Tags order: user id as text, then Enabled (or "" when null), the source
                        // kind "USER", the last login text and the domain name. The other two
                        // blocks keep these positions with their own values.
                        InformTableRow row = new InformTableRow() {
                            Tags = new List<object> {
                                  $"{itemUser.Id}",
                                  itemUser.Enabled ?? "",
                                  "USER",
                                  strLastLogon,
                                  domain.name
                            }
                        };

                        row.Cells.Add(new InformTableCell() { Value = itemUser.UserName });
                        row.Cells.Add(new InformTableCell() { Value = itemUser.DisplayName });
                        row.Cells.Add(new InformTableCell() { Value = strAdmin });
                        row.Cells.Add(new InformTableCell() { Value = strLastLogon });

                        // Every row starts with the first Choices entry as its ePHI Access answer.
                        row.Cells.Add(new InformTableCell() { Value = "Employee - ePHI authorization" });

                        topic.Table.Rows.Add(row);
                    }

                    category.Topics.Add(topic);

                    //Order Topics By name
                    category.Topics = category.Topics.OrderBy(o => o.Name).ToList<Topic>();

                    retVal.Categories.Add(category);
                }

            }


            //create the No Domain category of topics

            List<User> listEnabledNoDomain = new List<User>();
            List<User> listDisabledNoDomain = new List<User>();
            List<User> lstAllUserNoDomain = new List<User>();

            // Domain id -1 collects users for the No Domain category. The two calls, the clear
            // between them, the sort and the pre-filter count work as in the domain loop.
            ad.GetSortedUsersForDomain(-1, ref listEnabledNoDomain, ref listDisabledNoDomain, ad.runDate, false);
            lstAllUserNoDomain.AddRange(listEnabledNoDomain);
            lstAllUserNoDomain.AddRange(listDisabledNoDomain);

            listEnabledNoDomain.Clear();
            listDisabledNoDomain.Clear();

            ad.GetSortedUsersForDomain(-1, ref listEnabledNoDomain, ref listDisabledNoDomain, ad.runDate, true);

            lstAllUserNoDomain.AddRange(listEnabledNoDomain);
            lstAllUserNoDomain.AddRange(listDisabledNoDomain);

            lstAllUserNoDomain.Sort(new UserDisplayNameComparer());

            if (lstAllUserNoDomain.Count > 0) {
                Category categoryNoDomain = new Category() { Enabled = true, Name = "No Domain", Id = "No Domain" };
                categoryNoDomain.Instructions = "Indicate if the user is an employee, vendor, former employee or former vendor. Note that employees may also be users who are on contract or have relationships (such as privileges) with the covered entity. For active employees and vendors, indicate if the user is authorized to access ePHI. You must indicate a response for every user to complete this worksheet.";

                Topic topicNoDomain = new Topic() { Name = "No Domain", Id = "USERIDENTIFICATION_nodomain", Instructions = categoryNoDomain.Instructions, Style = SurveyHelper.TopicStyle.Table };

                //mark all topics mandatory
                topicNoDomain.IsMandatory = true;

                topicNoDomain.Table = new InformTable();
                topicNoDomain.Table.Columns = new List<InformTableColumn>();
                topicNoDomain.Table.Columns.Add(new InformTableColumn() { Header = "User Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
                topicNoDomain.Table.Columns.Add(new InformTableColumn() { Header = "Display Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
                topicNoDomain.Table.Columns.Add(new InformTableColumn() { Header = "Privileged (Administrator Account)", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
                topicNoDomain.Table.Columns.Add(new InformTableColumn() { Header = "Last Login", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
                topicNoDomain.Table.Columns.Add(new InformTableColumn() {
                    Header = "ePHI Access", ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                    Choices = new List<string> {
                        "Employee - ePHI authorization",
                        "Employee - no ePHI authorization",
                        "Vendor - ePHI authorization",
                        "Vendor - no ePHI authorization",
                        "Former Employee",
                        "Former Vendor",
                        "Service Account",
                        "Generic Account"
                    }
                });

                foreach (User itemUser in lstAllUserNoDomain) {
                    try {
                        if (itemUser.Enabled.ToUpper() != "ENABLED")
                            continue;
                    } catch (Exception) { }

                    string strLastLogon = "";

                    try {
                        strLastLogon = itemUser.GetBestLastLogin().ToString();
                    } catch { }

                    string strAdmin = "No";

                    try {
                        if (itemUser.MemberOf.ToLower().Contains("admin")) {
                            strAdmin = "Yes";
                        }
                    } catch (Exception) { }

                    // Here the source kind is "NO DOMAIN" and the group name is "No Domain", in
                    // place of the domain values.
                    InformTableRow row = new InformTableRow() {
                        Tags = new List<object> {
                                  $"{itemUser.Id}",
                                  itemUser.Enabled ?? "",
                                  "NO DOMAIN",
                                  strLastLogon,
                                   "No Domain"
                        }
                    };

                    row.Cells.Add(new InformTableCell() { Value = itemUser.UserName });
                    row.Cells.Add(new InformTableCell() { Value = itemUser.DisplayName });
                    row.Cells.Add(new InformTableCell() { Value = strAdmin });
                    row.Cells.Add(new InformTableCell() { Value = strLastLogon });

                    row.Cells.Add(new InformTableCell() { Value = "Employee - ePHI authorization" });

                    topicNoDomain.Table.Rows.Add(row);
                }

                categoryNoDomain.Topics.Add(topicNoDomain);

                //Order Topics By name
                categoryNoDomain.Topics = categoryNoDomain.Topics.OrderBy(o => o.Name).ToList<Topic>();
                retVal.Categories.Add(categoryNoDomain);
            }

            // Local accounts come from their own list and are not sorted here, so rows keep the
            // order GetLocalAccounts returns.
            List<LocalAccount> lstLocalAccounts = ad.GetLocalAccounts();

            //populate local candidates

            if (lstLocalAccounts.Count > 0) {
                Category categoryLocal = new Category() { Enabled = true, Name = "Local Account ", Id = "Local Account " };
                categoryLocal.Instructions = "Indicate if the user is an employee, vendor, former employee or former vendor. Note that employees may also be users who are on contract or have relationships (such as privileges) with the covered entity. For active employees and vendors, indicate if the user is authorized to access ePHI. You must indicate a response for every user to complete this worksheet.";
                Topic topicLocal = new Topic() { Name = "Local Account", Id = "USERIDENTIFICATION_localaccount", Instructions = categoryLocal.Instructions, Style = SurveyHelper.TopicStyle.Table };

                //mark all topics mandatory
                topicLocal.IsMandatory = true;

                topicLocal.Table = new InformTable();
                topicLocal.Table.Columns = new List<InformTableColumn>();
                topicLocal.Table.Columns.Add(new InformTableColumn() { Header = "User Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
                topicLocal.Table.Columns.Add(new InformTableColumn() { Header = "Display Name", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, IsKey = true });
                topicLocal.Table.Columns.Add(new InformTableColumn() { Header = "Privileged (Administrator Account)", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
                topicLocal.Table.Columns.Add(new InformTableColumn() { Header = "Last Login", ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly });
                topicLocal.Table.Columns.Add(new InformTableColumn() {
                    Header = "ePHI Access", ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                    Choices = new List<string> {
                        "Employee - ePHI authorization",
                        "Employee - no ePHI authorization",
                        "Vendor - ePHI authorization",
                        "Vendor - no ePHI authorization",
                        "Former Employee",
                        "Former Vendor",
                        "Service Account",
                        "Generic Account"
                    }
                });

                foreach (LocalAccount itemUser in lstLocalAccounts) {
                    // Disabled is a boolean flag, so local accounts are filtered without the
                    // string test used for users.
                    if (itemUser.Disabled) continue;

                    String lastLogon = String.Empty;
                    try {
                        // The last login is shown only when it is later than 20 years before now.
                        // A timestamp from year 1 fails the test and leaves the cell blank.
                        if (itemUser.LastLogon > DateTime.Now.AddYears(-20)) {
                            lastLogon = $"{itemUser.LastLogon}";
                        }
                    } catch { }

                    String admin = "No";

                    try {
                        // Same case-insensitive "admin" substring test as for users, applied to
                        // Groups; a null Groups leaves "No".
                        if (itemUser.Groups.ToLower().Contains("admin"))
                            admin = "Yes";
                    } catch (Exception) { }

                    // Unlike the cell, the fourth tag formats LastLogon without the 20-year test,
                    // so it can hold a value the cell leaves blank. The second tag is "enabled" on
                    // every row here, since disabled accounts were skipped above.
                    InformTableRow row = new InformTableRow() {
                        Tags = new List<object> {
                                  $"{itemUser.Id}",
                                  itemUser.Disabled ? "disabled" : "enabled",
                                  "LOCAL",
                                  $"{itemUser.LastLogon}",
                                  "Local Account",
                        }
                    };
                    // User Name joins ComputerName and Name with a slash, so "PC01" and "backup"
                    // give "PC01/backup". Same-named accounts on different computers therefore get
                    // different cells.
                    row.Cells.Add(new InformTableCell() { Value = itemUser.ComputerName + "/" + itemUser.Name });
                    row.Cells.Add(new InformTableCell() { Value = itemUser.FullName });
                    row.Cells.Add(new InformTableCell() { Value = admin });
                    row.Cells.Add(new InformTableCell() { Value = lastLogon });

                    row.Cells.Add(new InformTableCell() { Value = "Employee - ePHI authorization" });

                    topicLocal.Table.Rows.Add(row);
                }

                categoryLocal.Topics.Add(topicLocal);

                //Order Topics By name
                categoryLocal.Topics = categoryLocal.Topics.OrderBy(o => o.Name).ToList<Topic>();

                retVal.Categories.Add(categoryLocal);
            }

            //Order Categories
            retVal.Categories = retVal.Categories.OrderBy(o => o.Name).ToList<Category>();

            retVal.SortOrder = 4002;

            // Called after the category sort so it sees the final order.
            retVal.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return retVal;
        }
    }
}
