/*
 * Builds the cyber liability user access review worksheet, with one table per domain or, without
 * Active Directory, one table of enabled local accounts. The three Generate overloads all lead
 * into the one taking a report style; the shorter ones supply a default style with a
 * day-month-year date format. The overload without a mode flag treats any domain returned by
 * GetDomains as Active Directory. AddUserDomainCategory fills each table with read-only identity,
 * privilege and last login cells plus two empty choice cells for the analyst. Privilege comes from
 * the user's groups via SurveyHelper, falling back to a per-domain list of privileged account
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;

namespace NetworkAssessment.Survey.Builders.CyberLiability
{
    public class UserIdentificationWorksheetBuilder
    {
        public static Model.Survey Generate(AssessmentData ad)
        {
            style.IReportStyle reportStyle = new style.DefaultIndependentSoftStyle();
            reportStyle.DateFormat = "dd-MMM-yyyy";
            // Only this overload checks for null data, and it returns null rather than an empty
            // survey.
            if (ad == null)
                return null;
            // Any domain at all selects the Active Directory path; zero domains selects local
            // accounts.
            bool isActiveDirectory = ad.GetDomains().Count > 0;
            return Generate(ad, isActiveDirectory, reportStyle);
        }

        public static Model.Survey Generate(AssessmentData ad, bool isActiveDirectory)
        {
            style.IReportStyle reportStyle = new style.DefaultIndependentSoftStyle();
            reportStyle.DateFormat = "dd-MMM-yyyy";
            return Generate(ad, isActiveDirectory, reportStyle);
        }

        public static Model.Survey Generate(AssessmentData ad, bool isActiveDirectory, IReportStyle reportStyle)
        {
            Model.Survey survey = new Model.Survey();
            survey.Name = CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET;

            survey.Instructions = string.Empty;
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CyberLiability;

            if (isActiveDirectory)
            {
                List<SqlDomain> domains = ad.GetDomains();
                // The appended -1 entry makes GetUsersForDomain run once more, and any users it
                // returns go into a "No Domain" category.
                domains.Add(new SqlDomain() { id = -1, Name = "No Domain" });
                foreach (SqlDomain domain in domains)
                {
                    // Add user identification table section.
                    List<User> users = ad.GetUsersForDomain(domain.id);
                    // A domain with no users, or a null list, gets no category.
                    if (users != null && users.Count > 0)
                    {
                        AddUserDomainCategory(survey, users, domain, reportStyle, ad);
                    }
                }
            }
            else
            {
                List<LocalAccount> accountsList = ad.GetLocalAccounts();
                List<User> users = new List<User>();
                foreach (LocalAccount account in accountsList)
                {
                    // Disabled local accounts are dropped here, since the User built below is not
                    // given an Enabled value.
                    if (account.Disabled)
                        continue;

                    User u = new User();
                    u.Id = account.Id;
                    u.DisplayName = account.FullName;
                    u.MemberOf = account.Groups;
                    // The user name joins computer and account name with a slash, e.g.
                    // "PC01/admin".
                    u.UserName = account.ComputerName + "/" + account.Name;
                    u.LastLogin = account.LastLogon.ToString();
                    // This second assignment replaces the plain ToString value, so LastLogin uses
                    // the report date format followed by hours, minutes, seconds and AM/PM.
                    u.LastLogin = account.LastLogon.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    users.Add(u);
                }

                // All local accounts go into one "No Domain" category. It is added even when the
                // list is empty, which gives a table with no rows.
                AddUserDomainCategory(survey, users, new SqlDomain() { id = -1, Name = "No Domain" }, reportStyle, ad);
            }

            // Make all sections mandatory as this worksheet is required to proceed to the next step of the assessment.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        private static void AddUserDomainCategory(Model.Survey survey, List<User> users, SqlDomain domain, IReportStyle reportStyle, AssessmentData ad)
        {
            Category userCategory = new Category() { Name = domain.Name, Id = "CL_USER_IDENTIFICATION_" + domain.name, Enabled = true };
            Model.Topic userIdTopic = new Model.Topic()
            {
                Id = "CL_USER_IDENTIFICATION_TABLE_" + domain.name,
                Name = "User Access Review",
                Style = SurveyHelper.TopicStyle.Table,
                Instructions = "The table below lists the users discovered on the network. For each user, specify the status. Then indicate whether the account has remote access."
            };
            userIdTopic.Table = new Model.InformTable();
            userIdTopic.Table.Columns = new List<InformTableColumn>();
            // The six columns fix the cell order each row must follow: user name, display name,
            // privileged, last login, status and remote access.
            userIdTopic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "User Name", IsKey = true });
            userIdTopic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Display Name" });
            userIdTopic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Privileged (Administrator) Account" });
            userIdTopic.Table.Columns.Add(new Model.InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "Last Login",
                IsDate = true,
                DateFormat = reportStyle.DateFormat + " h:mm:ss tt"
            });

            userIdTopic.Table.Columns.Add(new Model.InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Status",
                Choices = new List<string>()
                    {
                        "Employee",
                        "Third Party",
                        "Former Employee",
                        "Former Third Party",
                        "Service Account"
                    }
            });

            userIdTopic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Has Remote Access?", Choices = new List<string>() { "Yes", "No" } });
            userIdTopic.Table.Rows = new List<InformTableRow>();

            // Build a dictionary of domain members by sam account name so that administrators can be
            // automatically recognized when known by their sam account names.
            Dictionary<int, List<string>> domainIdMembersByAccountName = ad.GetDomainIdsAndPrivilegedMembersSamDict();

            // Add all the users from the report. If a user is disabled, do not include them in the worksheet.
            foreach (User user in users)
            {
                // Only an Enabled value whose text is exactly "disabled" skips the user; null or
                // any other text keeps the row.
                if (user.Enabled != null && user.Enabled.ToString() == "disabled")
                    continue;

                Model.InformTableRow userRow = new Model.InformTableRow();
                userRow.Cells.Add(new Model.InformTableCell() { Value = user.UserName });
                userRow.Cells.Add(new Model.InformTableCell() { Value = user.DisplayName });

                // Check if the user is an administrator. We can tell by clicking into the User's groups.
                bool isPrivileged = false;
                // An exception from the group check leaves the user marked as not privileged and
                // moves on to the name lookup.
                try
                {
                    isPrivileged = SurveyHelper.IsUserPrivilegedAccount(user);
                }
                catch (Exception e)
                {
                }

                if (!isPrivileged)
                {
                    try
                    {
                        // The fallback matches the user's DomainId key and then the exact UserName
                        // string in that domain's list. A miss or an exception leaves the cell at
                        // "No".
                        if (domainIdMembersByAccountName.ContainsKey(user.DomainId))
                        {
                            if (domainIdMembersByAccountName[user.DomainId].Contains(user.UserName))
                            {
                                isPrivileged = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }

                userRow.Cells.Add(new Model.InformTableCell() { Value = isPrivileged == true ? "Yes" : "No" });

                string lastLogin = string.Empty;
                try
                {
                    DateTime parsedDate = user.GetBestLastLogin();
                    // A login dated 1999 or earlier shows "<never>", while a later one is
                    // formatted with the report style's date format plus the time.
                    if (parsedDate.Year >= 2000)
                    {
                        // We have a good value, display it.
                        lastLogin = parsedDate.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    }
                    else
                    {
                        // Replace 1600 year values and other invalid storage place holders with an inform date type description.
                        lastLogin = "<never>";
                    }
                }
                catch (Exception e)
                {
                    // Do nothing.
                }

                // If GetBestLastLogin throws, the cell stays empty rather than showing "<never>".
                userRow.Cells.Add(new Model.InformTableCell() { Value = lastLogin });
                // Status and remote access start empty so the analyst fills both choice columns.
                userRow.Cells.Add(new Model.InformTableCell() { Value = "" });
                userRow.Cells.Add(new Model.InformTableCell() { Value = "" });
                userIdTopic.Table.Rows.Add(userRow);
            }

            userCategory.Topics.Add(userIdTopic);
            survey.Categories.Add(userCategory);
        }

        /// <summary>
        /// Adds a placeholder category holding one Yes/No topic whose response is preset to "No".
        /// </summary>
        private static void AddNotSpecifiedCategory(Model.Survey survey)
        {
            Category category = new Category() { Name = "catname", Id = "catid", Enabled = true };
            Model.Topic topic = SurveyHelper.AddYesNoTopic(category, "topictitle", "topicid", "topicinstructions", new List<string>());
            topic.Response = "No";
            survey.Categories.Add(category);
        }
    }
}
