/*
 * Builds the CMMC user access review worksheet from collected assessment data, with one category
 * per domain, each holding a single table that has a row per enabled user. The Generate overloads
 * all lead to the three-argument version. The one-argument overload chooses Active Directory mode
 * when any domains were recorded, and both shorter overloads supply a default style with a
 * day-month-year date format. In Active Directory mode, users are fetched per domain plus a "No
 * Domain" entry with id -1; otherwise, enabled local accounts are converted to User objects and
 * placed in a single "No Domain" category.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.CMMC
{
    public class UserAccessReviewWorksheetBuilder
    {
        public static Model.Survey Generate(AssessmentData ad)
        {
            IReportStyle style = new DefaultIndependentSoftStyle();
            style.DateFormat = "dd-MMM-yyyy";
            // A null assessment yields a null survey rather than an exception, so callers must
            // check the result.
            if (ad == null)
                return null;

            // Any recorded domain switches the whole worksheet to per-domain mode, and local
            // accounts are then not listed.
            bool isActiveDirectory = ad.GetDomains().Count > 0;
            var survey = Generate(ad, isActiveDirectory, style);
            return survey;
        }

        public static Model.Survey Generate(AssessmentData ad, bool isActiveDirectory)
        {
            IReportStyle style = new DefaultIndependentSoftStyle();
            style.DateFormat = "dd-MMM-yyyy";
            return Generate(ad, isActiveDirectory, style);
        }

        public static Model.Survey Generate(AssessmentData ad, bool isActiveDirectory, IReportStyle reportStyle)
        {
            var survey = new Model.Survey
            {
                Name = "User Access Review Worksheet",
                Instructions = "",
                FormType = Model.Survey.InFormType.Mixed,
                Module = Model.Survey.InFormModule.CMMC
            };

            if (isActiveDirectory)
            {
                var domains = ad.GetDomains();
                // The extra entry with id -1 collects users without a domain under "No Domain".
                // Like any real domain, it gets a category only when GetUsersForDomain returns at
                // least one user.
                domains.Add(new SqlDomain() { id = -1, Name = "No Domain" });

                foreach (var domain in domains)
                {
                    var users = ad.GetUsersForDomain(domain.id);
                    // Domains with a null or empty user list produce no category, so this branch
                    // can yield a survey with no categories at all.
                    if (users != null && users.Count > 0)
                    {
                        AddUserDomainCategory(survey, users, domain, reportStyle, ad);
                    }
                }
            }
            else
            {
                var accounts = ad.GetLocalAccounts();
                var users = new List<User>();
                foreach (var account in accounts)
                {
                    // Disabled local accounts are dropped here. The separate "disabled" check in
                    // AddUserDomainCategory tests the Enabled field of User instead.
                    if (account.Disabled)
                        continue;

                    var user = new User()
                    {
                        Id = account.Id,
                        DisplayName = account.FullName,
                        MemberOf = account.Groups,
                        UserName = account.ComputerName + "/" + account.Name,
                        LastLogin = account.LastLogon.ToString(),
                    };
                    // The style's date format is followed by a 12-hour time with an AM/PM
                    // designator, giving day, abbreviated month, four-digit year, then time.
                    user.LastLogin = account.LastLogon.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    users.Add(user);
                }

                // Unlike the Active Directory path, this category is added even when the user list
                // is empty.
                AddUserDomainCategory(survey, users, new SqlDomain() { id = -1, Name = "No Domain" }, reportStyle, ad);
            }


            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }

        /// <summary>
        /// Each row must supply cells in the same order and number as the seven columns defined
        /// below: four read-only values, then three empty strings for the multiple-choice answers.
        /// </summary>
        private static void AddUserDomainCategory(Model.Survey survey, List<User> users, SqlDomain domain, IReportStyle reportStyle, AssessmentData ad)
        {
            var cat = new Category
            {
                Name = domain.Name,
                Id = "CMMC_USER_ACCESS_REVIEW_" + domain.name,
                Enabled = true
            };

            var topic = new Topic()
            {
                Id = "CMMC_USER_ACCESS_REVIEW_TABLE_" + domain.name,
                Name = "User Access Review",
                Style = SurveyHelper.TopicStyle.Table,
                Instructions = "The table below lists the users discovered on the network. For each user, specify the status. Then indicate whether the account has remote access and is current authorized to access CUI.",

            };
            topic.Table = new InformTable();
            topic.Table.Columns = new List<InformTableColumn>();
            topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "User Name", IsKey = true });
            topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Display Name" });
            topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Privileged (Administrator) Account" });
            topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Last Login" });
            topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Status", Choices = new List<string>() { "Employee", "Third Party", "Former Employee", "Former Third Party", "Service Account" } });
            topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Has Remote Access?", Choices = new List<string>() { "Yes", "No" } });
            topic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Authorized?", Choices = new List<string>() { "Yes", "No" } });
            topic.Table.Rows = new List<InformTableRow>();

            // Fetched once per category and reused for every user as the fallback privilege
            // source.
            var domainIdsAndPrivilegedMembersSAM = ad.GetDomainIdsAndPrivilegedMembersSamDict();
            foreach (var user in users)
            {
                // Users whose Enabled value prints as "disabled" are omitted, while a null Enabled
                // keeps the user.
                if (user.Enabled != null && user.Enabled.ToString() == "disabled")
                    continue;

                var row = new InformTableRow();
                row.Cells.Add(new InformTableCell() { Value = user.UserName });
                row.Cells.Add(new InformTableCell() { Value = user.DisplayName });

                bool isPrivilegedAccount = false;
                // An exception from the privilege check is swallowed and leaves the flag false, so
                // a failed check shows as "No".
                try
                {
                    isPrivilegedAccount = SurveyHelper.IsUserPrivilegedAccount(user);
                }
                catch (Exception) { }

                if (!isPrivilegedAccount)
                {
                    try
                    {
                        // As a fallback, the user counts as privileged when its user name appears
                        // among the privileged members recorded for its domain id. A missing key
                        // or any exception leaves "No".
                        if (domainIdsAndPrivilegedMembersSAM.ContainsKey(user.DomainId))
                        {
                            if (domainIdsAndPrivilegedMembersSAM[user.DomainId].Contains(user.UserName))
                            {
                                isPrivilegedAccount = true;
                            }
                        }

                    }
                    catch (Exception) { }
                }
                row.Cells.Add(new InformTableCell() { Value = isPrivilegedAccount ? "Yes" : "No" });


                string lastSeen = string.Empty;
                try
                {
                    var lastLogin = user.GetBestLastLogin();
                    // Dates before year 2000, for example year 1, show as "<never>". If
                    // GetBestLastLogin throws, the cell stays empty.
                    if (lastLogin.Year >= 2000)
                    {
                        lastSeen = lastLogin.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    }
                    else
                    {
                        lastSeen = "<never>";
                    }
                }
                catch (Exception) { }
                row.Cells.Add(new InformTableCell() { Value = lastSeen });

                // Status, Has Remote Access? and Authorized? start blank for the reviewer to
                // choose.
                row.Cells.Add(new InformTableCell() { Value = "" });
                row.Cells.Add(new InformTableCell() { Value = "" });
                row.Cells.Add(new InformTableCell() { Value = "" });
                topic.Table.Rows.Add(row);
            }

            cat.Topics.Add(topic);
            survey.Categories.Add(cat);
        }

        /// <summary>
        /// Builds one category with a single yes/no topic whose response is preset to "No", and
        /// appends it to the survey.
        /// </summary>
        private static void AddNotSpecifiedCategory(Model.Survey survey)
        {
            var cat = new Category
            {
                Name = "catname",
                Id = "catid",
                Enabled = true
            };

            var topic1 = SurveyHelper.AddYesNoTopic(cat, "topictitle", "topicid", "topicinstructions", new List<string>());
            topic1.Response = "No";
            survey.Categories.Add(cat);
        }

    }
}
