/*
 * Builds the NIST user access review worksheet: one category per domain, each holding a table with
 * a row for every user not marked disabled. The outer Generate overloads fix a date style and
 * decide whether domains exist. The core overload then either reads users per domain from the
 * assessment data or, with no domains, converts enabled local computer accounts into users.
 * MergeUsersWithAzureUsers combines each list with a cloud user list, and AddUserDomainCategory
 * turns it into table rows, deciding the privileged flag and last-login text per user.
 * SurveyHelper.SetAllTopicsMandatory and section numbering are applied only after all categories
 * exist.
 */
using NetworkAssessment.Reports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.NIST
{
    public class UserAccessReviewWorksheetBuilder
    {
        private const string category = "NIST User Access Review Worksheet";
        /// <summary>
        /// Returns null when no assessment data is given; the style is created before that check.
        /// Otherwise the domain path is chosen when at least one domain is recorded.
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad, CloudData azureAdData)
        {

            IReportStyle reportStyle = new DefaultIndependentSoftStyle();
            reportStyle.DateFormat = "dd-MMM-yyyy";
            
            if (ad == null)
                return null;
            
            bool isActiveDirectory = ad.GetDomains().Count > 0;
            return Generate(ad, isActiveDirectory, reportStyle);
        }

        /// <summary>
        /// Works like the overload above, but the caller picks the domain or local-account path,
        /// and no null check is made on ad.
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad, bool isActiveDirectory, CloudData azureAdData)
        {
            IReportStyle reportStyle = new DefaultIndependentSoftStyle();
            reportStyle.DateFormat = "dd-MMM-yyyy";
            return Generate(ad, isActiveDirectory, reportStyle);
            
        }
        /// <summary>
        /// Every last-login value is formatted as reportStyle.DateFormat followed by " h:mm:ss tt",
        /// so the callers' date format also decides the row text.
        /// </summary>
        public static Model.Survey Generate(AssessmentData ad, bool isActiveDirectory, IReportStyle reportStyle)
        {
            var survey = new Model.Survey            
            {
                Name = category,
                NameLocalized = InformInternationalization.NationalizationString(category, "S1", "User Access Review Worksheet"),
                Instructions = "",
                FormType = Model.Survey.InFormType.Mixed,
                Module = Model.Survey.InFormModule.NIST
            };

            // This stays null here, so each MergeUsersWithAzureUsers call below takes its null
            // branch and returns the user list it was given unchanged.
            List<User> onlineUsers = null;                   

            if (isActiveDirectory)
            {
                var domains = ad.GetDomains();
                // Appends a pseudo-domain with id -1 so that users stored under -1 are also
                // queried. If any are found, they get a "No Domain" category.
                domains.Add(new SqlDomain {id=-1, Name="No Domain"});

                foreach (var domain in domains)
                {
                    var users = ad.GetUsersForDomain(domain.id);
                    // Users are tagged before merging so that a user matched to a cloud entry can
                    // be retagged by the merge.
                    users.ForEach(u => u.Source = "On-Prem AD");
                    
                    var filteredUsers = MergeUsersWithAzureUsers(users, onlineUsers, domain.id);
                    // Only domains with at least one user get a category. The count comes from the
                    // users read for the domain, not from the merged list.
                    if (users != null && users.Count > 0)
                    {
                        AddUserDomainCategory(survey, filteredUsers, domain, reportStyle, ad);
                    }
                }
            }
            else
            {
                List<LocalAccount> localAccounts = ad.GetLocalAccounts();
                localAccounts.ForEach(u => u.Source = "Local Computer");
                List<User> localUsers = new List<User>();
                foreach(var local in localAccounts)
                {
                    // Disabled local accounts are skipped here and never reach the table.
                    if (local.Disabled)
                    {
                        continue;
                    }
                    // UserName joins computer and account name with a slash. Accounts with the
                    // same name on two computers therefore give different strings.
                    User user = new User
                    {
                        Id = local.Id,
                        DisplayName = local.FullName,
                        MemberOf = local.Groups,
                        UserName = local.ComputerName + "/" + local.Name,
                        LastLogin = local.LastLogon.ToString()
                    };
                    // Overwrites the unformatted LastLogin from the initializer with the report
                    // date format plus time.
                    user.LastLogin = local.LastLogon.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    localUsers.Add(user);
                }
                var filteredUsers = MergeUsersWithAzureUsers(localUsers, onlineUsers, -1);

                // All local accounts go into a single "No Domain" category with id -1. Unlike the
                // domain path, this category is added even when no account survives the filter.
                AddUserDomainCategory(survey, filteredUsers, new SqlDomain { id = -1, Name = "No Domain" }, reportStyle, ad);
            }
            // Runs after every category is built, so the mandatory setting and the section numbers
            // cover all user tables.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }

        /// <summary>
        /// Returns an empty new list if onPremUsers is null, and returns onPremUsers itself if
        /// adUsers is null. Otherwise it stamps domainId on every cloud user, so cloud users carry
        /// the id of the domain being processed.
        /// </summary>
        static List<User> MergeUsersWithAzureUsers(List<User> onPremUsers, List<User> adUsers, int domainId)
        {
            var users = new List<User>();

            if (onPremUsers == null)
                return users;

            if (adUsers == null)
                return onPremUsers;

            // A DomainID of -1 is passed when there is no domain so that Azure entries do not match.

            adUsers.ForEach(u => u.DomainId = domainId);
            // Matches use List.Contains, so User's Equals decides them. Each match is marked
            // "Azure Ad" on the on-prem object and removed from the cloud list, which is the
            // caller's list and is changed in place. For example, on-prem [a, b] and cloud [b, c]
            // with b matching leave the cloud list as [c].
            foreach (var adUser in onPremUsers)
            {
                var foundUser = adUsers.Contains(adUser);
                if (foundUser)
                {
                    adUser.Source = "Azure Ad";
                    adUsers.Remove(adUser);
                }
            }
                       
            // Unmatched cloud users come first, then every on-prem user, matched ones included;
            // the example above gives [c, a, b].
            users.AddRange(adUsers);
            users.AddRange(onPremUsers);

            return users;
        }

        /// <summary>
        /// Builds one category holding a single table topic. The seven columns defined here must
        /// stay in the same order as the seven cells added for each row in the loop below.
        /// </summary>
        static void AddUserDomainCategory(Model.Survey survey, List<User> users, SqlDomain domain, IReportStyle reportStyle, AssessmentData ad)
        {
            Category userDomainCategory = new Category
            {
                Name = domain.Name,
                Id = $"USER_ACCESS_{domain.name}",
                Enabled = true
            };

            Topic userAccessTopic = new Topic
            {
                Id = $"USER_ACCESS_TABLE_{domain.name}",
                Name = "User Access Review",
                Style = SurveyHelper.TopicStyle.Table,
                Instructions = "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorized and component criticality classification.",
                InstructionsLocalized = InformInternationalization.NationalizationString(category, "S29", "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorized and component criticality classification.")

            };
            userAccessTopic.Table = new InformTable();
            userAccessTopic.Table.Permissions = SurveyHelper.TablePermissions.None;
            userAccessTopic.Table.Columns = new List<InformTableColumn>();
            // User Name is the key column. It and the next three columns are read-only and filled
            // from discovered data.
            userAccessTopic.Table.Columns.Add(new InformTableColumn
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "User Name",
                IsKey = true,
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "User Name")

            });
            userAccessTopic.Table.Columns.Add(new InformTableColumn
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "Display Name",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Display Name")
            });
            userAccessTopic.Table.Columns.Add(new InformTableColumn
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "Privileged (Administrator) Account",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Privileged (Administrator) Account")
            });
            userAccessTopic.Table.Columns.Add(new InformTableColumn
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "Last Login",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Last Login")
            });
            // The last three columns are answered by the reviewer. Each row starts with empty
            // Account Type and Authorized cells and a Criticality of Medium, matching the column
            // default.
            userAccessTopic.Table.Columns.Add(new InformTableColumn
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Account Type",
                Choices = new List<string> { "Current User", "Current Third Party", "Former User", "Former Third Party", "Service Account", "System Account"},
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S9", "S10", "S11", "S12", "S13", "S14" }, new List<string> { "Current User", "Current Third Party", "Former User", "Former Third Party", "Service Account", "System Account" }),
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "Account Type")
                
            });
            userAccessTopic.Table.Columns.Add(new InformTableColumn
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Is this Account Authorized?",
                Choices = new List<string> { "Yes", "No"},
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S16", "S17" }, new List<string> { "Yes", "No" }),
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S15", "Is this Account Authorized?")
            });
            userAccessTopic.Table.Columns.Add(new InformTableColumn
            {
                Header = "Criticality",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S21", "Criticality"),
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Choices = new List<string> { "Critical", "High", "Medium", "Low" },
                Defaultvalue = "Medium",
                ChoicesLocalized= InformInternationalization.NationalizationList(category, new List<string> { "S22", "S23", "S24", "S25" }, new List<string> { "Critical", "High", "Medium", "Low" })

            });

            userAccessTopic.Table.Rows = new List<InformTableRow>();

            // Read once per category. It maps a domain id to privileged member names and is
            // consulted only for users the first privilege test does not flag.
            var domainMembers = ad.GetDomainIdsAndPrivilegedMembersSamDict();

            foreach (var user in users)
            {
                // A row is skipped only when Enabled prints exactly as "disabled". A null Enabled
                // keeps the row.
                if ((user.Enabled != null) && (user.Enabled.ToString() == "disabled"))
                    continue;

                InformTableRow userAccessRow = new InformTableRow();
                userAccessRow.Cells.Add(new InformTableCell { Value = user.UserName });
                userAccessRow.Cells.Add(new InformTableCell { Value = user.DisplayName });

                bool isPrivileged = false;
                // A failure in this privilege check is swallowed and leaves the user
                // non-privileged.
                try
                {
                    isPrivileged = SurveyHelper.IsUserPrivilegedAccount(user);
                }
                catch (Exception)
                {

                }

                if (!isPrivileged) // If domain controllers spreadsheet says this guy is a privileged access member.
                    try
                    {
                        // Looks up by the user's DomainId, which for cloud users is the id stamped
                        // during the merge. Any exception is ignored and the flag stays false.
                        if (domainMembers.ContainsKey(user.DomainId))
                        {
                            if (domainMembers[user.DomainId].Contains(user.UserName))
                            {
                                isPrivileged = true;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }

                // When Source is exactly "Azure AD", IsAdmin replaces both earlier results and can
                // turn a true back into false.
                if (user.Source == "Azure AD")
                {
                    // For Azure AD users use their built in admin member property
                    isPrivileged = user.IsAdmin;
                }
                // Yes and No reuse keys S16 and S17, the same keys as the Authorized column's
                // choices.
                userAccessRow.Cells.Add(new InformTableCell { Value = isPrivileged ? "Yes" : "No", ValueLocalized = isPrivileged ? InformInternationalization.NationalizationString(category, "S16", "Yes") : InformInternationalization.NationalizationString(category, "S17", "No") });


                string lastLogonOrLogin = string.Empty;
                try
                {
                    var lastDate = user.GetBestLastLogin();
                    // Dates before the year 2000, such as a default DateTime in year 1, show as
                    // <never>. If GetBestLastLogin throws, the cell stays empty.
                    if (lastDate.Year >= 2000)
                    {
                        lastLogonOrLogin = lastDate.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    }
                    else
                    {
                        lastLogonOrLogin = "<never>";
                    }
                }
                catch (Exception)
                {
                }
                userAccessRow.Cells.Add(new InformTableCell { Value = lastLogonOrLogin });
                userAccessRow.Cells.Add(new InformTableCell { Value = "" });
                userAccessRow.Cells.Add(new InformTableCell { Value = "" });
                userAccessRow.Cells.Add(new InformTableCell { Value = "Medium" });

                userAccessTopic.Table.Rows.Add(userAccessRow);
            }
            userDomainCategory.Topics.Add(userAccessTopic);
            survey.Categories.Add(userDomainCategory);
        }
        
        /// <summary>
        /// Adds a "Not Specified" category with one yes/no topic pre-answered No. It indexes the
        /// topic's choices as 0 for Yes and 1 for No, so it relies on AddYesNoTopic creating at
        /// least two choices in that order.
        /// </summary>
        private static void AddNotSpecifiedCategory(Model.Survey survey)
        {
            Category Category = new Category
            {
                Name = "Not Specified",
                Id = "not_specified",
                Enabled = true,
                InstructionsLocalized = InformInternationalization.NationalizationString(category, "S18", "Not Specified")
            };
            Topic topic = SurveyHelper.AddYesNoTopic(Category, "Topic Specification", "NIST_CHILD_SPECIFIED", "Has your organization specified what topics this worksheet has?", new List<string>());
            topic.Response = "No";
            // These labels use keys S69 and S70, not the S16 and S17 used for Yes and No in the
            // user table.
            topic.Choices[0].LabelLocalized = InformInternationalization.NationalizationString(category, "S69", "Yes");
            topic.Choices[1].LabelLocalized = InformInternationalization.NationalizationString(category, "S70", "No");
            survey.Categories.Add(Category);
        }

    }
    
    
}
