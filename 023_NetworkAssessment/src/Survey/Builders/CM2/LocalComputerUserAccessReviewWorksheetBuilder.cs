/*
 * Builds a survey with one category holding one table topic that lists local computer accounts
 * from the assessment data, so a reviewer can set each account's type and say whether it is
 * authorized. The two-argument Generate reads the local accounts, drops disabled ones and maps the
 * rest to User objects. It then calls AddLocalUsersCategory, which gets the topic and its rows
 * from GetLocalUsersTopic. The one-argument overload only supplies a default style and date
 * format. A user counts as privileged if SurveyHelper's check says so, or else if their user name
 * is in a per-domain list of privileged members; last logins before the year 2000 are shown as
 * "<never>".
 */
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.CM2;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CM2
{
    /// <summary>
    /// The builder for the Local Computer User Access Review Survey.
    /// </summary>
    public class LocalComputerUserAccessReviewWorksheetBuilder
    {
        //table column names
        public const int UARAU_USER_NAME_INDEX = 0;
        /// <summary>
        /// These cell positions follow the column order built by GetLocalUsersColumns and
        /// GetAdditionalUsersTableColumns, so reordering columns there means changing these indexes
        /// too.
        /// </summary>
        public const int UARAU_DISPLAY_NAME_INDEX = 1;
        public const int UARAU_PRIVILEGED_ADMINISTRATOR_ACCOUNT_INDEX = 2;
        public const int UARAU_LAST_LOGIN_INDEX = 3;
        public const int UARAU_ACCOUNT_TYPE_INDEX = 4;
        public const int UARAU_IS_THIS_ACCOUNT_AUTHORIZED_INDEX = 5;

        //Category names
        public const string LOCAL_COMPUTER_USER_ACCESS_REVIEW_NAME = "Local Computer User Access Review";
        public const string ADDITIONAL_USERS_NAME = "Additional Users";

        /// <summary>
        /// Passed as the first argument to every NationalizationString and NationalizationList call
        /// in this class, each time with an S code and an English default text.
        /// </summary>
        private const string category = "NIST User Access Review Worksheet";

        /// <summary>
        /// Generates the Local Computer User Access Review Survey using the default report style.
        /// </summary>
        /// <param name="ad">The assessmentData</param>
        /// <returns></returns>
        public static Survey.Model.Survey Generate(AssessmentData ad)
        {
            var reportStyle = new DefaultIndependentSoftStyle();
            // "dd-MMM-yyyy" gives a two-digit day, an abbreviated month name and a four-digit
            // year; the same format is reused for every last-login cell.
            reportStyle.DateFormat = "dd-MMM-yyyy";
            return Generate(ad, reportStyle);
        }

        /// <summary>
        /// Generates the Local Computer User Access Review Survey using the passed-in report style.
        /// </summary>
        /// <param name="ad">The assessment data</param>
        /// <param name="reportStyle">The supplied report style.</param>
        /// <returns></returns>
        public static Survey.Model.Survey Generate(AssessmentData ad, IReportStyle reportStyle)
        {
            // Initialization boilerplate.
            NetworkAssessment.Survey.Model.Survey localComputerUserAccessReviewSurvey = new NetworkAssessment.Survey.Model.Survey();
            localComputerUserAccessReviewSurvey.Name = "Local Computer User Access Review Worksheet";
            // Name stays in English, and NameLocalized comes from code S30 with the same English
            // text as its default.
            localComputerUserAccessReviewSurvey.NameLocalized = InformInternationalization.NationalizationString(category, "S30", "Local Computer User Access Review Worksheet");
            localComputerUserAccessReviewSurvey.Instructions = "";
            localComputerUserAccessReviewSurvey.FormType = Survey.Model.Survey.InFormType.Mixed;
            localComputerUserAccessReviewSurvey.Module = Survey.Model.Survey.InFormModule.General;

            //gather local user accounts
            if (ad == null) ad = new AssessmentData();

            // By this point a null ad has already been replaced with a new AssessmentData, so this
            // call always has an object to run on. Source is set on every account, including
            // disabled ones that the loop below skips.
            var localAccounts = ad.GetLocalAccounts();
            localAccounts.ForEach(u => u.Source = "Local Computer");

            //convert to list of users
            var userList = new List<User>();
            foreach (var acc in localAccounts)
            {
                // Disabled accounts never become User objects, so they never get a row in the
                // table.
                if (acc.Disabled) continue; //skip disabled accounts

                // UserName joins the computer name and the account name with a slash, so accounts
                // with the same name on different computers give different key values. The
                // LastLogin set here is replaced on the next line.
                User user = new User { Id = acc.Id, DisplayName = acc.FullName, MemberOf = acc.Groups, UserName = acc.ComputerName + "/" + acc.Name, LastLogin = acc.LastLogon.ToString() };

                // The style's date format is followed by a 12-hour time, where "tt" adds the AM or
                // PM marker.
                user.LastLogin = acc.LastLogon.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                userList.Add(user);
            }

            // The category is added before SetAllTopicsMandatory runs, so its topic is marked
            // mandatory; section numbers are filled in last, once all categories exist.
            AddLocalUsersCategory(localComputerUserAccessReviewSurvey, userList, reportStyle, ad);
            SurveyHelper.SetAllTopicsMandatory(localComputerUserAccessReviewSurvey, true);

            localComputerUserAccessReviewSurvey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return localComputerUserAccessReviewSurvey;
        }

        public static List<InformTableColumn> GetAdditionalUsersTableColumns()
        {
            List<InformTableColumn> columns = new List<InformTableColumn>();
            // All cells in this column set are editable, and User Name is not a key here. In the
            // local-users table, by contrast, User Name is the key and Privileged is read-only.
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "User Name", IsKey = false, HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "User Name") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Display Name", HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Display Name") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Privileged (Administrator) Account", Choices = new List<string> { "Yes", "No" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S16", "S17" }, new List<string> { "Yes", "No" }), HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Privileged (Administrator) Account") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Last Login", HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Last Login") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Account Type", Choices = new List<string> { "Current User", "Current Third Party", "Former User", "Former Third Party", "Service Account", "System Account", "Other" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S9", "S10", "S11", "S12", "S13", "S14", "S28" }, new List<string> { "Current User", "Current Third Party", "Former User", "Former Third Party", "Service Account", "System Account", "Other" }), HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "Account Type") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Is this Account Authorized?", Choices = new List<string> { "Yes", "No" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S16", "S17" }, new List<string> { "Yes", "No" }), HeaderLocalized = InformInternationalization.NationalizationString(category, "S15", "Is this Account Authorized?") });

            return columns;
        }

        public static List<InformTableColumn> GetLocalUsersColumns()
        {
            List<InformTableColumn> columns = new List<InformTableColumn>();

            // User Name is the key column. The first four columns are read-only and filled in by
            // code; the last two are multiple-choice questions left blank for the reviewer.
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "User Name", IsKey = true, HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "User Name") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Display Name", HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Display Name") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Privileged (Administrator) Account", HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "Privileged (Administrator) Account") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = "Last Login", HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Last Login") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Account Type", Choices = new List<string> { "Current User", "Current Third Party", "Former User", "Former Third Party", "Service Account", "System Account", "Other" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S9", "S10", "S11", "S12", "S13", "S14", "S28" }, new List<string> { "Current User", "Current Third Party", "Former User", "Former Third Party", "Service Account", "System Account", "Other" }), HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "Account Type") });
            columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Header = "Is this Account Authorized?", Choices = new List<string> { "Yes", "No" }, ChoicesLocalized = InformInternationalization.NationalizationList(category, new List<string> { "S16", "S17" }, new List<string> { "Yes", "No" }), HeaderLocalized = InformInternationalization.NationalizationString(category, "S15", "Is this Account Authorized?") });

            return columns;
        }

        public static Topic GetLocalUsersTopic(List<User> users, IReportStyle reportStyle, AssessmentData ad)
        {
            // Create new Topic
            Topic table = new Topic { Id = "LOCAL_USER_ACCESS_TABLE", Name = LOCAL_COMPUTER_USER_ACCESS_REVIEW_NAME, Style = SurveyHelper.TopicStyle.Table, Instructions = "The table below lists the computer user accounts discovered on scanned computers. For each user, specify the account type. Then indicate whether the computer user account is authorized.", InstructionsLocalized = InformInternationalization.NationalizationString(category, "S31", "The table below lists the computer user accounts discovered on scanned computers. For each user, specify the account type. Then indicate whether the computer user account is authorized.") };
            table.Table = new InformTable();
            table.Table.Permissions = SurveyHelper.TablePermissions.None;

            //add columns
            List<InformTableColumn> columns = GetLocalUsersColumns();
            table.Table.Columns = columns;
            // A fresh row list is used, so the table holds only the rows added in the loop below.
            table.Table.Rows = new List<InformTableRow>();

            //get sam/member list
            var privilegedMembershipDict = ad.GetDomainIdsAndPrivilegedMembersSamDict();

            //add the users
            foreach (User user in users)
            {
                // Enabled is compared through its string form. A null Enabled gives null, which
                // does not equal "disabled", so that user still gets a row.
                if (user.Enabled?.ToString() == "disabled") continue;

                InformTableRow tableRow = new InformTableRow();
                tableRow.Cells.Add(new InformTableCell() { Value = user.UserName });
                tableRow.Cells.Add(new InformTableCell() { Value = user.DisplayName });

                //is user privileged? - find based on enum in object.
                var isPrivileged = false;

                try
                {
                    // Any exception from the helper is swallowed, and isPrivileged stays false.
                    isPrivileged = SurveyHelper.IsUserPrivilegedAccount(user);
                }
                catch (Exception) { }

                //use our own algorithm if our area algorithm did not find it
                if (!isPrivileged)
                {
                    // This fallback runs only when the first check said no. It looks up the user's
                    // DomainId and checks whether that domain's privileged members contain the
                    // exact UserName string; an exception also leaves the result false.
                    try
                    {
                        //look based on id and SAMAccountName
                        if (privilegedMembershipDict.ContainsKey(user.DomainId))
                        {
                            if (privilegedMembershipDict[user.DomainId].Contains(user.UserName))
                                isPrivileged = true;
                        }
                    }
                    catch (Exception) { }
                }

                // Value always holds English "Yes" or "No", while ValueLocalized holds the text
                // for code S16 or S17.
                tableRow.Cells.Add(new InformTableCell() { Value = isPrivileged ? "Yes" : "No", ValueLocalized = isPrivileged ? InformInternationalization.NationalizationString(category, "S16", "Yes") : InformInternationalization.NationalizationString(category, "S17", "No") });

                string fmtLastLogin = string.Empty;

                // If GetBestLastLogin throws, fmtLastLogin stays empty and the Last Login cell is
                // blank.
                try
                {
                    DateTime myLastLogin = user.GetBestLastLogin();

                    // Any year before 2000 is treated as no login; for example, DateTime.MinValue
                    // (year 1) shows as "<never>".
                    if (myLastLogin.Year >= 2000)
                    {
                        fmtLastLogin = myLastLogin.ToString(reportStyle.DateFormat + " h:mm:ss tt");
                    }
                    else
                    {
                        fmtLastLogin = "<never>";
                    }
                }
                catch (Exception) { }

                tableRow.Cells.Add(new InformTableCell() { Value = fmtLastLogin });
                // The Account Type and authorization cells start empty for the reviewer, which
                // gives six cells in each row, one for each column.
                tableRow.Cells.Add(new InformTableCell() { Value = "" });
                tableRow.Cells.Add(new InformTableCell() { Value = "" });

                table.Table.Rows.Add(tableRow);
            }
            return table;
        }

        private static void AddLocalUsersCategory(Survey.Model.Survey survey, List<User> users, IReportStyle reportStyle, AssessmentData ad)
        {
            // The survey gets a single category, with Id "LOCAL_USER_ACCESS", whose only topic is
            // the local-users table.
            Category uac = new Category { Name = LOCAL_COMPUTER_USER_ACCESS_REVIEW_NAME, Id = "LOCAL_USER_ACCESS", Enabled = true };

            Topic table = GetLocalUsersTopic(users, reportStyle, ad);

            uac.Topics.Add(table);
            survey.Categories.Add(uac);
        }
    }
}
