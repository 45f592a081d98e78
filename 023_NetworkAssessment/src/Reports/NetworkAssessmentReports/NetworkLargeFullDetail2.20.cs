/*
 * Writes parts of a Word assessment report: per-domain user account tables and VMware server
 * tables, plus two small helpers for a labelled cell line and a list of enabled security products.
 * AddUsersActiveInactiveTables fetches a domain's users as two sorted lists, lets the
 * service-account step adjust them, and calls AddUsersTableForDomain once for each list, with a
 * chunkable spacer between the two tables. AddUsersTableForDomain writes a heading and adds
 * service accounts named in the survey worksheet. It can gather dark-web compromise dates per
 * user, then writes one row per user up to a row limit, colouring password and login cells by
 * expiry and age. AddVMwareServersSection writes one table per named domain in sorted key order,
 * then the "No Domain" group last, or a single "none discovered" line when no table was written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Fields.Enumerations;
using Independentsoft.Office.Word.Settings;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NLog;
using Color = System.Drawing.Color;
using Table = Independentsoft.Office.Word.Tables.Table;
using static MindFusion.Diagramming.Export.Visio.VisioShape.VisioConstants;
using System.Diagnostics;
using System.Security.Cryptography;
using ComplianceMonitor.Core;
using System.ServiceModel;
using static NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2;


namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        /// <summary>
        /// Appends one left-aligned line to the cell: the tag run (created with different flags
        /// from the value run), then the value run, with the whole paragraph set to the "tabletext"
        /// colour.
        /// </summary>
        public static void AddComputerDetailItem(Cell cell, String tag, String val)
        {
            Run item = OfficeWordAPIUtil.CreateRun(tag, true, true, false);
            Run item2 = OfficeWordAPIUtil.CreateRun(val, false, false);
            Paragraph p = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left);

            p.Add(item);
            p.Add(item2);

            OfficeWordAPIUtil.SetParagraphTextColor(p, "tabletext");

            cell.Add(p);
        }

        /// <summary>
        /// Joins the names of entries whose IsEnabled is "true" in any letter case, separated by ",
        /// ". For example, enabled A, disabled B and enabled "TRUE" C give "A, C". An empty list,
        /// or one with nothing enabled, returns "N/A".
        /// </summary>
        public static String GetSecurityProductDetails(List<SecurityCenter> list)
        {
            String val = "";
            foreach (SecurityCenter item in list)
            {
                if (item.IsEnabled.ToLower() != "true")
                    continue;
                // The first name is assigned without a separator so the result never begins with
                // ", ".
                if (val == "")
                    val = item.Name;
                else
                    val += ", " + item.Name;
            }

            if (val == "")
                val = "N/A";
            return val;
        }
        /// <summary>
        /// The order matters here. Both lists are filled by GetSortedUsersForDomain (cut off at
        /// data.runDate) and passed by ref to the service-account step before either table is
        /// written. The active table is then written, then a chunkable empty paragraph, then the
        /// inactive table.
        /// </summary>
        public static void AddUsersActiveInactiveTables(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, Boolean forServiceAccounts, Survey.Model.Survey userIdentificationWorksheet, NetworkAssessment.style.IReportStyle reportStyle, NetworkAssessment.Util.PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            List<User> activeUsers = new List<User>();
            List<User> inactiveUsers = new List<User>();
            data.GetSortedUsersForDomain(domain.id, ref activeUsers, ref inactiveUsers, data.runDate, forServiceAccounts);

            WindowsServiceAccountReport2.AddActiveInactiveServiceAccountUsers(data, domain, ref activeUsers, ref inactiveUsers, forServiceAccounts, true);

            AddUsersTableForDomain(ref assessmentDoc, data, activeUsers, domain, forActiveUsers: true, forServiceAccounts, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetail2Variables);

            OfficeWordAPIUtil.AddChunkableEmptyPara(ref assessmentDoc, pcm);

            AddUsersTableForDomain(ref assessmentDoc, data, inactiveUsers, domain, forActiveUsers: false, forServiceAccounts, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetail2Variables);
        }

        /// <summary>
        /// Writes one user table for a domain. forActiveUsers and forServiceAccounts together pick
        /// one of four Heading 3 titles. The users list is extended in place with worksheet-listed
        /// service accounts when forServiceAccounts is set. When the row limit is zero, only a "No
        /// … were found." line is written, and every path ends with one empty paragraph.
        /// </summary>
        public static void AddUsersTableForDomain(ref WordDocument assessmentDoc, AssessmentData data, List<User> users, SqlDomain domain, Boolean forActiveUsers, Boolean forServiceAccounts, Survey.Model.Survey userIdentificationWorksheet, NetworkAssessment.style.IReportStyle reportStyle, NetworkAssessment.Util.PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            Profiler.Trace("Start");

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
                if (forServiceAccounts) {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S465", "Disabled Service Accounts"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S460", "Inactive Users"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                }
            }


            // Collects user ids from USERIDENTIFICATION topics whose response is exactly "Service
            // Account". Only the first tag of each topic is read, converted with Convert.ToInt32,
            // and added once even if several topics name the same id.
            List<Int32> idsallowedforadd = new List<Int32>();
            if (userIdentificationWorksheet != null)
            {
                foreach (var top in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                {
                    if (top.Response == "Service Account")
                    {
                        if (top.Tags.Count > 0)
                        {

                            Int32 userIdTag = Convert.ToInt32(top.Tags[0]);
                            if (!idsallowedforadd.Contains(userIdTag))
                            {
                                idsallowedforadd.Add(userIdTag);
                            }
                        }
                    }
                }
            }
            // Each worksheet-listed id is looked up first in the passed list, then through
            // data.GetUserById. A user whose best last login falls within 30 days before
            // data.runDate counts as active. For example, a login 10 days before the run date is
            // active, and one 45 days before is not. Active users are appended only to the active
            // table and the others only to the inactive table.
            if (forServiceAccounts)
            {
                foreach (var serviceAccountUserId in idsallowedforadd)
                {
                    User faul = users.FirstOrDefault(u => u.Id == serviceAccountUserId) ?? data.GetUserById(serviceAccountUserId);
                    Boolean alreadyActive = false;
                    // If GetBestLastLogin throws, alreadyActive stays false, so the account is
                    // treated as inactive.
                    try
                    {
                        if (faul.GetBestLastLogin() > data.runDate.AddDays(-30))
                        {
                            //indicates it is active currently and can be added to the already active users
                            alreadyActive = true;
                        }
                    }
                    catch(Exception gex)
                    {

                    }
                    if (!alreadyActive && !forActiveUsers)
                    {
                        users.Add(faul);
                    }
                    if (alreadyActive && forActiveUsers)
                    {
                        users.Add(faul);
                    }


                }
            }
            // The password settings are loaded once per table and scanned for every row whose
            // PwdExpires is "true".
            Int32 maxRows = 0;
            List<SqlPasswordSetting> passwordSettings = data.GetPasswordSettings(domain.id);
            // GetMaxRows receives the onlySummary flag and the user count. Its result is both the
            // number of rows rendered and the base for the "additional" count written after the
            // table.
            maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, users.Count);

            // With zero rows, the else branch writes the "No … were found." sentence instead of a
            // table.
            if (maxRows > 0)
            {
                String DwidCompComingSoonString = "";
                DwidCompComingSoonString = IL8NHelper._getstring("Full Detail Report", "S588", "Credentials Compromised");

                // Both dictionaries are keyed by the full UserName as stored on the user. One
                // holds the display text of the newest compromise date and the other holds the
                // parsed DateTime used for comparisons; they are written together.
                List<DarkWebNA.DarkWebOutput> recordsList = new List<DarkWebNA.DarkWebOutput>();
                Dictionary<string, string> usersWithCompromisedId = new Dictionary<string, string>();
                Dictionary<string, DateTime> usersWithLatestCompromisedId = new Dictionary<string, DateTime>();
                // The dark-web lookup runs only when the assessment holds that table, and only for
                // the first maxRows users, the same ones that get rows below.
                if (data.HasDwidOrIdAgentTable())
                {
                    recordsList = DarkWebNA.GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(data);
                    for (Int32 x = 0; x < maxRows; x++)
                    {

                        User user = users[x];
                        String lclDomain = "";
                        String lclUserName = "";
                        // The name is split on the backslash: "DOMAIN\name" gives domain "DOMAIN"
                        // and name "name", while a name with no backslash keeps an empty domain.
                        if (user.UserName.Contains(@"\"))
                        {
                            String[] sd = user.UserName.Split('\\');
                            if (sd.Length >= 1)
                            {
                                lclDomain = sd[0];
                            }

                            if (sd.Length >= 2)
                            {
                                lclUserName = sd[1];
                            }
                        }
                        else
                        {
                            lclUserName = user.UserName;
                        }

                        foreach (var rec in recordsList)
                        {

                            List<String> darkWebUserNames = AssessmentData.GetDarkWebRecombinedEmails(lclUserName, lclDomain);
                            // The record's email is lowercased before it is looked up in the
                            // recombined list for this user's name and domain.
                            if (darkWebUserNames.Contains(rec.Email.ToLower()))
                            {
                                // When the user already has a date, the entry is replaced only if
                                // this record's date is strictly later, so an equal or older date
                                // keeps the existing one. If the date fails to parse, the record
                                // is ignored.
                                if (usersWithLatestCompromisedId.ContainsKey(user.UserName))
                                {
                                    //key already exists, update it if the newer date is newer than what is there
                                    try
                                    {
                                        DateTime latestDate = DateTime.Parse(rec.CompromiseDate);
                                        if (latestDate > usersWithLatestCompromisedId[user.UserName])
                                        {
                                            try
                                            {
                                                usersWithCompromisedId[user.UserName] = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(rec.CompromiseDate);
                                                usersWithLatestCompromisedId[user.UserName] = DateTime.Parse(rec.CompromiseDate);
                                            }
                                            catch (Exception gex)
                                            {

                                            }
                                        }
                                    }
                                    catch (Exception gex)
                                    {

                                    }

                                }
                                else
                                {
                                    //key doesnt exist, update it
                                    try
                                    {
                                        // The first matching record creates both entries. If
                                        // formatting or parsing throws, the record is skipped.
                                        usersWithCompromisedId[user.UserName] = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(rec.CompromiseDate);
                                        usersWithLatestCompromisedId[user.UserName] = DateTime.Parse(rec.CompromiseDate);
                                    }
                                    catch (Exception gex)
                                    {

                                    }
                                }
                            }
                        }

                    }


                }

                // The table is built in the report's modern table style, and the header row is
                // added before any data rows.
                Table outterTable =
                   ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Six widths that sum to 96. The seven-column layout below also sums to 96,
                // narrowing Username from 29 to 15 and Password Expires from 15 to 14 to make room
                // for the compromise column.
                int[] columnWidths = { 29, 14, 8, 16, 15, 14 };
                // The compromise column appears only when the table exists and at least one
                // displayed user matched. The same condition is checked again when adding cells
                // and filling them, so headers and cells stay aligned.
                if (data.HasDwidOrIdAgentTable() && usersWithCompromisedId.Count > 0)
                {
                    columnWidths = new int[] { 15, 14, 8, 16, 14, 15,14};
                    Paragraph[] FirstRow =
                    {
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S173", "Username"),
                            HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S174", "Display Name"),
                            HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S175", "Enabled"),
                            HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S176", "Password Last Set"),
                            HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            DwidCompComingSoonString,
                            HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S177", "Password Expires"),
                            HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S166", "Last Login"),
                            HorizontalAlignmentType.Center, true, false, false)
                    };

                    ReportModernUtil.CreateHeaderRowReportModernization(FirstRow, columnWidths, "", outterTable, true,
                    false, OfficeWordAPIUtil.ReportModernizationTableType);
                }
                else
                {
                    Paragraph[] FirstRow =
                    {
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S173", "Username"),
                            HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S174", "Display Name"),
                            HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S175", "Enabled"),
                            HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S176", "Password Last Set"),
                            HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S177", "Password Expires"),
                            HorizontalAlignmentType.Center, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S166", "Last Login"),
                            HorizontalAlignmentType.Center, true, false, false)
                    };

                    ReportModernUtil.CreateHeaderRowReportModernization(FirstRow, columnWidths, "", outterTable, true,
                    false, OfficeWordAPIUtil.ReportModernizationTableType);
                }



                // A negative domain maxPwdAge prints with a leading "-", which sets alwaysChange.
                // Later rows then show "<never>" for expiry unless a group-matched password
                // setting clears the flag.
                Boolean alwaysChange = false;
                if (domain.maxPwdAge.ToString().StartsWith("-"))
                    alwaysChange = true;

                // Each row's cells are created and attached, and the row is added to the table,
                // before any text is put in. The cells are filled afterwards through these
                // references.
                for (var x = 0; x < maxRows; x++)
                {
                    User user = users[x];
                    Row row = new Row();


                    Cell clrUserName = new Cell();
                    Cell clrDisplayName = new Cell();
                    Cell clrEnabled = new Cell();
                    Cell clrPwdLastSet = new Cell();
                    Cell clrComingSoon = new Cell();
                    Cell clrPwdExpires = new Cell();
                    Cell clrLastLogin = new Cell();


                    row.Add(clrUserName);
                    row.Add(clrDisplayName);
                    row.Add(clrEnabled);
                    row.Add(clrPwdLastSet);
                    if (data.HasDwidOrIdAgentTable() && usersWithCompromisedId.Count > 0)
                    {
                        row.Add(clrComingSoon);
                    }

                    row.Add(clrPwdExpires);
                    row.Add(clrLastLogin);
                    ReportModernUtil.AddRowToTableReportModernization(outterTable, row, 1,
                    OfficeWordAPIUtil.ReportModernizationTableType);

                    // In the ordinary user tables, worksheet-listed service accounts skip the
                    // filling steps. Because the row was already added above, such a user appears
                    // as a row with empty cells.
                    if (forServiceAccounts == false)
                    {
                        if (idsallowedforadd.Contains(user.Id))
                        {
                            continue;
                        }
                    }

                    // Only the exact value "disabled" switches the row text to the disabled
                    // colour.
                    String color = "tabletext";
                    if (user.Enabled == "disabled")
                        color = "disabled";
                    clrUserName.Add(OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Left,
                        false, false, false, color));
                    clrDisplayName.Add(OfficeWordAPIUtil.CreateParagraph(user.DisplayName,
                        HorizontalAlignmentType.Left, false, false, false, color));
                    clrEnabled.Add(OfficeWordAPIUtil.CreateParagraph(user.Enabled, HorizontalAlignmentType.Center,
                        false, false, false, color));

                    // Never-date values show the shared never string, and all others are formatted
                    // and converted to the report's time zone.
                    String OutputPwdLastSet = Utility.IsNeverDateString(user.PwdLastSet) ? Utility.GetNeverDateString() : reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(user.PwdLastSet);
                    clrPwdLastSet.Add(OfficeWordAPIUtil.CreateParagraph(
                       OutputPwdLastSet,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false,
                        false, color));

                    // A matched user gets the compromise date in this cell. PwdLastSet falls back
                    // to DateTime.Now when it cannot be parsed. When
                    // PasswordLastSetBeforeLastCompromiseDate returns true, the Password Last Set
                    // cell is also turned red. Unmatched users leave the cell empty.
                    if (data.HasDwidOrIdAgentTable() && usersWithCompromisedId.Count > 0)
                    {
                        if (usersWithCompromisedId.ContainsKey(user.UserName))
                        {
                            DateTime period2LastComp = DateTime.Now;
                            try
                            {
                                period2LastComp = DateTime.Parse(user.PwdLastSet);
                            }
                            catch (Exception gex)
                            {

                            }
                            if (DarkWebNA.PasswordLastSetBeforeLastCompromiseDate(usersWithLatestCompromisedId, user, period2LastComp))
                            {
                                clrComingSoon.Add(OfficeWordAPIUtil.CreateParagraph(
                                    usersWithCompromisedId[user.UserName],
                                    HorizontalAlignmentType.Center, false, false, false, color));
                                OfficeWordAPIUtil.SetCellTextColor(clrPwdLastSet,
                                    OfficeWordAPIUtil.SetColor("red"));
                            }
                            else
                            {
                                clrComingSoon.Add(OfficeWordAPIUtil.CreateParagraph(
                                    usersWithCompromisedId[user.UserName],
                                    HorizontalAlignmentType.Center, false, false, false, color));
                            }
                        }
                    }
                    // In an inactive table with no worksheet, every highlight starts on: red text,
                    // a flagged expiry cell, and a flagged last-login cell. Otherwise they start
                    // off and may be set by the expiry logic below.
                    String textColor = color;
                    Boolean colorCell = false;
                    Boolean colorText = false;

                    if (forActiveUsers == false)
                    {
                        if (userIdentificationWorksheet == null)
                        {
                            textColor = "red";
                            colorCell = true;
                            colorText = true;
                        }
                    }

                    // PwdExpires picks one of three paths. "n/a" in any case prints the formatted
                    // "N/A". "true" computes an expiry date. Anything else, including null, prints
                    // "<never>" in red.
                    if (user.PwdExpires != null && user.PwdExpires.ToLower() == "n/a")
                    {
                        String lclLastSetString = "N/A";
                        clrPwdExpires.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(lclLastSetString), HorizontalAlignmentType.Center, false, false, false,
                            color));
                    }
                    else if (user.PwdExpires != null && user.PwdExpires.ToLower() == "true")
                    {
                        String pwdString = "";
                        DateTime lastSetDate = new DateTime();
                        // The span starts as the domain's maxPwdAge and can be replaced by a
                        // password setting. A setting whose appliesTo contains the user's
                        // distinguished name wins and stops the scan. Otherwise the user's groups
                        // are compared with each appliesTo entry.
                        TimeSpan maximumPasswordAgeTimeSpan = domain.maxPwdAge;
                        try
                        {
                            foreach (var ps in passwordSettings)
                            {
                                if (ps.appliesTo.Contains(user.distinguishedname))
                                {
                                    // The setting's age is read as a tick count and negated. For
                                    // example, a stored -864000000000 becomes a span of one day.
                                    Int64 timeVal = Int64.Parse(ps.maximumpasswordage);
                                    maximumPasswordAgeTimeSpan = new TimeSpan(timeVal);
                                    maximumPasswordAgeTimeSpan = -maximumPasswordAgeTimeSpan;
                                    break;
                                }

                                // MemberOf is stripped of spaces, split on commas, and each part
                                // cut after its first "=". For example, "CN=Admins, OU=Groups"
                                // gives "Admins" and "Groups".
                                List<String> memberOfGroups = user.MemberOf.Replace(" ", "").Split(',')
                                    .Select(gn =>
                                    {
                                        if (gn.Contains("="))
                                            gn = gn.Substring(gn.IndexOf("=") + 1);
                                        return gn;
                                    }).ToList();

                                foreach (String passwordSetting in ps.appliesTo)
                                {


                                    if (memberOfGroups.Exists(groupName => groupName.Equals(passwordSetting)))
                                    {
                                        Int64 timeVal = Int64.Parse(ps.maximumpasswordage);
                                        maximumPasswordAgeTimeSpan = new TimeSpan(timeVal);
                                        maximumPasswordAgeTimeSpan = -maximumPasswordAgeTimeSpan;
                                        alwaysChange = false;
                                        // This break leaves only the inner loop, so the outer scan
                                        // continues and a later setting that also matches replaces
                                        // the span.
                                        break;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                        // When the domain policy is negative and no group setting cleared it,
                        // expiry shows "<never>". It turns red only when no worksheet was
                        // supplied.
                        if (alwaysChange)
                        {
                            pwdString = IL8NHelper._getstring("Full Detail Report", "S178", "<never>");

                            if (userIdentificationWorksheet == null)
                            {
                                textColor = "red";
                            }
                        }
                        else
                        {
                            try
                            {
                                // Expiry is PwdLastSet plus the span. A run date before year 2000
                                // is treated as unset and replaced by the current time. For
                                // example, a password set on day 0 with a 42-day span and a run on
                                // day 50 is past expiry, so without a worksheet it is shown red
                                // and the cell is flagged.
                                lastSetDate = DateTime.Parse(user.PwdLastSet).Add(maximumPasswordAgeTimeSpan);
                                DateTime runDate = data.runDate;
                                if (runDate.Year < 2000)
                                    runDate = DateTime.Now;
                                if (userIdentificationWorksheet == null)
                                {
                                    if (runDate > lastSetDate)
                                    {
                                        textColor = "red";
                                        colorCell = true;
                                    }
                                    else
                                    {
                                        textColor = color;
                                        colorCell = false;
                                    }
                                }
                                else
                                {
                                    textColor = color;
                                }

                                pwdString = reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(lastSetDate.ToString());
                            }
                            catch (Exception ex)
                            {
                                // If PwdLastSet cannot be parsed or the addition fails, expiry
                                // falls back to "<never>", red only without a worksheet.
                                pwdString = IL8NHelper._getstring("Full Detail Report", "S178", "<never>");
                                if (userIdentificationWorksheet == null)
                                {
                                    textColor = "red";
                                }
                            }
                        }
                        // Disabled accounts always use the row colour. For enabled accounts, a
                        // never-date result is red, and otherwise colorCell both flags the
                        // paragraph and chooses red over the row colour.
                        if (user.Enabled == "disabled")
                        {
                            clrPwdExpires.Add(OfficeWordAPIUtil.CreateParagraph(pwdString,
                                HorizontalAlignmentType.Center, false, false, false, color));
                        }
                        else
                        {
                            if (Utility.IsNeverDateString(pwdString))
                            {
                                clrPwdExpires.Add(OfficeWordAPIUtil.CreateParagraph(pwdString,
                                    HorizontalAlignmentType.Center, false, false, false, "red"));
                            }
                            else
                            {
                                if (colorCell)
                                {
                                    clrPwdExpires.Add(OfficeWordAPIUtil.CreateParagraph(pwdString,
                                        HorizontalAlignmentType.Center, colorCell, false, false, "red"));
                                }
                                else
                                {
                                    clrPwdExpires.Add(OfficeWordAPIUtil.CreateParagraph(pwdString,
                                        HorizontalAlignmentType.Center, colorCell, false, false, color));
                                }
                            }
                        }
                    }
                    else
                    {
                        // PwdExpires that is neither "n/a" nor "true", including null, means the
                        // password does not expire, shown as "<never>" in red.
                        clrPwdExpires.Add(OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring("Full Detail Report", "S178", "<never>"),
                            HorizontalAlignmentType.Center, false, false, false, "red"));
                    }

                    // A never-date login becomes "<never>". The value is then formatted and parsed
                    // back, so it can be compared with data.runDate in whole days.
                    String lastLogin;

                    if (Utility.IsNeverDateString(user.LastLogin))
                        lastLogin = IL8NHelper._getstring("Full Detail Report", "S178", "<never>");
                    else
                        lastLogin = user.LastLogin;

                    try
                    {
                        // The comparison formats through the style held in the shared variables,
                        // while the text written to the cell uses the reportStyle parameter.
                        string loginDate =
                            networkLargeFullDetail2Variables._reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(lastLogin);
                        double totalDays = (data.runDate - Convert.ToDateTime(loginDate)).TotalDays;
                        // Logins under 30 days before the run date use the row colour, and older
                        // ones use textColor. For example, a login 12 days before is plain, while
                        // one 40 days before in an inactive table without a worksheet is red.
                        if ((data.runDate - Convert.ToDateTime(loginDate)).TotalDays < 30)
                        {
                            clrLastLogin.Add(OfficeWordAPIUtil.CreateParagraph(
                                reportStyle.GetDateFormattedWithTimeNoSecondsAndConvertTimeZone(lastLogin),
                                HorizontalAlignmentType.Center, colorText, false, false, color));
                        }
                        else
                        {
                            clrLastLogin.Add(OfficeWordAPIUtil.CreateParagraph(
                                reportStyle.GetDateFormattedWithTimeNoSecondsAndConvertTimeZone(lastLogin),
                                HorizontalAlignmentType.Center, colorText, false, false, textColor));
                        }
                    }
                    catch (Exception ex)
                    {
                        clrLastLogin.Add(OfficeWordAPIUtil.CreateParagraph(
                                reportStyle.GetDateFormattedWithTimeNoSecondsAndConvertTimeZone(lastLogin),
                                HorizontalAlignmentType.Center, colorText, false, false, textColor));
                    }
                }

                OfficeWordAPIUtil.TableTextSize(outterTable);
                // The finished table goes through the page chunk manager, so it is added as one
                // table or split according to its column count.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, outterTable);
                // Only the first maxRows users were rendered, so the note reports the remainder.
                // For example, 120 users with a limit of 50 reads "70 additional User" plus the
                // plural suffix from HasS, then "with Full Report."
                if (data.onlySummary)
                {
                    Int32 remainingUsers = users.Count - maxRows;
                    String objName = IL8NHelper._getstring("Full Detail Report", "S135", "User");
                    if (forServiceAccounts)
                    {
                        objName = IL8NHelper._getstring("Full Detail Report", "S121", "Service Account");
                    }

                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainingUsers + " " + IL8NHelper._getstring("Full Detail Report", "S137", "additional") + " " + objName + ComplianceHelper.HasS(remainingUsers, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                        alignment: Independentsoft.Office.Word.HorizontalAlignmentType.Left);
                }
            }
            else
            {
                // Builds "No Users were found." or "No service accounts were found." from separate
                // localized pieces.
                String objName = IL8NHelper._getstring("Full Detail Report", "S17", "Users");
                if (forServiceAccounts)
                {
                    objName = IL8NHelper._getstring("Full Detail Report", "S473", "service accounts");
                }
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S103", "No") + " " + objName + " " + IL8NHelper._getstring("Full Detail Report", "S117", "were found."),
                    alignment: Independentsoft.Office.Word.HorizontalAlignmentType.Left);
            }
            // Every path ends with one empty paragraph to separate this block from what follows.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            Profiler.Trace("End");
        }

        /// <summary>
        /// Named domains come out in the SortedDictionary's key order, upper-cased, and domains
        /// with no servers are skipped. The "No Domain" group is always written last under the
        /// Other/No Domain label, and it is not checked for an empty list. firstExecution is true
        /// only for the first table written. If it is still true at the end, a single "No VMware
        /// Servers were discovered." line is written, and the "End" trace runs only when at least
        /// one table was written.
        /// </summary>
        public static void AddVMwareServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            SortedDictionary<string, List<SqlVMwareServer>> sortedVmServerData = data.GetVMwareServers();
            bool firstExecution = true;
            foreach (var sortedData in sortedVmServerData)
            {
                var domain = sortedData.Key;
                // "No Domain" is skipped here so it can be written after every named domain.
                if (domain == "No Domain")
                    continue;
                var vmServers = sortedData.Value;

                if (vmServers.Count > 0)
                {
                    AddVMwareServerTable(ref assessmentDoc, data, domain.ToUpper(),
                        vmServers, firstExecution, pcm);
                    firstExecution = false;
                }
            }

            if (sortedVmServerData.ContainsKey("No Domain"))
            {
                AddVMwareServerTable(ref assessmentDoc, data, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)),
                    sortedVmServerData["No Domain"], firstExecution, pcm);
                firstExecution = false;
            }

            if (firstExecution)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S478", "No VMware Servers were discovered."),
                    alignment: Independentsoft.Office.Word.HorizontalAlignmentType.Left);
            }
            else
                Profiler.Trace("End");
        }

    }
}
