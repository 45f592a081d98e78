/*
 * Builds the user access review survey from assessment data and optional Azure AD data. The public
 * Generate overloads supply a default report style and, when asked, infer Active Directory mode
 * from whether any domains exist. The full overload then marks Azure admins and picks users either
 * per domain or from local computer accounts. It merges each set with the Azure users through
 * MergeUsersWithAzureUsers. Every accepted user set becomes one category holding a read-only
 * discovered-users table and an empty, growable additional-users table. Topics are made mandatory
 * and numbered only after all categories are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using System.Resources;
using System.Reflection;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using MindFusion.Diagramming.Export.Visio;
using Independentsoft.Office.Word;
using NetworkAssessment.Survey.Util;
using System.Web.Script;
using System.Web.Script.Serialization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment;
using System.Drawing.Imaging;
using NetworkAssessment.style;
using MindFusion.Charting;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;

namespace NetworkAssessment.Survey.Builders.CM2
{
    public class UserAccessReviewWorksheetBuilder
    {

        /// <summary>
        /// Cell positions within a row of the discovered-users table. They follow the order of
        /// GetUserDomainTableColumns and of the cells appended in GetUserDomainTopic, so any column
        /// change must move all three together.
        /// </summary>
        public const int UARAU_USER_NAME_INDEX = 0;
        public const int UARAU_DISPLAY_NAME_INDEX = 1;
        public const int UARAU_PRIVILEGED_ADMINISTRATOR_ACCOUNT_INDEX = 2;
        public const int UARAU_LAST_LOGIN_INDEX = 3;
        public const int UARAU_ACCOUNT_TYPE_INDEX = 4;
        public const int UARAU_IS_THIS_ACCOUNT_AUTHORIZED_INDEX = 5;
        public const int UAR_SOURCE_INDEX = 6;

        public const string NO_DOMAIN_STRING = "No Domain";
        /// <summary>
        /// The two Source markers differ only in letter case. Users given the synced value by
        /// MergeUsersWithAzureUsers do not pass the exact, case-sensitive comparison against the
        /// Azure AD value in GetUserDomainTopic.
        /// </summary>
        public const string AZURE_AD_SOURCE = "Azure AD";
        public const string AZURE_AD_SYNCED_SOURCE = "Azure Ad";
        public const string USER_ACCESS_REVIEW_NAME = "User Access Review";
        public const string ADDITIONAL_USERS_NAME = "Additional Users";

        /// <summary>
        /// Section key passed to every localization lookup in this class. AddUserDomainCategory
        /// declares a local of the same name that hides it inside that method.
        /// </summary>
        private const string category = "NIST User Access Review Worksheet";
        /// <summary>
        /// Returns null when no assessment data is given. Otherwise the data is treated as Active
        /// Directory when it has at least one domain, so data with zero domains falls back to local
        /// accounts.
        /// </summary>
        public static Survey.Model.Survey Generate(AssessmentData ad, CloudData azureAdData)
        {

            IReportStyle reportStyle = new DefaultIndependentSoftStyle();
            reportStyle.DateFormat = "dd-MMM-yyyy";
            
            if (ad == null)
            {
                return null;
            }

            // automatically determine if AD or not
            bool isActiveDirectory = (ad.GetDomains().Count > 0);
            return Generate(ad, isActiveDirectory, azureAdData, reportStyle);

        }

        public static Survey.Model.Survey Generate(AssessmentData ad, bool isActiveDirectory, CloudData azureAdData, bool skipLocalAccounts = false)
        {
            IReportStyle reportStyle = new DefaultIndependentSoftStyle();
            reportStyle.DateFormat = "dd-MMM-yyyy";

            
            return Generate(ad, isActiveDirectory, azureAdData, reportStyle, skipLocalAccounts);
        }

        /// <summary>
        /// Azure users are loaded once. In Active Directory mode the same list object is handed to
        /// the merge for every domain, so the DomainId rewrites and removals done by one merge are
        /// what the next domain sees. Unlike the first overload, a null ad is replaced by an empty
        /// AssessmentData rather than returned as null. skipLocalAccounts only matters outside
        /// Active Directory mode.
        /// </summary>
        public static Survey.Model.Survey Generate(AssessmentData ad, bool isActiveDirectory, CloudData azureAdData, IReportStyle reportStyle, bool skipLocalAccounts = false)
        {

            Survey.Model.Survey survey = new Survey.Model.Survey();
            survey.Name = "User Access Review Worksheet";
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "User Access Review Worksheet");
            survey.Instructions = "";
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Survey.Model.Survey.InFormModule.General;
            List<User> users = null;
            var usersIdIsAdmin = new HashSet<string>();
            var usersIdIsGlobalAdmin = new HashSet<string>();

            if (azureAdData != null)
            {
                users = azureAdData.GetUsers();
                // A user whose id is in either the admin set or the global-admin set ends with
                // IsAdmin true, and neither pass ever clears the flag. The flag is read later only
                // for users whose Source is the Azure AD marker.
                var wasProcessed = MicrosoftCloudReportHelperNA.GetAdminUserIds(azureAdData, ref usersIdIsAdmin, ref usersIdIsGlobalAdmin);
                users.ForEach(u => {
                    if (usersIdIsAdmin.Contains(u.AzureId)) 
                    {
                        u.IsAdmin = true;
                    }
                });
                users.ForEach(u => {
                    if (usersIdIsGlobalAdmin.Contains(u.AzureId)) 
                    {
                        u.IsAdmin = true;
                    }
                });
            }
            
            if (ad == null)
            {
                ad = new AssessmentData();
            }
            if (isActiveDirectory)
            {
                // Only domains with a name or short name are listed. The appended entry with id -1
                // also gets its users queried, and it lets AddUserDomainCategoryCheck detect that
                // no real domain exists, because the list then has exactly one entry.
                List<SqlDomain> domains = ad.GetDomainsWithNameOrShortNameFilled();

                // add 'no domain' item
                domains.Add(new SqlDomain() { id = -1, Name = NO_DOMAIN_STRING });

                foreach (SqlDomain domain in domains)
                {
                    List<User> onPremUsers = ad.GetUsersForDomain(domain.id);
                    // Source is set before merging, so users not matched to an Azure account keep
                    // the On-Prem marker while matched ones get the synced marker.
                    onPremUsers.ForEach(u => u.Source = "On-Prem");
                    List<User> mergedUsers = MergeUsersWithAzureUsers(onPremUsers, users, domain.id);
                    // domains that are empty will generate an empty table that fails with excel add-in - only add cases where its needed
                    AddUserDomainCategoryCheck(survey, onPremUsers, mergedUsers, domains, domain, reportStyle, ad);                    
                }
            }
            else
            {
                if (!skipLocalAccounts)
                {
                    // Disabled local accounts are skipped. Each kept account becomes a User named
                    // computer/account, and its last logon is formatted with the style's date
                    // pattern plus a 12-hour time. This overwrites the unformatted LastLogin set
                    // in the initializer.
                    List<LocalAccount> localAccounts = ad.GetLocalAccounts();
                    localAccounts.ForEach(u => u.Source = "Local Computer");
                    List<User> usersFromLocalAccounts = new List<User>();
                    foreach (LocalAccount localAccount in localAccounts) {
                        if (localAccount.Disabled)
                        {
                            continue;
                        }
                        User user = new User()
                        {
                            Id = localAccount.Id,
                            DisplayName = localAccount.FullName,
                            MemberOf = localAccount.Groups,
                            UserName = localAccount.ComputerName + "/" + localAccount.Name,
                            LastLogin = localAccount.LastLogon.ToString(),
                        };
                        user.LastLogin = localAccount.LastLogon.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                        usersFromLocalAccounts.Add(user);
                    }
                    
                    // Local users are merged under domain id -1. Without Azure data the local list
                    // is used as is.
                    users = MergeUsersWithAzureUsers(usersFromLocalAccounts, users, -1);
                }
                else if (users == null) 
                {
                    users = new List<User>();
                }
                AddUserDomainCategory(survey, users, new SqlDomain() { id = -1, Name = NO_DOMAIN_STRING }, reportStyle, ad);
            }

            // These passes run after every category is added, so all topics, including each
            // additional-users table, are marked mandatory and numbered.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;

        }


        /// <summary>
        /// A domain gets a category when it has on-prem users. For Azure-only data it also gets one
        /// when it is the id -1 entry, has no on-prem users, has merged users, and is the only
        /// domain in the list. Example: domains [No Domain] with 0 on-prem users and 3 Azure users
        /// gives a category. With two named domains plus No Domain, a domain with 0 on-prem users
        /// is skipped even if Azure users exist, which avoids empty tables.
        /// </summary>
        public static void AddUserDomainCategoryCheck(Survey.Model.Survey survey, List<User> users, List<User> mergedUsers, List<SqlDomain> domains, SqlDomain domain, IReportStyle reportStyle, AssessmentData ad)
        {
            if (users.Count > 0 || (mergedUsers.Count > 0 && (domain.id == -1 && users.Count == 0 && domains.Count == 1)))
            {
                AddUserDomainCategory(survey, mergedUsers, domain, reportStyle, ad);
            }
        }

        /// <summary>
        /// Returns an empty list for null on-prem users, and the on-prem list itself, not a copy,
        /// for null Azure users. Otherwise it mutates the Azure list: every Azure user takes the
        /// given DomainId. Each on-prem user that List.Contains finds there, by User's equality, is
        /// marked as synced and removed from the Azure list, so a matched account appears once, as
        /// its on-prem row. The result lists the remaining Azure users first, then all on-prem
        /// users.
        /// </summary>
        private static List<User> MergeUsersWithAzureUsers(List<User> onPremUsers, List<User> adUsers, int domainId)
        {
            List<User> merged = new List<User>();

            if (onPremUsers == null) {
                return merged;
            }

            if (adUsers == null) {
                return onPremUsers;
            }

            // azure users come in as if in domain '-1'. Change that to the actual domain found in on prem AD
            // This is the case of AD synced from Azure so the domain is the onPrem domain
            adUsers?.ForEach(u => u.DomainId = domainId);           
            
            // azure users that match an on-premAD user get deleted
            foreach (var userOnPrem in onPremUsers)
            {
                if ((adUsers != null) && (adUsers.Contains(userOnPrem)))
                {
                    userOnPrem.Source = AZURE_AD_SYNCED_SOURCE;
                    // Remove drops only the first Azure entry equal to the on-prem user, so a
                    // duplicated Azure entry leaves one copy in the result.
                    adUsers.Remove(userOnPrem);
                }
            }
            
            // display Azure users first
            merged.AddRange(adUsers);
          
            // display on-prem users next
            merged.AddRange(onPremUsers);                 

            return merged;
        }


        #region Survey Model, Categories, Topics

        /// <summary>
        /// Columns for the manually filled table. All are editable text or choice columns and none
        /// is a key. There is no Source column, so this table has six columns against seven in the
        /// discovered table.
        /// </summary>
        public static List<InformTableColumn> GetAdditionalUsersTableColumns()
        {
            List<InformTableColumn> tableColumns = new List<InformTableColumn>();
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Header = "User Name",
                IsKey = false,
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "User Name")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Header = "Display Name",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Display Name")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Privileged (Administrator) Account",
                Choices = new List<string>() { "Yes", "No" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S16", "S17" }, new List<string> { "Yes", "No" }),
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Privileged (Administrator) Account")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.Text,
                Header = "Last Login",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Last Login")
            });
            // The localization ids pair with the choice texts by position, for example S32 with
            // Confirmed - Approved and S14 with System Account. Reordering one list without the
            // other mismatches translations.
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Account Type",
                Choices = new List<string>() { "Confirmed - Approved", "Current User", "Current Third Party", "Email Account", "Former User", "Former Third Party", "Service Account", "Shared Resource Account", "System Account" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S32", "S9", "S10", "S33", "S11", "S12", "S13", "S34", "S14" }, new List<string> { "Confirmed - Approved", "Current User", "Current Third Party", "Email Account", "Former User", "Former Third Party", "Service Account", "Shared Resource Account", "System Account" }),
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "Account Type")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Is this Account Authorized?",
                Choices = new List<string>() { "Yes", "No" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S16", "S17" }, new List<string> { "Yes", "No" }),
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S15", "Is this Account Authorized?")
            });            
            return tableColumns;
        }

        /// <summary>
        /// User Name and Source are both marked as key columns. The four discovered values and
        /// Source are read-only; only Account Type and authorization are choices the assessor sets.
        /// </summary>
        public static List<InformTableColumn> GetUserDomainTableColumns()
        {
            List<InformTableColumn> tableColumns = new List<InformTableColumn>();
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "User Name",
                IsKey = true,
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "User Name")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "Display Name",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Display Name")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "Privileged (Administrator) Account",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Privileged (Administrator) Account")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "Last Login",
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Last Login")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Account Type",
                Choices = new List<string>() { "Confirmed - Approved", "Current User", "Current Third Party", "Email Account", "Former User", "Former Third Party", "Service Account", "Shared Resource Account", "System Account" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S32", "S9", "S10", "S33", "S11", "S12", "S13", "S34", "S14" }, new List<string> { "Confirmed - Approved", "Current User", "Current Third Party", "Email Account", "Former User", "Former Third Party", "Service Account", "Shared Resource Account", "System Account" }),
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "Account Type")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
                Header = "Is this Account Authorized?",
                Choices = new List<string>() { "Yes", "No" },
                ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S16", "S17" }, new List<string> { "Yes", "No" }),
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S15", "Is this Account Authorized?")
            });
            tableColumns.Add(new InformTableColumn()
            {
                ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
                Header = "Source",
                IsKey = true,
                HeaderLocalized = InformInternationalization.NationalizationString(category, "S26", "Source")
            });
            return tableColumns;
        }

        /// <summary>
        /// Builds one row per user that is not disabled, in the given order, with cells matching
        /// the UARAU index constants. The table permits no added rows, and the topic id is suffixed
        /// with the domain's name field. The privileged-members lookup is loaded once per call from
        /// the assessment data.
        /// </summary>
        public static Model.Topic GetUserDomainTopic(List<User> users, SqlDomain domain, IReportStyle reportStyle, AssessmentData ad)
        {

            Model.Topic t = new Model.Topic()
            {
                Id = "USER_ACCESS_TABLE_" + domain.name,
                Name = USER_ACCESS_REVIEW_NAME,
                Style = SurveyHelper.TopicStyle.Table,
                Instructions = "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorized.",
                InstructionsLocalized = InformInternationalization.NationalizationString(category, "S2", "The table below lists the users discovered on the network. For each user, specify the account type. Then indicate whether the account is authorized.")
            };

            t.Table = new InformTable();
            t.Table.Permissions = SurveyHelper.TablePermissions.None;
            List<Model.InformTableColumn> columns = GetUserDomainTableColumns();
            t.Table.Columns = columns;
            t.Table.Rows = new List<Model.InformTableRow>();
            
            Dictionary<int, List<string>> membersDict = ad.GetDomainIdsAndPrivilegedMembersSamDict();  
            Dictionary<string, string> choiceYESLocalized = InformInternationalization.NationalizationString(category, "S16", "Yes");
            Dictionary<string, string> choiceNOLocalized = InformInternationalization.NationalizationString(category, "S17", "No");            
            foreach (User u in users)
            {
                // Only an Enabled value whose text is exactly disabled is skipped; a null Enabled
                // keeps the user.
                if ((u.Enabled != null) && (u.Enabled.ToString() == "disabled"))
                {                    
                    continue;
                }

                Model.InformTableRow row = new Model.InformTableRow();
                Model.InformTableCell cell;
                cell = new Model.InformTableCell();
                cell.Value = u.UserName;
                row.Cells.Add(cell);

                cell = new InformTableCell();
                cell.Value = u.DisplayName;
                row.Cells.Add(cell);

                // Privilege is decided in three steps. First the helper check runs, with any
                // exception treated as not privileged. If that gives false, the user name is
                // looked up in the privileged list for the user's DomainId, but only when that
                // domain has an entry. Finally, for users with the Azure AD source, the IsAdmin
                // flag replaces the result, even turning a true into No.
                bool isPrivileged = false;
                try
                {
                    isPrivileged = SurveyHelper.IsUserPrivilegedAccount(u);
                }
                catch (Exception)
                {
                }
                
                // double check if users is admin by checking members dictionary if given
	            if (!isPrivileged)
	            {
	                try
	                {
					// at this point membersDict may contain the "default returned" privileged members. 
					// In case the entry was not found that means that the DC was not reached so just ignore this approach and keep on the Isadmin from previous calculation
	                    if (membersDict.ContainsKey(u.DomainId))
	                    {
	                        if (membersDict[u.DomainId].Contains(u.UserName))
	                        {
	                            isPrivileged = true;
	                        }
	                    }
	                }
	                catch (Exception)
	                {
	                }
	            }
                
                if(u.Source == AZURE_AD_SOURCE)
                {
                    isPrivileged = u.IsAdmin; // use IsAdmin field instead 
                }

                cell = new Model.InformTableCell();
                cell.Value = isPrivileged ? "Yes" : "No";
                cell.ValueLocalized = isPrivileged ? choiceYESLocalized : choiceNOLocalized;

                row.Cells.Add(cell);



                // Stays empty if GetBestLastLogin throws. Dates before year 2000 count as no
                // login, so a default DateTime, whose year is 1, prints <never>. Later dates use
                // the style pattern plus a 12-hour time.
                string strLastLogin = string.Empty;
                try
                {
                    DateTime lastLogin = u.GetBestLastLogin();
                    if (lastLogin.Year >= 2000)
                    {
                        strLastLogin = lastLogin.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    }
                    else {
                        strLastLogin = "<never>";
                    }
                }
                catch (Exception)
                {
                }
                
                cell = new Model.InformTableCell();
                cell.Value = strLastLogin;
                row.Cells.Add(cell);


                // Account Type and authorization start blank for the assessor to pick from the
                // column choices.
                cell = new Model.InformTableCell();
                cell.Value = "";
                row.Cells.Add(cell);



                cell = new Model.InformTableCell();
                cell.Value = "";

                row.Cells.Add(cell);

                // Source is the last cell and one of the two key columns.
                cell = new Model.InformTableCell();
                cell.Value = u.Source;
                row.Cells.Add(cell);

                t.Table.Rows.Add(row);
            }
            return t;
        }

        /// <summary>
        /// Returns a table with no rows whose permission allows adding rows. Every category gets
        /// its own copy with the same fixed topic id.
        /// </summary>
        public static Model.Topic GetAdditionalUsersTopic()
        {
            Model.Topic t = new Model.Topic()
            {
                Id = "USER_ACCESS_TABLE_ADDITIONAL_USERS",
                Name = ADDITIONAL_USERS_NAME,
                Style = SurveyHelper.TopicStyle.Table,
                Instructions = "Document additional information system users that could not be discovered during the scanning process and were added manually during the assessment process. For each user, specify the account type. Then indicate whether the account is authorized to access organization information systems.",
                InstructionsLocalized = InformInternationalization.NationalizationString(category, "S27", "Document additional information system users that could not be discovered during the scanning process and were added manually during the assessment process. For each user, specify the account type. Then indicate whether the account is authorized to access organization information systems.")
            };

            t.Table = new InformTable();
            t.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
            List<Model.InformTableColumn> columns = GetAdditionalUsersTableColumns();
            t.Table.Columns = columns;
            t.Table.Rows = new List<Model.InformTableRow>();

            return t;
        }

        /// <summary>
        /// The discovered table is added before the additional-users table, so it is listed first
        /// in each category.
        /// </summary>
        private static void AddUserDomainCategory(Survey.Model.Survey survey, List<User> users, SqlDomain domain, IReportStyle reportStyle, AssessmentData ad)
        {
            Model.Category category = new Category();
            category.Name = domain.Name;
            // The id uses the name field while the displayed category name uses Name, so two
            // domains with the same name field would share an id.
            category.Id = "USER_ACCESS_" + domain.name;
            category.Enabled = true;
            Model.Topic tableTopic = GetUserDomainTopic(users, domain, reportStyle, ad);
            Model.Topic additionalUsersTopic = GetAdditionalUsersTopic();
            category.Topics.Add(tableTopic);
            category.Topics.Add(additionalUsersTopic);
            survey.Categories.Add(category);
        }
        
        #endregion
    }
}
