/*
 * Builds sections of a Word assessment report about a domain's user accounts and its VMware
 * servers, plus two small helpers for computer detail cells and security product lists.
 * AddUsersActiveInactiveTables sorts a domain's users into active and inactive lists, merges in
 * service accounts, and calls AddUsersTableForDomain once for each list, with a chunkable empty
 * paragraph between the two tables. AddUsersTableForDomain writes a heading, reads service-account
 * user ids from the survey worksheet, and matches users against dark web records when that data
 * exists. It then builds one row per user, colouring password and login dates by their age.
 * AddVMwareServersSection writes one server table per domain and puts the "No Domain" group last.
 * The WordDocument and PageChunkManager are shared by every builder method, so the order of calls
 * is the order of content in the report.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Independentsoft;
using Ionic.Zlib;
using Utility.Profiling;
using static NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
     public partial class NetworkLargeFullDetail
     {
        /// <summary>
        /// Writes a label and its value as two runs in one paragraph, so they sit on the same line
        /// inside the cell. The label run and the value run are created with different flags. The
        /// "tabletext" colour is applied after both runs are added, so it covers the whole
        /// paragraph.
        /// </summary>
        public static void AddComputerDetailItem(Cell cell, string tag, string val)
        {
            Run tagRun = OfficeWordAPIUtil.CreateRun(tag, true, true, false);
            Run valueRun = OfficeWordAPIUtil.CreateRun(val, false, false, false);
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
            paragraph.Add(tagRun);
            paragraph.Add(valueRun);
            OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "tabletext");
            cell.Add(paragraph);
        }

        /// <summary>
        /// Joins the names of enabled products with ", ", ignoring case on the "true" flag. For
        /// example, A enabled, B disabled and C enabled gives "A, C". An empty list, or one with no
        /// enabled product, gives "N/A".
        /// </summary>
        public static string GetSecurityProductDetails(List<SecurityCenter> list)
        {
            string details = "";
            foreach (SecurityCenter product in list)
            {
                if (product.IsEnabled.ToLower() == "true")
                {
                    // An empty result means this is the first match, so no separator is put in
                    // front of it.
                    if (details == "")
                        details = product.Name;
                    else
                        details = details + ", " + product.Name;
                }
            }
            if (details == "")
                details = "N/A";
            return details;
        }

        /// <summary>
        /// Writes the active table first and the inactive table second. Both tables use the same
        /// domain, worksheet and style.
        /// </summary>
        public static void AddUsersActiveInactiveTables(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, bool forServiceAccounts, Survey.Model.Survey userIdentificationWorksheet, IReportStyle reportStyle, PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetailVariables)
        {
            List<User> activeUsers = new List<User>();
            List<User> inactiveUsers = new List<User>();
            // Fills both lists through ref, using the report run date to split them.
            data.GetSortedUsersForDomain(domain.id, ref activeUsers, ref inactiveUsers, data.runDate, forServiceAccounts);
            // Service-account users are merged into the two lists before any table is built.
            // Without this step, the tables would only show the users returned by the sort.
            WindowsServiceAccountReport2.AddActiveInactiveServiceAccountUsers(data, domain, ref activeUsers, ref inactiveUsers, forServiceAccounts, true);
            AddUsersTableForDomain(ref assessmentDoc, data, activeUsers, domain, true, forServiceAccounts, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetailVariables);
            // Goes through the chunk manager so that the spacer stays in step with the chunked
            // tables around it.
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref assessmentDoc, pcm);
            AddUsersTableForDomain(ref assessmentDoc, data, inactiveUsers, domain, false, forServiceAccounts, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetailVariables);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes one of four Heading 3 titles, chosen by active/inactive and service/regular. It
        /// then renders the table, or a "none found" line when there are no rows. The caller's
        /// users list is changed here: in service-account mode, flagged accounts are appended to
        /// it.
        /// </summary>
        public static void AddUsersTableForDomain(ref WordDocument assessmentDoc, AssessmentData data, List<User> users, SqlDomain domain, bool forActiveUsers, bool forServiceAccounts, Survey.Model.Survey userIdentificationWorksheet, IReportStyle reportStyle, PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetailVariables)
        {
            if (forActiveUsers)
            {
                if (forServiceAccounts)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S464", "Enabled Service Accounts"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S459", "Active Users"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
            }
            else
            {
                if (forServiceAccounts)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S465", "Disabled Service Accounts"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S460", "Inactive Users"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
            }

            // Collects the ids of users that the worksheet marks as "Service Account". Each id is
            // taken from the first tag of a USERIDENTIFICATION topic. Topics with no tags are
            // skipped. The Contains check stops an id from being added twice when several topics
            // name the same user.
            List<int> serviceAccountIds = new List<int>();
            if (userIdentificationWorksheet != null)
            {
                foreach (Topic topic in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                {
                    if (topic.Response == "Service Account" && topic.Tags.Count > 0)
                    {
                        int userId = Convert.ToInt32(topic.Tags[0]);
                        if (!serviceAccountIds.Contains(userId))
                        {
                            serviceAccountIds.Add(userId);
                        }
                    }
                }
            }

            // In service-account mode, each flagged id is looked up first in the given list and
            // then through data.GetUserById. It is then placed by login age. A last login less
            // than 30 days before the run date counts as recent and goes into the active table.
            // For example, 10 days qualifies and 45 days does not.
            if (forServiceAccounts)
            {
                foreach (int serviceAccountUserId in serviceAccountIds)
                {
                    User serviceAccount = users.FirstOrDefault(u => u.Id == serviceAccountUserId) ?? data.GetUserById(serviceAccountUserId);
                    bool recentLogin = false;
                    // Any exception while reading the login leaves recentLogin false, so the
                    // account is treated as not recently used.
                    try
                    {
                        if (serviceAccount.GetBestLastLogin() > data.runDate.AddDays(-30d))
                        {
                            recentLogin = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Each account is appended only to the table whose active/inactive mode
                    // matches its login age. The other call of this method ignores it.
                    if (!recentLogin && !forActiveUsers)
                    {
                        users.Add(serviceAccount);
                    }
                    if (recentLogin && forActiveUsers)
                    {
                        users.Add(serviceAccount);
                    }
                }
            }

            List<SqlPasswordSetting> passwordSettings = data.GetPasswordSettings(domain.id);
            // Gives the number of rows to render, based on summary mode and the user count. Zero
            // leads to the "were found" message at the end of the method instead of a table.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, users.Count);
            if (maxRows > 0)
            {
                string compromisedHeader = IL8NHelper._getstring("Full Detail Report", "S588", "Credentials Compromised");
                List<DarkWebNA.DarkWebOutput> darkWebOutputs = new List<DarkWebNA.DarkWebOutput>();
                Dictionary<string, string> compromiseDates = new Dictionary<string, string>();
                Dictionary<string, DateTime> latestCompromiseDates = new Dictionary<string, DateTime>();
                Independentsoft.Office.Word.Color red = OfficeWordAPIUtil.SetColor("red");

                // Dark web matching runs only when that table exists. Otherwise compromiseDates
                // stays empty and no compromise column is shown.
                if (data.HasDwidOrIdAgentTable())
                {
                    darkWebOutputs = DarkWebNA.GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(data);
                    for (int i = 0; i < maxRows; i++)
                    {
                        User user = users[i];
                        string userDomain = "";
                        string userName = "";
                        if (user.UserName.Contains("\\"))
                        {
                            string[] parts = user.UserName.Split('\\');
                            if (parts.Length != 0)
                            {
                                userDomain = parts[0];
                            }
                            if (parts.Length > 1)
                            {
                                userName = parts[1];
                            }
                        }
                        else
                        {
                            userName = user.UserName;
                        }
                        foreach (DarkWebNA.DarkWebOutput output in darkWebOutputs)
                        {
                            // Builds the candidate email addresses from name and domain. Each dark
                            // web email is lower-cased before the Contains check.
                            List<string> emails = AssessmentData.GetDarkWebRecombinedEmails(userName, userDomain);
                            if (emails.Contains(output.Email.ToLower()))
                            {
                                // Results are keyed by the full UserName, so a user with several
                                // hits keeps only the latest date. A record whose date cannot be
                                // parsed is skipped silently.
                                if (latestCompromiseDates.ContainsKey(user.UserName))
                                {
                                    try
                                    {
                                        DateTime compromiseDate = DateTime.Parse(output.CompromiseDate);
                                        if (compromiseDate > latestCompromiseDates[user.UserName])
                                        {
                                            try
                                            {
                                                compromiseDates[user.UserName] = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(output.CompromiseDate, null);
                                                latestCompromiseDates[user.UserName] = DateTime.Parse(output.CompromiseDate);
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
                                    // On the first hit, the formatted date is stored for display
                                    // and the parsed date is stored for later comparisons.
                                    try
                                    {
                                        compromiseDates[user.UserName] = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(output.CompromiseDate, null);
                                        latestCompromiseDates[user.UserName] = DateTime.Parse(output.CompromiseDate);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }

                // The compromise column appears only when dark web data exists and at least one
                // user matched.
                bool showCompromised = data.HasDwidOrIdAgentTable() && compromiseDates.Count > 0;
                Table table = OfficeWordAPIUtil.BasicTable();
                // Both width sets add up to 96. When the compromise column is shown, the username
                // column shrinks from 30 to 16 to make room for the seventh column, which takes
                // 14.
                int[] columnWidths = new int[] { 30, 14, 8, 14, 14, 16 };
                if (showCompromised)
                {
                    columnWidths = new int[] { 16, 14, 8, 14, 14, 14, 16 };
                    // The header order must match the order in which cells are added to each row
                    // below. The compromise header sits between Password Last Set and Password
                    // Expires.
                    Paragraph[] headers = new Paragraph[7];
                    headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S173", "Username"), HorizontalAlignmentType.Left, true, false, false);
                    headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S174", "Display Name"), HorizontalAlignmentType.Left, true, false, false);
                    headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S175", "Enabled"), HorizontalAlignmentType.Center, true, false, false);
                    headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S176", "Password Last Set"), HorizontalAlignmentType.Center, true, false, false);
                    headers[4] = OfficeWordAPIUtil.CreateParagraph(compromisedHeader, HorizontalAlignmentType.Center, true, false, false);
                    headers[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S177", "Password Expires"), HorizontalAlignmentType.Center, true, false, false);
                    headers[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S166", "Last Login"), HorizontalAlignmentType.Center, true, false, false);
                    OfficeWordAPIUtil.CreateHeaderRow(headers, columnWidths, "", table);
                }
                else
                {
                    Paragraph[] headers = new Paragraph[6];
                    headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S173", "Username"), HorizontalAlignmentType.Left, true, false, false);
                    headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S174", "Display Name"), HorizontalAlignmentType.Left, true, false, false);
                    headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S175", "Enabled"), HorizontalAlignmentType.Center, true, false, false);
                    headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S176", "Password Last Set"), HorizontalAlignmentType.Center, true, false, false);
                    headers[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S177", "Password Expires"), HorizontalAlignmentType.Center, true, false, false);
                    headers[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S166", "Last Login"), HorizontalAlignmentType.Center, true, false, false);
                    OfficeWordAPIUtil.CreateHeaderRow(headers, columnWidths, "", table);
                }

                bool neverExpires = false;
                // A domain maximum password age that prints with a leading "-" is treated as never
                // expiring. This flag is declared outside the row loop.
                if (domain.maxPwdAge.ToString().StartsWith("-"))
                    neverExpires = true;

                // Only the first maxRows users are rendered. In summary mode, the rest are counted
                // in a note after the table.
                for (int rowIndex = 0; rowIndex < maxRows; rowIndex++)
                {
                    User user = users[rowIndex];
                    Row row = new Row();
                    Cell userNameCell = new Cell();
                    Cell displayNameCell = new Cell();
                    Cell enabledCell = new Cell();
                    Cell passwordLastSetCell = new Cell();
                    Cell compromisedCell = new Cell();
                    Cell passwordExpiresCell = new Cell();
                    Cell lastLoginCell = new Cell();
                    row.Add(userNameCell);
                    row.Add(displayNameCell);
                    row.Add(enabledCell);
                    row.Add(passwordLastSetCell);
                    // The compromise cell is added to the row only when its header exists, so
                    // every row has as many cells as there are headers.
                    if (showCompromised)
                    {
                        row.Add(compromisedCell);
                    }
                    row.Add(passwordExpiresCell);
                    row.Add(lastLoginCell);
                    // The row is attached before its cells are filled, and the cells are populated
                    // afterwards.
                    OfficeWordAPIUtil.AddRowToTable(table, row, 1);

                    // In a regular user table, accounts flagged as service accounts keep their
                    // row, but all of its cells stay empty. Service-account tables fill every row.
                    if (forServiceAccounts || !serviceAccountIds.Contains(user.Id))
                    {
                        string textStyle;
                        // The "disabled" style is used for every cell of a user whose Enabled
                        // value is exactly "disabled".
                        if (user.Enabled == "disabled")
                            textStyle = "disabled";
                        else
                            textStyle = "tabletext";
                        userNameCell.Add(OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Left, false, false, false, textStyle));
                        displayNameCell.Add(OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Left, false, false, false, textStyle));
                        enabledCell.Add(OfficeWordAPIUtil.CreateParagraph(user.Enabled, HorizontalAlignmentType.Center, false, false, false, textStyle));
                        // A never-date value is replaced with the standard never text before the
                        // time-zone formatting is applied.
                        string passwordLastSet = Utility.IsNeverDateString(user.PwdLastSet) ? Utility.GetNeverDateString() : reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(user.PwdLastSet, null);
                        passwordLastSetCell.Add(OfficeWordAPIUtil.CreateParagraph(passwordLastSet, HorizontalAlignmentType.Center, false, false, false, textStyle));

                        // A PwdLastSet that cannot be parsed falls back to the current time. The
                        // Password Last Set cell turns red when the dark web helper reports that
                        // the password was set before the latest compromise.
                        if (showCompromised && compromiseDates.ContainsKey(user.UserName))
                        {
                            DateTime passwordLastSetDate = DateTime.Now;
                            try
                            {
                                passwordLastSetDate = DateTime.Parse(user.PwdLastSet);
                            }
                            catch (Exception)
                            {
                            }
                            bool setBeforeCompromise = DarkWebNA.PasswordLastSetBeforeLastCompromiseDate(latestCompromiseDates, user, passwordLastSetDate);
                            compromisedCell.Add(OfficeWordAPIUtil.CreateParagraph(compromiseDates[user.UserName], HorizontalAlignmentType.Center, false, false, false, textStyle));
                            if (setBeforeCompromise)
                            {
                                OfficeWordAPIUtil.SetCellTextColor(passwordLastSetCell, red);
                            }
                        }

                        string warningStyle = textStyle;
                        bool expiredBold = false;
                        bool lastLoginBold = false;
                        // In an inactive table with no worksheet, both warning flags and the red
                        // style start on. This marks every inactive account.
                        if (!forActiveUsers && userIdentificationWorksheet == null)
                        {
                            warningStyle = "red";
                            expiredBold = true;
                            lastLoginBold = true;
                        }

                        // PwdExpires has three cases. "n/a" is formatted as N/A, "true" works out
                        // an expiry date, and anything else, including null, shows a red
                        // "<never>".
                        if (user.PwdExpires != null && user.PwdExpires.ToLower() == "n/a")
                        {
                            string notApplicable = "N/A";
                            passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(notApplicable, null), HorizontalAlignmentType.Center, false, false, false, textStyle));
                        }
                        else if (user.PwdExpires != null && user.PwdExpires.ToLower() == "true")
                        {
                            string expiresText = "";
                            // Starts from the domain-wide maximum age, then lets fine-grained
                            // password settings override it. A setting applies when its appliesTo
                            // collection contains the user's distinguished name, or one of the
                            // user's groups.
                            TimeSpan maxPasswordAge = domain.maxPwdAge;
                            try
                            {
                                foreach (SqlPasswordSetting setting in passwordSettings)
                                {
                                    if (setting.appliesTo.Contains(user.distinguishedname))
                                    {
                                        // The setting's tick count is negated before it is added
                                        // to PwdLastSet. For example, a stored value of -N ticks
                                        // gives a span of N ticks.
                                        maxPasswordAge = new TimeSpan(long.Parse(setting.maximumpasswordage));
                                        maxPasswordAge = -maxPasswordAge;
                                        break;
                                    }
                                    // Groups are read from MemberOf by removing spaces, splitting
                                    // on commas and dropping everything up to "=". For example,
                                    // "CN=Admins, OU=Groups" becomes "Admins" and "Groups".
                                    List<string> groups = user.MemberOf.Replace(" ", "").Split(',').Select(group =>
                                    {
                                        if (group.Contains("="))
                                            group = group.Substring(group.IndexOf("=") + 1);
                                        return group;
                                    }).ToList();
                                    foreach (string appliesTo in setting.appliesTo)
                                    {
                                        if (groups.Exists(g => g.Equals(appliesTo)))
                                        {
                                            maxPasswordAge = new TimeSpan(long.Parse(setting.maximumpasswordage));
                                            maxPasswordAge = -maxPasswordAge;
                                            neverExpires = false;
                                            // This break leaves only the appliesTo loop. The outer
                                            // loop goes on, so a later matching setting can
                                            // override the age again.
                                            break;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // A never-expiring password shows "<never>" and is marked red when no
                            // worksheet was supplied.
                            if (neverExpires)
                            {
                                expiresText = IL8NHelper._getstring("Full Detail Report", "S178", "<never>");
                                if (userIdentificationWorksheet == null)
                                {
                                    warningStyle = "red";
                                }
                            }
                            else
                            {
                                try
                                {
                                    // The expiry date is PwdLastSet plus the maximum age. A run
                                    // date before the year 2000 is treated as unset, and the
                                    // current time is used in its place.
                                    DateTime expiresDate = DateTime.Parse(user.PwdLastSet).Add(maxPasswordAge);
                                    DateTime referenceDate = data.runDate;
                                    if (referenceDate.Year < 2000)
                                    {
                                        referenceDate = DateTime.Now;
                                    }
                                    // Only when there is no worksheet is a password past its
                                    // expiry marked red and bold. For example, a password that
                                    // expired 5 days before the run date gets both. Otherwise the
                                    // user's normal text style is restored.
                                    if (userIdentificationWorksheet == null)
                                    {
                                        if (referenceDate > expiresDate)
                                        {
                                            warningStyle = "red";
                                            expiredBold = true;
                                        }
                                        else
                                        {
                                            warningStyle = textStyle;
                                            expiredBold = false;
                                        }
                                    }
                                    else
                                    {
                                        warningStyle = textStyle;
                                    }
                                    expiresText = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(expiresDate.ToString(), null);
                                }
                                catch (Exception)
                                {
                                    expiresText = IL8NHelper._getstring("Full Detail Report", "S178", "<never>");
                                    if (userIdentificationWorksheet == null)
                                    {
                                        warningStyle = "red";
                                    }
                                }
                            }

                            // The style is chosen in order of priority. Disabled users always get
                            // plain text, never-dates get red, expired passwords get bold red, and
                            // all others get the normal style.
                            if (user.Enabled == "disabled")
                            {
                                passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(expiresText ?? "", HorizontalAlignmentType.Center, false, false, false, textStyle));
                            }
                            else if (Utility.IsNeverDateString(expiresText))
                            {
                                passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(expiresText ?? "", HorizontalAlignmentType.Center, false, false, false, "red"));
                            }
                            else if (expiredBold)
                            {
                                passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(expiresText ?? "", HorizontalAlignmentType.Center, expiredBold, false, false, "red"));
                            }
                            else
                            {
                                passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(expiresText ?? "", HorizontalAlignmentType.Center, expiredBold, false, false, textStyle));
                            }
                        }
                        else
                        {
                            passwordExpiresCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S178", "<never>"), HorizontalAlignmentType.Center, false, false, false, "red"));
                        }

                        // Last login is formatted, then converted back to a date and compared with
                        // the run date. A login less than 30 days old keeps the normal style,
                        // while older ones use warningStyle. For example, 12 days is normal and 40
                        // days is warned.
                        string lastLogin;
                        if (Utility.IsNeverDateString(user.LastLogin))
                            lastLogin = IL8NHelper._getstring("Full Detail Report", "S178", "<never>");
                        else
                            lastLogin = user.LastLogin;
                        try
                        {
                            string lastLoginFormatted = networkLargeFullDetailVariables._reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(lastLogin, null);
                            if ((data.runDate - Convert.ToDateTime(lastLoginFormatted)).TotalDays < 30d)
                            {
                                lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSecondsAndConvertTimeZone(lastLogin, null), HorizontalAlignmentType.Center, lastLoginBold, false, false, textStyle));
                            }
                            else
                            {
                                lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSecondsAndConvertTimeZone(lastLogin, null), HorizontalAlignmentType.Center, lastLoginBold, false, false, warningStyle));
                            }
                        }
                        catch (Exception)
                        {
                            lastLoginCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeNoSecondsAndConvertTimeZone(lastLogin, null), HorizontalAlignmentType.Center, lastLoginBold, false, false, warningStyle));
                        }
                    }
                }

                // Applies the table text size before the table is handed to the chunk manager. The
                // chunk manager places it as one table or several, counting its columns.
                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
                // In summary mode, a note counts the users left out. For example, 25 users with 10
                // rows shown gives 15 additional items, and ComplianceHelper.HasS adds the plural
                // suffix.
                if (data.onlySummary)
                {
                    int additionalCount = users.Count - maxRows;
                    string itemName = IL8NHelper._getstring("Full Detail Report", "S135", "User");
                    if (forServiceAccounts)
                    {
                        itemName = IL8NHelper._getstring("Full Detail Report", "S121", "Service Account");
                    }
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, additionalCount.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S137", "additional") + " " + itemName + ComplianceHelper.HasS(additionalCount, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
                }
            }
            else
            {
                // Reached when maxRows is zero. The message names users or service accounts to
                // match the table mode.
                string itemName = IL8NHelper._getstring("Full Detail Report", "S17", "Users");
                if (forServiceAccounts)
                {
                    itemName = IL8NHelper._getstring("Full Detail Report", "S473", "service accounts");
                }
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S103", "No") + " " + itemName + " " + IL8NHelper._getstring("Full Detail Report", "S117", "were found."), HorizontalAlignmentType.Left, false, true, false);
            }
            // The trailing empty paragraph is added in both branches, keeping space before the
            // next section.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes one VMware table per named domain in the sorted key order, then the "No Domain"
        /// group last under the Other/No Domain label. The first flag is passed to each table call
        /// and stays true only if no table is written. In that case the "none discovered" message
        /// is shown.
        /// </summary>
        public static void AddVMwareServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            SortedDictionary<string, List<SqlVMwareServer>> serversByDomain = data.GetVMwareServers();
            bool first = true;
            foreach (KeyValuePair<string, List<SqlVMwareServer>> entry in serversByDomain)
            {
                string domainName = entry.Key;
                // "No Domain" is skipped here so that it can be written after all named domains.
                // Named domains with no servers get no table.
                if (domainName != "No Domain")
                {
                    List<SqlVMwareServer> servers = entry.Value;
                    if (servers.Count > 0)
                    {
                        // The domain name is upper-cased for use as the table's label.
                        AddVMwareServerTable(ref assessmentDoc, data, domainName.ToUpper(), servers, first, pcm);
                        first = false;
                    }
                }
            }
            if (serversByDomain.ContainsKey("No Domain"))
            {
                // The "No Domain" group is written whenever its key exists, even if its server
                // list is empty. Its label comes from the rename-to-Other setting in the
                // variables.
                AddVMwareServerTable(ref assessmentDoc, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), serversByDomain["No Domain"], first, pcm);
                first = false;
            }
            if (first)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S478", "No VMware Servers were discovered."), HorizontalAlignmentType.Left, false, true, false);
            }
            Profiler.Trace("End");
        }
    }
}
