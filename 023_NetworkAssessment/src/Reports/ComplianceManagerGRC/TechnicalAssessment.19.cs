/*
 * Builds two sections of a compliance assessment document: a per-domain table of users or service
 * accounts with password, login and dark-web compromise columns, and a set of virtual-server
 * tables grouped by domain. The user method first picks a heading from its two flags and collects
 * service-account ids from the identification worksheet. It can then append those accounts to the
 * caller's user list and match each listed user against dark-web records. Finally it writes one
 * row per user up to a row limit and adds the table through the page chunk manager. The server
 * method walks a sorted domain map and writes one table per non-empty domain, with the no-domain
 * group last. Both methods bracket their work with Profiler.Trace start and end calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using WForm = System.Windows.Forms;

using Utility;
using Utility.Profiling;


using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Footers;

using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;

using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;


namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    using NetworkAssessment.Util;
    using NetworkAssessment.style;
    using System.Drawing;
    using Survey = NetworkAssessment.Survey.Model.Survey;
    /// <summary>
    /// Reports modified for the GRC Self-Assessment
    /// </summary>
    public partial class TechnicalAssessment
    {
        #region "Users Section"


        /// <summary>
        /// Writes one heading and then either a table or a not-found statement for a single domain.
        /// When forServiceAccounts is set, the users list is extended in place with service
        /// accounts, so the caller's list grows. A null userIdentificationWorksheet means no
        /// service-account ids are known. It also switches on the red, bold and highlighted styling
        /// used for inactive accounts and overdue passwords.
        /// </summary>
        public static void AddUsersTableForDomain(ref WordDocument assessmentDoc, 
                                        AssessmentData data, List<User> users, 
                                        SqlDomain domain, 
                                        bool forActiveUsers, bool forServiceAccounts, 
                                        Survey userIdentificationWorksheet,
                                        IReportStyle reportStyle, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            Profiler.Trace("Start");

            // Add the header
            if (forActiveUsers)
            {
                if (forServiceAccounts)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S464", "Enabled Service Accounts"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S459", "Active Users"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }

            }
            else
            {
                if (forServiceAccounts)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S465", "Disabled Service Accounts"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S460", "Inactive Users"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
            }

            // Add the Users Table

            List<int> serviceAccountUserIds = new List<int>();
            // Service-account ids come from worksheet topics answered "Service Account", whose
            // first tag holds the user id as text. Duplicates are skipped, so each id appears
            // once. Convert.ToInt32 throws on a tag that is not numeric.
            var serviceUserWorksheet = userIdentificationWorksheet;
            if (serviceUserWorksheet != null)
            {
                foreach (var topic in SurveyHelper.GetTopicWithId(serviceUserWorksheet, "USERIDENTIFICATION"))
                {
                    if (topic.Response == "Service Account" && topic.Tags.Count > 0)
                    {
                        int serviceAccountId = System.Convert.ToInt32(topic.Tags[0]);
                        if (serviceAccountUserIds.Contains(serviceAccountId) == false)
                        {
                            serviceAccountUserIds.Add(serviceAccountId);
                        }
                    }
                }
            }

            if (forServiceAccounts)
            {
                foreach (int serviceAccountUserId in serviceAccountUserIds)
                {
                    // The account is looked up in the supplied list first and then through the
                    // assessment data, so an id that is not in this domain's list can still be
                    // resolved.
                    User serviceAccount = users.FirstOrDefault(u => u.Id == serviceAccountUserId) ?? data.GetUserById(serviceAccountUserId);
                    bool serviceAccountLoggedInLast30Days = false;

                    // Any failure while reading the last login, including a null account, leaves
                    // the flag false, so that account can only be added to the inactive table.
                    try
                    {
                        if (serviceAccount.GetBestLastLogin() > data.runDate.AddDays(-30))
                        {
                            serviceAccountLoggedInLast30Days = true;
                        }
                    }
                    catch { }

                    // Accounts that logged in within 30 days of the run date go to the active
                    // table and all others go to the inactive one. For example, a last login 26
                    // days before the run date is added when forActiveUsers is true, while one 40
                    // days before is added when it is false.
                    if (serviceAccountLoggedInLast30Days == false && forActiveUsers == false)
                    {
                        users.Add(serviceAccount);
                    }
                    if (serviceAccountLoggedInLast30Days == true && forActiveUsers == true)
                    {
                        users.Add(serviceAccount);
                    }
                }
            }

            int maxRows = 0;
            // Password settings are loaded once per domain here and scanned for each user when the
            // expiry date is computed.
            List<SqlPasswordSetting> passwordSettings = data.GetPasswordSettings(domain.id);

            // maxRows comes from the helper using the summary flag and the list count. Both loops
            // below index users[0] through users[maxRows - 1], so it must not exceed users.Count.
            maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, users.Count);

            if (maxRows > 0)
            {
                // Add the table
                string darkWebText = IL8NHelper._getstring(NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME, "S588", "Credentials Compromised");

                // Attempt to answer questions about whether to render the Credentials compromised column.
                List<DarkWebNA.DarkWebOutput> outputs = new List<DarkWebNA.DarkWebOutput>();
                // Both maps are keyed by the full user name. The first holds the compromise date
                // as display text and the second holds its parsed value, which is used for
                // comparisons and for the password-last-set check.
                Dictionary<string, string> compromiseDateForEmailAddress = new Dictionary<string, string>();
                Dictionary<string, DateTime> compromiseDateTimeForEmailAddress = new Dictionary<string, DateTime>();
                var compromiseColor = OfficeWordAPIUtil.SetColor("red");

                //If there is a DarkWebId Table or an IDAgent then update hte columns, and save CompromiseColor in all of the fields that were compromised in the dark web
                //Otherwise revert back to the standard deign.
                if (data.HasDwidOrIdAgentTable())
                {
                    // Dark-web matching runs only over the first maxRows users, the same ones that
                    // later get table rows.
                    outputs = DarkWebNA.GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(data);
                    for (int i = 0; i < maxRows; i++)
                    {
                        User user = users[i];

                        // Figure out if the user's email address is listed in the compromised credentials
                        // If so, figure out the earliest date that the user's credentials were exposed and list that date?
                        string domainName = "";
                        string userName = "";
                        // For example, "CORP\svc01" splits into domain "CORP" and name "svc01",
                        // while a name without a backslash keeps an empty domain. Both parts feed
                        // the recombined email list, which is compared with each record's
                        // lower-cased email.
                        if (user.UserName.Contains(@"\"))
                        {
                            string[] userNameSplit = user.UserName.Split('\\');
                            if (userNameSplit.Length >= 1)
                                domainName = userNameSplit[0];
                            if (userNameSplit.Length > 1)
                                userName = userNameSplit[1];
                        }
                        else
                        {
                            userName = user.UserName;
                        }
                        foreach (DarkWebNA.DarkWebOutput darkWeb in outputs)
                        {
                            List<string> recombinedDarkWebEmail = AssessmentData.GetDarkWebRecombinedEmails(userName, domainName);
                            if (recombinedDarkWebEmail.Contains(darkWeb.Email.ToLower()))
                            {
                                // When a user already has a date, a later record replaces it only
                                // if its parsed date is newer, so the maps end up holding the most
                                // recent compromise. For example, two records a year apart keep
                                // the later one. Dates that fail to parse are skipped by the empty
                                // catches.
                                if (compromiseDateTimeForEmailAddress.ContainsKey(user.UserName))
                                {
                                    try
                                    {
                                        DateTime compromiseDateTime = DateTime.Parse(darkWeb.CompromiseDate);
                                        if (compromiseDateTime > compromiseDateTimeForEmailAddress[user.UserName])
                                        {
                                            try
                                            {
                                                compromiseDateForEmailAddress[user.UserName] = reportStyle.GetDateFormattedWithTime(darkWeb.CompromiseDate);
                                                compromiseDateTimeForEmailAddress[user.UserName] = DateTime.Parse(darkWeb.CompromiseDate);
                                            }
                                            catch (Exception)
                                            {

                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                                else
                                {
                                    // The first match for a user is formatted with time-zone
                                    // conversion before both maps are filled. A failure in either
                                    // step stops that entry from being completed.
                                    try
                                    {
                                        compromiseDateForEmailAddress[user.UserName] = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(darkWeb.CompromiseDate, null);
                                        compromiseDateTimeForEmailAddress[user.UserName] = DateTime.Parse(darkWeb.CompromiseDate);
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                            }
                        }
                    }
                }

                Table dataTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // The six default widths sum to 96. The seven-column layout also sums to 96
                // because it narrows the username column from 29 to 15 and inserts the compromise
                // column.
                int[] columnSizes = new int[] { 29, 14, 8, 16, 15, 14 };
                // The compromise column appears only when dark-web data exists and at least one
                // listed user matched. The same test is repeated for every row so the data cells
                // stay aligned with the header.
                if (data.HasDwidOrIdAgentTable() && compromiseDateForEmailAddress.Count > 0)
                {
                    columnSizes = new int[] { 15, 14, 8, 16, 14, 15, 14 };
                    Paragraph[] dataRow = new Paragraph[7];

                    dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S173", "Username"), HorizontalAlignmentType.Center, true, false, false);
                    dataRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S174", "Display Name"), HorizontalAlignmentType.Center, true, false, false);
                    dataRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S175", "Enabled"), HorizontalAlignmentType.Left, true, false, false);
                    dataRow[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S176", "Password Last Set"), HorizontalAlignmentType.Left, true, false, false);
                    dataRow[4] = OfficeWordAPIUtil.CreateParagraph(darkWebText, HorizontalAlignmentType.Left, true, false, false);
                    dataRow[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S177", "Password Expires"), HorizontalAlignmentType.Left, true, false, false);
                    dataRow[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S166", "Last Login"), HorizontalAlignmentType.Left, true, false, false);


                    ReportModernUtil.CreateHeaderRowReportModernization(dataRow, columnSizes, "", dataTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);
                }
                else
                {
                    Paragraph[] dataRow = new Paragraph[6];

                    dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S173", "Username"), HorizontalAlignmentType.Center, true, false, false);
                    dataRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S174", "Display Name"), HorizontalAlignmentType.Center, true, false, false);
                    dataRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S175", "Enabled"), HorizontalAlignmentType.Left, true, false, false);
                    dataRow[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S176", "Password Last Set"), HorizontalAlignmentType.Left, true, false, false);
                    dataRow[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S177", "Password Expires"), HorizontalAlignmentType.Left, true, false, false);
                    dataRow[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S166", "Last Login"), HorizontalAlignmentType.Left, true, false, false);


                    ReportModernUtil.CreateHeaderRowReportModernization(dataRow, columnSizes, "", dataTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);
                }

                //This is a VERY strange way of dealing with negative max password ages. A user can Set a max password age in AD that is negative, which by default makes them indefinite
                //However if there is a Password setting for their account that wasly set, then that setting will apply and govern
                //This discerns which is truly the case and sets the max password age that way.
                bool isMaxPwdAgeNegative = false;
                // A negative age is detected from the TimeSpan's text; for example, minus 42 days
                // prints as "-42.00:00:00". A zero age prints as "00:00:00" and counts as
                // non-negative.
                if (domain.maxPwdAge.ToString().StartsWith("-"))
                    isMaxPwdAgeNegative = true;


                //For every user, get their user information and add it to a row in the table so they can be grouped by Domain, then Enabled > Disabled
                for (int j = 0; j < maxRows; j++)
                {
                    // Each row is added to the table before its cells are filled, and the cells
                    // are filled afterwards through the references held here.
                    User user = users[j];

                    Row row = new Row();

                    Cell userNameCell = new Cell();
                    Cell displayNameCell = new Cell();
                    Cell enabledCell = new Cell();
                    Cell passwordLastSetCell = new Cell();
                    Cell creadsCompromisedCell = new Cell();
                    Cell passwordExpiresCell = new Cell();
                    Cell lastLoginCell = new Cell();


                    row.Add(userNameCell);
                    row.Add(displayNameCell);
                    row.Add(enabledCell);
                    row.Add(passwordLastSetCell);

                    if (data.HasDwidOrIdAgentTable() && compromiseDateForEmailAddress.Count > 0)
                    {
                        row.Add(creadsCompromisedCell);
                    }

                    row.Add(passwordExpiresCell);
                    row.Add(lastLoginCell);

                    ReportModernUtil.AddRowToTableReportModernization(dataTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);

                    // When forServiceAccounts is false, identified service accounts skip every
                    // cell-filling step below.
                    if (forServiceAccounts == false && serviceAccountUserIds.Contains(user.Id))
                    {
                        continue;
                    }

                    // Disabled users are drawn in the "disabled" style and all others in
                    // "tabletext". Later cells reuse this value unless they pick red.
                    string color = "tabletext";
                    if (user.Enabled == "disabled")
                        color = "disabled";

                    userNameCell.Add(OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Center, false, false, false, color));
                    displayNameCell.Add(OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Center, false, false, false, color));
                    enabledCell.Add(OfficeWordAPIUtil.CreateParagraph(user.Enabled, HorizontalAlignmentType.Left, false, false, false, color));
                    passwordLastSetCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(user.PwdLastSet), HorizontalAlignmentType.Left, false, false, false, color));


                    if (data.HasDwidOrIdAgentTable() && compromiseDateForEmailAddress.Count > 0)
                    {
                        // If the helper judges that the password was last set before the latest
                        // compromise, the password-last-set cell is also recolored red. Either way
                        // the compromise date text is shown. When PwdLastSet does not parse, the
                        // current time is passed instead.
                        if (compromiseDateForEmailAddress.ContainsKey(user.UserName))
                        {

                            DateTime pwdLastSetDateTime = DateTime.Now;
                            try
                            {
                                pwdLastSetDateTime = DateTime.Parse(user.PwdLastSet);
                            }
                            catch (Exception) { }


                            if (DarkWebNA.PasswordLastSetBeforeLastCompromiseDate(compromiseDateTimeForEmailAddress, user, pwdLastSetDateTime))
                            {
                                creadsCompromisedCell.Add(OfficeWordAPIUtil.CreateParagraph(compromiseDateForEmailAddress[user.UserName], HorizontalAlignmentType.Left, false, false, false, color));
                                OfficeWordAPIUtil.SetCellTextColor(passwordLastSetCell, compromiseColor);
                            }
                            else
                            {
                                creadsCompromisedCell.Add(OfficeWordAPIUtil.CreateParagraph(compromiseDateForEmailAddress[user.UserName], HorizontalAlignmentType.Left, false, false, false, color));
                            }
                        }
                    }

                    string fontColor = color;
                    bool makeBold = false;
                    bool highlightOnContent = false;
                    // In the inactive table with no worksheet, fontColor becomes red and both bold
                    // and highlighting are turned on. These values feed the expiry and last-login
                    // cells below.
                    if (forActiveUsers == false)
                    {
                        if (userIdentificationWorksheet == null)
                        {
                            fontColor = "red";
                            makeBold = true;
                            highlightOnContent = true;
                        }
                    }


                    // PwdExpires is handled in three cases. "n/a" in any letter case shows N/A,
                    // and "true" computes an expiry from the applicable maximum age. Any other
                    // value, null included, shows the localized never text in red.
                    if (user.PwdExpires != null && user.PwdExpires.ToLower() == "n/a")
                    {
                        string userPwdExpires = "N/A";
                        passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(userPwdExpires ?? ""), HorizontalAlignmentType.Left, false, false, false, color));
                    }
                    else if (user.PwdExpires != null && user.PwdExpires.ToLower() == "true")
                    {
                        string pwdExpires = "";
                        TimeSpan maxDomainPwdAgeAppliedToThisUser = domain.maxPwdAge;
                        bool isUserMaxPwdAgeNegative = isMaxPwdAgeNegative;
                        // Password settings override the domain age. A parse failure anywhere in
                        // the scan abandons it and keeps whatever age was set up to that point.
                        try
                        {
                            //try and see if there are any password settings that impact this user and override the domain
                            foreach (SqlPasswordSetting passwordSetting in passwordSettings)
                            {
                                //Check to see if the user distinguished name is included in any of the password settings
                                // This would be an override 
                                if (passwordSetting.appliesTo.Contains(user.distinguishedname))
                                {
                                    //distinguished name was included so that must take precedence
                                    //set the max password age for this user
                                    long userMaximumPasswordAge = Int64.Parse(passwordSetting.maximumpasswordage);
                                    // For example, if maximumpasswordage holds "-36288000000000",
                                    // that many ticks is minus 42 days. The negation turns it into
                                    // plus 42 days, which is later added to PwdLastSet.
                                    maxDomainPwdAgeAppliedToThisUser = new TimeSpan(userMaximumPasswordAge);

                                    //This value has to be negative.
                                    maxDomainPwdAgeAppliedToThisUser = -maxDomainPwdAgeAppliedToThisUser;

                                    //found override, break out of the for loop
                                    break;
                                }

                                //Otehrwise, does either the group memberof attribute or username attribute match with an override
                                var membergroups = user.MemberOf.Replace(" ", "").Split(',').Select(gn =>
                                {
                                    if (gn.Contains("="))
                                        gn = gn.Substring(gn.IndexOf("=") + 1);
                                    return gn;
                                }
                                ).ToList();

                                foreach (string passwordSettingAppliesToValue in passwordSetting.appliesTo)
                                {
                                    if (membergroups.Exists(x => x.Equals(passwordSettingAppliesToValue)))
                                    {
                                        long userMaximumPasswordAge = Int64.Parse(passwordSetting.maximumpasswordage);
                                        maxDomainPwdAgeAppliedToThisUser = new TimeSpan(userMaximumPasswordAge);
                                        maxDomainPwdAgeAppliedToThisUser = -maxDomainPwdAgeAppliedToThisUser;
                                        // A group match clears the negative flag, so the computed
                                        // expiry date is shown instead of never.
                                        isUserMaxPwdAgeNegative = false;
                                        //found override, break out of the for loop
                                        break;
                                    }
                                }
                            }
                        }
                        catch { }


                        //As you can see, we've unmangled it and determined the only reason it would be 
                        //negative would be if there's no password setting that has been applied to the 
                        //user.  
                        if (isUserMaxPwdAgeNegative)
                        {
                            // With an age that is still negative, the expiry shows the never text,
                            // in red when no worksheet was supplied.
                            pwdExpires = IL8NHelper._getstring(category, "S178", "<never>");

                            if (userIdentificationWorksheet == null)
                            {
                                fontColor = "red";
                            }
                        }
                        else
                        {
                            // The expiry is PwdLastSet plus the applied age. For example, a
                            // password set 10 days before the run date with a 42-day age expires
                            // 32 days after the run date and is not marked. An unparseable
                            // PwdLastSet falls into the catch and shows never.
                            try
                            {
                                //If max password age is not negative, find the pwdExpiresDate, and compare it to date ran to see if red
                                DateTime pwdExpiresDate = DateTime.Parse(user.PwdLastSet).Add(maxDomainPwdAgeAppliedToThisUser);

                                DateTime runDateUtc = data.runDate;
                                // A run date before the year 2000 is treated as unset and replaced
                                // with the current time, for this comparison only.
                                if (runDateUtc.Year < 2000)
                                {
                                    runDateUtc = System.DateTime.Now;
                                }

                                //Color red if userIdentificationWorksheet is null, AND if the date ran is later than the pwd expires date
                                if (userIdentificationWorksheet == null)
                                {
                                    // An overdue expiry is shown red and bold only when there is
                                    // no worksheet. If the password has not expired, fontColor and
                                    // makeBold are reset from the inactive-table defaults set
                                    // earlier.
                                    if (runDateUtc > pwdExpiresDate)
                                    {
                                        fontColor = "red";
                                        makeBold = true;
                                    }
                                    else
                                    {
                                        fontColor = color;
                                        makeBold = false;
                                    }
                                }
                                else
                                {
                                    fontColor = color;
                                }



                                // The computed date goes through ToString before the report style
                                // formats it with time.
                                pwdExpires = reportStyle.GetDateFormattedWithTime(pwdExpiresDate.ToString());
                            }
                            catch (Exception)
                            {
                                pwdExpires = IL8NHelper._getstring(category, "S178", "<never>");
                                if (userIdentificationWorksheet == null)
                                {
                                    fontColor = "red";
                                }
                            }
                        }



                        // Disabled users always get the plain color in this cell. For enabled
                        // users, a never-style string is red, and any other value is red and bold
                        // only when makeBold is set.
                        if (user.Enabled == "disabled")
                        {
                            passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(pwdExpires ?? "", HorizontalAlignmentType.Left, false, false, false, color));
                        }
                        else
                        {
                            if (Utility.IsNeverDateString(pwdExpires))
                            {
                                passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(pwdExpires ?? "", HorizontalAlignmentType.Left, false, false, false, "red"));
                            }
                            else
                            {
                                if (makeBold)
                                {
                                    passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(pwdExpires ?? "", HorizontalAlignmentType.Left, makeBold, false, false, "red"));
                                }
                                else
                                {
                                    passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(pwdExpires ?? "", HorizontalAlignmentType.Left, makeBold, false, false, color));
                                }
                            }
                        }
                    }
                    else
                    {
                        passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S178", "<never>"), HorizontalAlignmentType.Left, false, false, false, "red"));
                    }


                    string lastLogin;
                    // A never-style login is replaced by the localized never text. That text is
                    // not a date, so the conversion below throws and the catch path colors the
                    // cell.
                    if (Utility.IsNeverDateString(user.LastLogin))
                        lastLogin = IL8NHelper._getstring(category, "S178", "<never>");
                    else
                        lastLogin = user.LastLogin;

                    try
                    {
                        // The last login is formatted by the shared report style and converted
                        // back to a date to count days from the run date. Logins under 30 days old
                        // keep the normal color. Older ones take fontColor, which can be red in
                        // the inactive table when there is no worksheet.
                        var asdf = networkLargeFullDetail2Variables._reportStyle.GetDateFormattedWithTime(lastLogin);
                        var timespan = (data.runDate - Convert.ToDateTime(asdf)).TotalDays;;
                        if ((data.runDate - Convert.ToDateTime(asdf)).TotalDays < 30)
                        {
                            lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSeconds(lastLogin), HorizontalAlignmentType.Left, highlightOnContent, false, false, color));
                        }
                        else
                        {
                            lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSeconds(lastLogin), HorizontalAlignmentType.Left, highlightOnContent, false, false, fontColor));
                        }
                    }
                    catch(Exception)
                    {
                        // When the value cannot be converted, such as with the never text, the
                        // cell uses fontColor while keeping the same highlighting flag.
                        lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSeconds(lastLogin), HorizontalAlignmentType.Left, highlightOnContent, false, false, fontColor));
                    }
                }

                // The text size is applied once to the finished table, before the table is added
                // to the document through the page chunk manager.
                OfficeWordAPIUtil.TableTextSize(dataTable);
                
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, dataTable);

                // if report is for (SUMMARY), we add some text explaining that there are more users
                // not shown (just like the summary user worksheet from the assessment's supplemental
                // section).
                if (data.onlySummary)
                {
                    // For example, 120 users with a maxRows of 50 gives 70. The note then reads
                    // that count, "additional", the user or service-account word with the HasS
                    // suffix, and the full-report phrase.
                    int remainingUsers = users.Count - maxRows;
                    string desc = IL8NHelper._getstring(category, "S135", "User");
                    if (forServiceAccounts)
                    {
                        desc = IL8NHelper._getstring(category, "S121", "Service Account");
                    }
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainingUsers.ToString() + " " + IL8NHelper._getstring(category, "S137", "additional") + " " + desc + ComplianceHelper.HasS(remainingUsers, Survey.InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);
                }
            }
            else
            {

                // With no rows to show, the not-found statement names either users or service
                // accounts, depending on the flag.
                string emptyTableMsg = IL8NHelper._getstring(category, "S17", "Users");
                if (forServiceAccounts)
                {
                    emptyTableMsg = IL8NHelper._getstring(category, "S473", "service accounts");
                }
                AddNotFoundStatement(ref assessmentDoc, emptyTableMsg);
            }

            // One empty paragraph closes the section in every case, whether a table or a not-found
            // statement was written.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            Profiler.Trace("End");
        }

        #endregion


        #region "VMware Servers"
        /// <summary>
        /// Adds one table per named domain that has servers, in sorted key order, and then the "No
        /// Domain" group last. first stays true only until a table is added and is passed to each
        /// call. If it is still true at the end, a centered not-found message is written instead.
        /// </summary>
        public static void AddVMwareServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            SortedDictionary<string, List<SqlVMwareServer>> virtualServers = data.GetVMwareServers();
            bool first = true;
            foreach (KeyValuePair<string, List<SqlVMwareServer>> de in virtualServers)
            {
                string dName = de.Key;
                // The literal "No Domain" key is skipped here and handled after the loop, where
                // its heading is localized rather than upper-cased.
                if (dName == "No Domain")
                {
                    continue;
                }

                List<SqlVMwareServer> table = de.Value;

                // Named domains with an empty list get no table and leave first unchanged.
                if (table.Count > 0)
                {
                    AddVMwareServerTable(ref assessmentDoc, data, dName.ToUpper(), table, first, pcm);
                    first = false;
                }
            }



            if (virtualServers.ContainsKey("No Domain") == true)
            {
                // The "No Domain" group is added whenever its key exists, even if its list is
                // empty, and this also marks that a table was written.
                AddVMwareServerTable(ref assessmentDoc, data, IL8NHelper._getstring(category, "S342", "No Domain"), virtualServers["No Domain"], first, pcm);
                first = false;
            }

            if (first)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S478", "No VMware Servers were discovered."), HorizontalAlignmentType.Center, false, true, false);
            }

            Profiler.Trace("End");
        }
        #endregion


    }
}
