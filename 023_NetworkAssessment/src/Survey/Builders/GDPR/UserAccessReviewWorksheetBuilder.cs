/*
 * Builds the GDPR user access review survey, listing discovered accounts in tables for a reviewer
 * to classify and authorise. The first Generate overload returns null for missing data and picks
 * directory mode when any domain exists; the second supplies a default report style. Both end in
 * the third, which builds either one category per domain that has users or a single "No Domain"
 * category from enabled local accounts. AddUserDomainCategory fills each table, marking privileged
 * accounts and formatting last login dates, and afterwards every topic is made mandatory and
 * sections are numbered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;

namespace NetworkAssessment.Survey.Builders.GDPR
{
    public class UserAccessReviewWorksheetBuilder
    {
        /// <summary>
        /// This string is the localization group passed to every InformInternationalization call,
        /// not a survey category.
        /// </summary>
        private const string category = "GDPR User Access Review Worksheet";
        public static NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad, IReportStyle reportStyle)
        {
            if (ad == null)
                return null;
            // Directory mode is chosen as soon as GetDomains returns at least one domain.
            bool isActiveDirectory = (ad.GetDomains().Count > 0);

            return Generate(ad, isActiveDirectory, reportStyle);
        }
        public static NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad, bool isActiveDirectory)
        {
            // The default style uses a day, abbreviated month and four-digit year format. With the
            // time suffix added below, last logins render with the pattern "dd-MMM-yyyy h:mm:ss
            // tt", a 12-hour clock with an AM/PM designator.
            var reportStyle = new NetworkAssessment.style.DefaultIndependentSoftStyle();
            reportStyle.DateFormat = "dd-MMM-yyyy";

            return Generate(ad, isActiveDirectory, reportStyle);
        }
        public static NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad, bool isActiveDirectory, IReportStyle reportStyle)
        {
            NetworkAssessment.Survey.Model.Survey survey = new NetworkAssessment.Survey.Model.Survey();
            survey.Name = GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET;
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "User Access Review Worksheet");
            survey.Instructions = "";
            survey.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            survey.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR;
            if (isActiveDirectory)
            {
                List<SqlDomain> domains = ad.GetDomains();
                // "No Domain" with id -1 is always appended here, but like every domain it only
                // becomes a category if GetUsersForDomain returns at least one user for it.
                domains.Add(new SqlDomain() { id = -1, Name = "No Domain" });
                foreach (SqlDomain d in domains)
                {
                    List<User> users = ad.GetUsersForDomain(d.id);
                    if (users != null && users.Count > 0)
                    {
                        AddUserDomainCategory(survey, users, d, reportStyle,ad);
                    }
                }
            }
            else
            {
                List<LocalAccount> LocalAccounts = ad.GetLocalAccounts();
                List<User> users = new List<User>();
                // Local accounts flagged Disabled are skipped. Each remaining one becomes a User
                // whose UserName is ComputerName/Name, so the same account name on two computers
                // gives two rows.
                foreach (LocalAccount la in LocalAccounts)
                {
                    if (la.Disabled)
                        continue;
                    User u = new User()
                    {
                        Id = la.Id,
                        DisplayName = la.FullName,
                        MemberOf = la.Groups,
                        UserName = la.ComputerName + "/" + la.Name,
                        LastLogin = la.LastLogon.ToString()
                    };
                    // LastLogin ends up in the report style's date format plus the time suffix.
                    u.LastLogin = la.LastLogon.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    users.Add(u);
                }
                // All local accounts go into one "No Domain" category, which is added even when no
                // account remains.
                AddUserDomainCategory(survey, users, new SqlDomain() { id = -1, Name = "No Domain" }, reportStyle,ad);
            }

            // Mandatory flags are set after all categories exist, so every topic built above is
            // covered.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        private static void AddUserDomainCategory(NetworkAssessment.Survey.Model.Survey survey, List<User> users, SqlDomain domain, IReportStyle reportStyle, AssessmentData ad)
        {
            Category domainCategory = new Category()
            {
                Name = domain.Name,
                Id = "USER_ACCESS_" + domain.name,
                Enabled = true
            };
            Topic overviewTopic = new Topic()
            {
                Id = "USER_ACCESS_TABLE_" + domain.name,
                Name = "User Access Review",
                Style = SurveyHelper.TopicStyle.Table,
                Instructions = "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorised.",
                InstructionsLocalized = InformInternationalization.NationalizationString(category, "S2", "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorised.")
            };
            overviewTopic.Table = new InformTable();
            overviewTopic.Table.Columns = new List<InformTableColumn>();
            // Six columns in a fixed order, and each row below adds six cells in the same order.
            // The first four are read-only with User Name as the key, and the last two are
            // multiple choice for the reviewer. Localization keys S16 and S17 are shared by the
            // authorised column's choices and the privileged cell.
            overviewTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "User Name", IsKey = true, HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "User Name") });
            overviewTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Display Name", HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Display Name") });
            overviewTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Privileged (Administrator) Account", HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Privileged (Administrator) Account") });
            overviewTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Last Login", HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Last Login") });
            overviewTopic.Table.Columns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Account Type",
                Choices = new List<string> { "Current User", "Current Third Party", "Former User", "Former Third Party", "Service Account", "System Account" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S9", "S10", "S11", "S12", "S13", "S14" }, new List<string> { "Current User", "Current Third Party", "Former User", "Former Third Party", "Service Account", "System Account" }),
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "Account Type")
            });
            overviewTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Is this Account Authorised?", Choices = new List<string> { "Yes", "No" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S16", "S17" }, new List<string> { "Yes", "No" }), HeaderLocalized = InformInternationalization.NationalizationString(category, "S15", "Is this Account Authorised?") });
            overviewTopic.Table.Rows = new List<InformTableRow>();
            // Maps each domain id to the account names of its privileged members. It is read once
            // per category and used as a fallback check for every user.
            Dictionary<int, List<String>> domainPrivilegedMembersSamDict = ad.GetDomainIdsAndPrivilegedMembersSamDict();

            foreach (User u in users)
            {
                // Users whose Enabled value prints as "disabled" are skipped, while a null Enabled
                // keeps the user in the table.
                if (u.Enabled != null && u.Enabled.ToString() == "disabled")
                    continue;
                InformTableRow row = new InformTableRow();
                row.Cells.Add(new InformTableCell() { Value = u.UserName });
                row.Cells.Add(new InformTableCell() { Value = u.DisplayName });
                bool isPrivileged = false;
                // An exception from IsUserPrivilegedAccount leaves isPrivileged false, so the
                // lookup below still runs.
                try
                {
                    isPrivileged = SurveyHelper.IsUserPrivilegedAccount(u);
                }
                catch (Exception ex)
                { }
                if (isPrivileged == false)
                {
                    try
                    {
                        // As a fallback, a user with DomainId 3 and UserName "admin1" is
                        // privileged when the list for domain 3 contains "admin1". List.Contains
                        // compares strings exactly, so "Admin1" would not match. A missing domain
                        // id or an exception leaves the value false.
                        if (domainPrivilegedMembersSamDict.ContainsKey(u.DomainId))
                        {
                            if (domainPrivilegedMembersSamDict[u.DomainId].Contains(u.UserName))
                            {
                                isPrivileged = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    { }
                }


                row.Cells.Add(new InformTableCell() { Value = isPrivileged ? "Yes" : "No", ValueLocalized = isPrivileged ? InformInternationalization.NationalizationString(category, "S16", "Yes") : InformInternationalization.NationalizationString(category, "S17", "No") });
                string lastLoginString = string.Empty;
                try
                {
                    // Dates before the year 2000, such as DateTime.MinValue, show "<never>", and
                    // an exception leaves the cell empty.
                    DateTime lastLogin = u.GetBestLastLogin();
                    if (lastLogin.Year >= 2000)
                    {
                        lastLoginString = lastLogin.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    }
                    else
                    {
                        lastLoginString = "<never>";
                    }
                }
                catch (Exception ex)
                {
                }

                row.Cells.Add(new InformTableCell() { Value = lastLoginString });
                // Account Type and authorisation answers start empty for the reviewer.
                row.Cells.Add(new InformTableCell() { Value = "" });
                row.Cells.Add(new InformTableCell() { Value = "" });
                overviewTopic.Table.Rows.Add(row);
            }

            domainCategory.Topics.Add(overviewTopic);
            survey.Categories.Add(domainCategory);
        }

        private static void AddNotSpecifiedCategory(NetworkAssessment.Survey.Model.Survey survey)
        {
            // Builds a "Not Specified" category holding one yes/no topic whose answer is preset to
            // "No".
            Category NotSpecifiedCategory = new Category()
            {
                Name = "Not Specified",
                Id = "not_specified",
                Enabled = true,
                InstructionsLocalized = InformInternationalization.NationalizationString(category, "S18", "Not Specified")
            };
            Topic specificationTopic = SurveyHelper.AddYesNoTopic(NotSpecifiedCategory, "Topic Specification", "GDPR_CHILD_SPECIFIED", "Has your organisation specified what topics this worksheet has?", new List<string>());
            specificationTopic.Response = "No";
            // Labels are set by position: index 0 gets the Yes text and index 1 the No text, so
            // they match only while AddYesNoTopic creates the choices in Yes, No order.
            specificationTopic.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            specificationTopic.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            survey.Categories.Add(NotSpecifiedCategory);
        }
    }
}
