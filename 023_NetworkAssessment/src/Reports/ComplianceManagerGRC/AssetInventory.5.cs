/*
 * Builds one-domain Excel worksheets for an asset inventory workbook: domain controllers with
 * their status, FSMO roles, domain or service-account users, local workgroup accounts, and
 * security groups with their members. Each method reads its rows from AssessmentData for the given
 * domain and returns without adding a sheet when there are none. Otherwise it writes a localized
 * header at row 1 and one row per record through AddToSheet, sets column widths, and appends the
 * sheet to the workbook. The two user methods also count last-login buckets and may add a pie
 * chart to the class-level userCharts list. The class-level category, cell formats, _runDate and
 * _createTables settings are read by all these methods.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Charts;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Spreadsheet.Styles;
using Newtonsoft.Json;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.DTOs;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.SQLite.Data.AssessmentData;
using static NetworkAssessment.Util.DarkWebNA;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class AssetInventory
    {
        #region Domain Controllers
        public static void DomainControllers(Workbook book, AssessmentData data, SqlDomain domain)
        {
            // Each entry maps a controller name to a status string. Only the exact lowercase value
            // "offline" is highlighted in red bold below; any other status is written with the
            // plain left format.
            Dictionary<string, string> controllers = data.GetDomainControllers(domain.id);
            if (controllers.Count == 0) return;

            // The sheet name joins a localized title, a dash and the short form of the domain
            // name, so each domain gets its own sheet.
            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S10", "Domain Controllers") + "-" + Utility.GetComputerShortName(domain.name));
            int row = 1;
            AddToSheet(ref sheet, row++, new string[] { IL8N.IL8NHelper._getstring(category, "S159", "Domain Controller"), IL8N.IL8NHelper._getstring(category, "S209", "Status") }, _formatHeader);
            foreach (KeyValuePair<string, string> f in controllers)
            {
                // The key is shortened to the computer's short name; the status text is copied
                // into the cell unchanged.
                string d_name = Utility.GetComputerShortName(f.Key);
                string status = f.Value;
                CellFormat status_format = _formatLeft;
                if (status == "offline")
                    status_format = _formatLeftRedBold;
                AddToSheet(ref sheet, row++, new string[] { d_name, status }, new CellFormat[] { _formatLeft, status_format });
            }
            SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 30, 30 });
            book.Sheets.Add(sheet);
        }
        #endregion

        #region FSMO Roles
        public static void FsmoRoles(Workbook book, AssessmentData data, SqlDomain domain)
        {
            // An empty result skips the sheet entirely, so no header-only FSMO sheet is ever
            // added.
            var fsmos = data.GetFsmoRolesForDomain(domain.id);
            if (fsmos.Count == 0) return;

            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S12", "FSMO Roles") + "-" + Utility.GetComputerShortName(domain.name));
            int row = 1;
            AddToSheet(ref sheet, row++, new string[] { IL8N.IL8NHelper._getstring(category, "S158", "Role"), IL8N.IL8NHelper._getstring(category, "S159", "Domain Controller"), IL8N.IL8NHelper._getstring(category, "S160", "Best Practice") }, _formatHeader);

            // The loop indexes fsmos directly, so the value from GetMaxRows must not exceed
            // fsmos.Count.
            int maxRows = GetMaxRows(fsmos.Count);
            for (int i = 0; i < maxRows; i++)
            {
                FsmoRole fsmo = fsmos[i];
                var format = _formatLeft;
                // Odd data indices use the alternate format, which gives banded rows starting with
                // the plain format on the first role.
                if (i % 2 == 1)
                    format = _formatAlt;

                // Only the two known best-practice values get a label; any other value leaves the
                // cell empty.
                string best_practice = string.Empty;
                if (fsmo.BestPractice == FsmoBestPractice.DomainSpecific)
                {
                    best_practice = IL8N.IL8NHelper._getstring(category, "S31", "Domain Specific");
                }
                else if (fsmo.BestPractice == FsmoBestPractice.ForestWide)
                {
                    best_practice = IL8N.IL8NHelper._getstring(category, "S32", "Forest Wide");
                }
                AddToSheet(ref sheet, row++, new string[] { fsmo.Role, fsmo.DomainController, best_practice }, format);
            }
            // row was post-incremented after the last write, so stepping back once makes it the
            // last filled row. With three roles the header is row 1, data rows 2 to 4, row ends at
            // 5 and becomes 4, giving the range A1:C4.
            row--;
            if (_createTables)
            {
                // The table and its AutoFilter cover the header plus every data row. The table ID
                // 1 and name "FSMORoles" are fixed, and only the display name is localized.
                var table = new Independentsoft.Office.Spreadsheet.Tables.Table();
                table.ID = 1;
                table.Name = "FSMORoles";
                table.DisplayName = IL8N.IL8NHelper._getstring(category, "S34", "FSMORoles");
                table.Reference = "A1:C" + row.ToString();
                table.AutoFilter = new AutoFilter("A1:C" + row.ToString());
                // Table column names repeat the localized header texts so that the table header
                // matches the cells already written in row 1.
                var column1 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(1, IL8N.IL8NHelper._getstring(category, "S158", "Role"));
                var column2 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(2, IL8N.IL8NHelper._getstring(category, "S159", "Domain Controller"));
                var column3 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(3, IL8N.IL8NHelper._getstring(category, "S160", "Best Practice"));
                table.Columns.Add(column1);
                table.Columns.Add(column2);
                table.Columns.Add(column3);
                sheet.Tables.Add(table);
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 30, 30, 30 });
            book.Sheets.Add(sheet);
        }
        #endregion

        #region Users
        public static void Users(Workbook book, AssessmentData data, SqlDomain domain, bool forServiceAccounts, NetworkAssessment.style.IReportStyle reportStyle)
        {
            List<User> active = new List<User>();
            List<User> inactive = new List<User>();
            // Active and inactive users are filled through the ref lists for the run date. The
            // next call then adds service-account users to the same lists.
            data.GetSortedUsersForDomain(domain.id, ref active, ref inactive, data.runDate, forServiceAccounts);
            NetworkAssessmentReports.WindowsServiceAccountReport2.AddActiveInactiveServiceAccountUsers(data, domain, ref active, ref inactive, forServiceAccounts, true);

            // users is the active list itself, so AddRange appends the inactive users into that
            // list rather than a copy.
            List<User> users = active;
            users.AddRange(inactive);
             if (users.Count == 0) return;
            // Rows are ordered by user name, with active and inactive users merged into one list.
            users = users.OrderBy(x => x.UserName).ToList();

            Worksheet sheet = null;
            if (forServiceAccounts)
                sheet = CreateWorksheet((IL8N.IL8NHelper._getstring(category, "S35", "Service Accounts")) + "-" + Utility.GetComputerShortName(domain.name));
            else
                sheet = CreateWorksheet((IL8N.IL8NHelper._getstring(category, "S17", "Users")) + "-" + Utility.GetComputerShortName(domain.name));

            int row = 1;

            bool descriptions = false;
            bool titles = false;

            // This header text comes from a different localization category than the rest of the
            // sheet.
            var credentialsCompromisedHeader = IL8N.IL8NHelper._getstring("Full Detail Report", "S588", "Credentials Compromised");
            List<DarkWebOutput> darkWebOutputList = new List<DarkWebOutput>();
            // Two parallel maps are keyed by the full user name. One holds the formatted
            // compromise date for display, and the other holds the parsed date used to keep only
            // the latest compromise.
            Dictionary<string, string> compromiseDateDictionary = new Dictionary<string, string>();
            Dictionary<string, DateTime> compromiseDateValueDictionary = new Dictionary<string, DateTime>();
            if (users.Count > 0)
            {
                if (data.HasDwidOrIdAgentTable())
                {
                    // Dark-web lookups run only when the assessment data has the dark-web or
                    // ID-agent table. Without that table both maps stay empty, and the compromise
                    // column is never shown.
                    darkWebOutputList = global::NetworkAssessment.Util.DarkWebNA.GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(data);
                    foreach (User user in users)
                    {
                        string domainName = "";
                        string userName = "";
                        // A name such as "CORP\jdoe" splits into domain "CORP" and user "jdoe". A
                        // name without a backslash keeps an empty domain and uses the whole string
                        // as the user name.
                        if (user.UserName.Contains("\\"))
                        {
                            var split = user.UserName.Split('\\');
                            if (split.Length > 0)
                            {
                                domainName = split[0];
                            }
                            if (split.Length > 1)
                            {
                                userName = split[1];
                            }
                        }
                        else
                        {
                            userName = user.UserName;
                        }
                        
                        foreach (DarkWebOutput darkWebOutput in darkWebOutputList)
                        {
                            // The candidate email addresses for this user are compared against
                            // each dark-web email after only the dark-web side is lowercased.
                            var userInAdEmails = AssessmentData.GetDarkWebRecombinedEmails(userName, domainName);
                            if (userInAdEmails.Contains(darkWebOutput.Email.ToLower()))
                            {
                                //ensure highest compromise date for user is displayed
                                if (compromiseDateValueDictionary.ContainsKey(user.UserName))
                                {
                                    
                                    var canParse = DateTime.TryParse(darkWebOutput.CompromiseDate, out var compromiseDate);
                                    // A later match replaces the stored date only if it parses and
                                    // is strictly newer. An unparsable or older date leaves the
                                    // stored entry unchanged.
                                    if (canParse && compromiseDate > compromiseDateValueDictionary[user.UserName])
                                    {
                                        try
                                        {
                                            compromiseDateDictionary[user.UserName] = reportStyle.GetDateFormattedWithTime(darkWebOutput.CompromiseDate);
                                            compromiseDateValueDictionary[user.UserName] = DateTime.Parse(darkWebOutput.CompromiseDate);
                                        }
                                        catch (Exception e)
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // The first match for a user is stored without comparison.
                                        // A parse failure is swallowed, and it can leave the
                                        // display map set while the date map is not.
                                        compromiseDateDictionary[user.UserName] = reportStyle.GetDateFormattedWithTime(darkWebOutput.CompromiseDate);
                                        compromiseDateValueDictionary[user.UserName] = DateTime.Parse(darkWebOutput.CompromiseDate);
                                    }
                                    catch (Exception e)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }


                // The Description column is added if any user has a description; the loop stops at
                // the first one found.
                foreach (User u in users)
                {
                    if (u.hasDescription)
                    {
                        descriptions = true;
                        break;
                    }
                }

                // The Job Title column follows the same rule, appearing if at least one user has a
                // title.
                foreach (User u in users)
                {
                    if (u.hasTitle)
                    {
                        titles = true;
                        break;
                    }
                }
            }

            List<String> headers = new List<string>()
                {
                    IL8N.IL8NHelper._getstring(category, "S173", "Username"),
                    IL8N.IL8NHelper._getstring(category, "S174", "Display Name"),
                    IL8N.IL8NHelper._getstring(category, "S13", "Enabled"),
                    IL8N.IL8NHelper._getstring(category, "S176", "Password Last Set"),
                    IL8N.IL8NHelper._getstring(category, "S177", "Password Expires"),
                    IL8N.IL8NHelper._getstring(category, "S166", "Last Login")
                };
            // The compromise column is inserted right after Password Last Set, and only when at
            // least one user matched a dark-web record. The data-row layout below follows the same
            // condition, so the headers and cells stay aligned.
            if (data.HasDwidOrIdAgentTable() && compromiseDateDictionary.Count > 0)
            {
                headers = new List<string>()
                {
                    IL8N.IL8NHelper._getstring(category, "S173", "Username"),
                    IL8N.IL8NHelper._getstring(category, "S174", "Display Name"),
                    IL8N.IL8NHelper._getstring(category, "S13", "Enabled"),
                    IL8N.IL8NHelper._getstring(category, "S176", "Password Last Set"),
                    credentialsCompromisedHeader,
                    IL8N.IL8NHelper._getstring(category, "S177", "Password Expires"),
                    IL8N.IL8NHelper._getstring(category, "S166", "Last Login")
                };
            }
            if (descriptions)
                headers.Add(IL8N.IL8NHelper._getstring(category, "S3", "Description"));
            if (titles)
                headers.Add(IL8N.IL8NHelper._getstring(category, "S459", "Job Title"));

            AddToSheet(ref sheet, row++, headers.ToArray(), _formatHeader);

            // These password settings are checked per user below to find a policy that overrides
            // the domain's maximum password age.
            var passwordSettings = data.GetPasswordSettings(domain.id);

            int last_30 = 0;
            int over_30 = 0;
            int never = 0;
            var never_exp = false;
            // A negative domain maximum password age prints with a leading minus sign, and it
            // marks passwords as never expiring by default.
            if (domain.maxPwdAge.ToString().StartsWith("-")) never_exp = true;
            int count = 0;
            foreach (User u in users)
            {
                string enabled = u.Enabled;
                // Last login starts as the "never" text and is replaced only when the user has a
                // real last-login value. An error while reading it is logged, and the never text
                // is kept.
                string last_login = Utility.GetNeverDateString();

                try
                {
                    if (AssessmentData.UserHasLastLoginOtherThanNever(u))
                    {
                        last_login = AssessmentData.GetDateStringOrNever(u.GetBestLastLogin().ToString());
                    }

                }
                catch (Exception e)
                {
                    ReportLogger.Log("Error getting last login: " + e);
                }

                CellFormat cf = _formatLeft;
                CellFormat ll = _formatLeft;
                CellFormat pne = _formatLeft;


                // Odd rows use alternate formats, and disabled accounts get a faded format in the
                // same banding.
                if (count % 2 == 1)
                {
                    cf = _formatAlt;
                    ll = _formatAlt;
                    pne = _formatAlt;
                    if (enabled == "disabled") cf = _formatAltFade;
                }
                else
                {
                    if (enabled == "disabled") cf = _formatFade;
                }
                // A never-login value makes the last-login cell red bold, in the banded variant on
                // odd rows.
                if (Utility.IsNeverDateString(last_login))
                {
                    ll = _formatLeftRedBold;
                    if (count % 2 == 1) ll = _formatAltRedBold;
                }
                else
                {
                    try
                    {
                        var runDate = _runDate;
                        if (runDate.Year < 2000) runDate = System.DateTime.Now;
                        else last_30++;
                    }
                    catch
                    {
                        never++;
                        ll = _formatLeftRedBold;
                        if (count % 2 == 1) ll = _formatAltRedBold;
                    }
                }

                // The PwdExpires text picks the branch. "n/a" shows N/A, "true" computes an expiry
                // date, and anything else, including null, shows the never text.
                string pwd_expires = IL8N.IL8NHelper._getstring(category, "S178", "<never>");
                if (u.PwdExpires != null && u.PwdExpires.ToLower() == "n/a")
                {
                    pwd_expires = "N/A";
                }
                else if (u.PwdExpires != null && u.PwdExpires.ToLower() == "true")
                {
                    pwd_expires = "";
                    DateTime pls = default(DateTime);
                    // The domain maximum age is the default. The first password setting that
                    // applies to the user, either by distinguished name or through a group name,
                    // replaces it and stops the search.
                    var expired = domain.maxPwdAge;
                    try
                    {
                        foreach (var p in passwordSettings)
                        {
                            if (p.appliesTo.Contains(u.distinguishedname))
                            {
                                long maxPwdAge = long.Parse(p.maximumpasswordage);
                                // The stored age is read as ticks and negated. A stored
                                // -36288000000000, for example, becomes a positive 42 days that
                                // can be added to the last-set date.
                                expired = new TimeSpan(maxPwdAge);
                                expired = -expired;
                                break;
                            }
                            else
                            {
                                // MemberOf is stripped of spaces, split on commas, and each part
                                // is cut after its first "=". For example, "CN=Admins,OU=Groups"
                                // yields "Admins" and "Groups", which are then compared with the
                                // policy's appliesTo names.
                                var appliesToNames = u.MemberOf.Replace(" ", "").Split(',').Select(gn =>
                                {
                                    if (gn.Contains("=")) gn = gn.Substring(gn.IndexOf("=") + 1);
                                    return gn;
                                }).ToList();

                                foreach (var passwordSetting in p.appliesTo)
                                {
                                    if (appliesToNames.Exists(x => x.Equals(passwordSetting)))
                                    {
                                        long maxPwdAge = long.Parse(p.maximumpasswordage);
                                        expired = new TimeSpan(maxPwdAge);
                                        expired = -expired;
                                        // A group-based policy match clears never_exp, so a finite
                                        // policy age is applied even when the domain default is
                                        // never.
                                        never_exp = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                        
                    }

                    if (never_exp)
                    {
                        pwd_expires = IL8N.IL8NHelper._getstring(category, "S178", "<never>");
                    }
                    else
                    {
                        try
                        {
                            // The expiry is the password last-set date plus the chosen age. If the
                            // last-set text cannot be parsed, the cell falls back to the never
                            // text.
                            pls = DateTime.Parse(u.PwdLastSet).Add(expired);
                            pwd_expires = reportStyle.GetDateFormattedWithTime(pls.ToString());
                            
                        }
                        catch (Exception e)
                        {
                            pwd_expires = IL8N.IL8NHelper._getstring(category, "S178", "<never>");
                        }
                    }
                }
                else
                {
                    pwd_expires = IL8N.IL8NHelper._getstring(category, "S178", "<never>");
                }

                // A never-expiring password makes its cell red, in the banded variant on odd rows.
                if (Utility.IsNeverDateString(pwd_expires))
                {
                    pne = _formatLeftRed;
                    if (count % 2 == 1) pne = _formatAltRed;
                }
                // Disabled accounts fade both the expiry and the last-login cells, overriding the
                // red formats set above.
                if (u.Enabled == "disabled")
                {
                    if (count % 2 == 1)
                    {
                        ll = _formatAltFade;
                        pne = _formatAltFade;
                    }
                    else
                    {
                        ll = _formatFade;
                        pne = _formatFade;
                    }
                }

                // When the last-set value is "N/A", both the expiry and last-login cells show N/A
                // and use the row's base format.
                if (u.PwdLastSet.Equals("N/A"))
                {
                    pwd_expires = "N/A";
                    last_login = "N/A";
                    pne = cf;
                    ll = cf;
                }

                try
                {
                    // This check runs after the fade and N/A formats, so a last login 30 or more
                    // days before the run date, or a failure to read it, turns the cell red bold
                    // in every case.
                    if (((data.runDate - u.GetBestLastLogin()).TotalDays < 30))
                    {
                    }
                    else
                    {
                        ll = _formatLeftRedBold;
                        if (count % 2 == 1) ll = _formatAltRedBold;
                    }
                }
                catch (Exception e)
                {
                    ll = _formatLeftRedBold;
                    if (count % 2 == 1) ll = _formatAltRedBold;
                }

                try
                {
                    //Password never expires
                    if (Utility.IsNeverDateString(pwd_expires))
                    {
                        // For a never-expiring password, the cell turns red bold if the last-set
                        // date plus the domain maximum age is already past. The run date falls
                        // back to the current time when its year is before 2000, and parse
                        // failures are ignored.
                        TimeSpan span = domain.maxPwdAge;
                        var pwdLastSetDate = DateTime.Parse(u.PwdLastSet);
                        DateTime dte = pwdLastSetDate.Add(span);
                        var runDate = data.runDate;
                        if (runDate.Year < 2000)
                        {
                            runDate = System.DateTime.Now;
                        }
                        if (runDate > dte)
                        {
                            pne = _formatLeftRedBold;
                            if (count % 2 == 1) pne = _formatAltRedBold;
                        }
                    }
                }
                catch (System.Exception e)
                {
                }

                List<string> data1 = new List<string>()
                {
                    u.UserName,
                    u.DisplayName,
                    u.IsExpired ? "expired" : u.Enabled,
                    reportStyle.GetDateFormattedWithTime(u.PwdLastSet),
                    reportStyle.GetDateFormattedWithTime(pwd_expires),
                    reportStyle.GetDateFormattedWithTime(last_login)
                };
                List<CellFormat> cf1 = new List<CellFormat>()
                {
                    cf,
                    cf,
                    cf,
                    cf,
                    pne,
                    ll,
                    cf
                };
                var compromiseCf = cf;
                var compromiseCredential = "";
                if (data.HasDwidOrIdAgentTable() && compromiseDateDictionary.Count > 0)
                {
                    if (compromiseDateDictionary.ContainsKey(u.UserName))
                    {
                        // If PwdLastSet cannot be parsed, the comparison date stays at the current
                        // time.
                        DateTime ap = DateTime.Now;
                        try
                        {
                            ap = DateTime.Parse(u.PwdLastSet);
                        }
                        catch (Exception e)
                        {
                        }

                        compromiseCredential = compromiseDateDictionary[u.UserName];
                        // When the helper reports that the password was last set before the latest
                        // compromise, the highlight format is chosen for the compromise check.
                        var passwordLastSetBeforeCompromiseDate = global::NetworkAssessment.Util.DarkWebNA.PasswordLastSetBeforeLastCompromiseDate(compromiseDateValueDictionary, u, ap);
                        if (passwordLastSetBeforeCompromiseDate)
                        {
                            compromiseCf = _formatLeftRed;
                            if (count % 2 == 1) compromiseCf = _formatAltRed;
                        }
                    }
                }

                if (data.HasDwidOrIdAgentTable() && compromiseDateDictionary.Count > 0)
                {
                    data1 = new List<string>()
                    {
                        u.UserName,
                        u.DisplayName,
                        u.IsExpired ? "expired" : u.Enabled,
                        reportStyle.GetDateFormattedWithTime(u.PwdLastSet),
                        compromiseCredential,
                        reportStyle.GetDateFormattedWithTime(pwd_expires),
                        reportStyle.GetDateFormattedWithTime(last_login)
                    };
                    // In this list, compromiseCf sits at index 3, so the red highlight lands on
                    // the Password Last Set cell. The new compromise column at index 4 uses the
                    // row format.
                    cf1 = new List<CellFormat>()
                    {
                        cf,
                        cf,
                        cf,
                        compromiseCf,
                        cf,
                        pne,
                        ll,
                        cf
                    };
                }

                // Optional columns are appended in the same order as their headers, each with the
                // row's base format.
                if (descriptions)
                {
                    data1.Add(u.Description);
                    cf1.Add(cf);
                }
                if (titles)
                {
                    data1.Add(u.Title);
                    cf1.Add(cf);
                }
                AddToSheet(ref sheet, row++, data1.ToArray(), cf1.ToArray());
                count++;
            }

            // Widths are set only for the first seven columns, so any description or title column
            // keeps the default width.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7 }, new int[] { 30, 30, 30, 30, 30, 30, 30 });

            // A pie chart of the three last-login counters is queued only when their sum is
            // greater than one.
            if (last_30 + over_30 + never > 1)
            {
                var pieChart = Graphics.AddPieChart3D(IL8N.IL8NHelper._getstring(category, "S37", "Users Last Login") + " - " + Utility.GetComputerShortName(domain.name), new string[] { IL8N.IL8NHelper._getstring(category, "S39", "Within 30 Days"), IL8N.IL8NHelper._getstring(category, "S40", "Over 30 Days"), IL8N.IL8NHelper._getstring(category, "S41", "Never") }, new double[] { last_30, over_30, never });
                userCharts.Add(pieChart);
            }

            book.Sheets.Add(sheet);
        }
        #endregion

        #region Workgroup Users
        public static void WorkgroupUsers(Workbook book, AssessmentData data, SqlDomain domain)
        {
            // Local accounts are read per domain, and an empty list adds no sheet. The loop
            // indexes the list directly, so max_rows must not exceed users.Count.
            var users = data.GetLocalAccountsForDomain(domain.id);
            if (users.Count < 1) return;
            int max_rows = GetMaxRows(users.Count);

            Worksheet sheet = null;
            sheet = CreateWorksheet((IL8N.IL8NHelper._getstring(category, "S17", "Users")) + "-" + Utility.GetComputerShortName(domain.name));
            int row = 1;
            // Headers
            AddToSheet(ref sheet, row++, new string[] {
                IL8N.IL8NHelper._getstring(category, "S162", "Computer Name"),
                IL8N.IL8NHelper._getstring(category, "S173", "Username"),
                IL8N.IL8NHelper._getstring(category, "S174", "Display Name"),
                IL8N.IL8NHelper._getstring(category, "S13", "Enabled"),
                IL8N.IL8NHelper._getstring(category, "S449", "Groups"),
                IL8N.IL8NHelper._getstring(category, "S166", "Last Login") }, _formatHeader);

            var passwordSettings = data.GetPasswordSettings(domain.id);

            // Data
            int last_30 = 0;
            int over_30 = 0;
            int never = 0;
            for (int i = 0; i < max_rows; i++)
            {
                LocalAccount u = users[i];

                // The enabled text here is "True" or "False". The status column is built
                // separately at the row write from Lockout and Disabled.
                string enabled = u.Disabled ? "False" : "True";
                string last_login = "";

                try
                {
                    last_login = AssessmentData.GetDateStringOrNever(u.LastLogon.ToString());
                }
                catch (Exception e)
                {
                    ReportLogger.Log("Error getting last login: " + e);
                }

                CellFormat cf = _formatLeft;
                CellFormat ll = _formatLeft;
                CellFormat pne = _formatLeft;


                if (i % 2 == 1)
                {
                    cf = _formatAlt;
                    ll = _formatAlt;
                    pne = _formatAlt;
                    if (enabled == "disabled") cf = _formatAltFade;
                }
                else
                {
                    if (enabled == "disabled") cf = _formatFade;
                }
                if (Utility.IsNeverDateString(last_login))
                {
                    ll = _formatLeftRedBold;
                    if (i % 2 == 1) ll = _formatAltRedBold;
                }
                else
                {
                    try
                    {
                        var runDate = _runDate;
                        if (runDate.Year < 2000) runDate = System.DateTime.Now;
                        // A last login more than 30 days before the run date counts as over 30
                        // days and turns red bold. Otherwise it counts as within 30 days, and an
                        // exception counts as never.
                        if (runDate > u.LastLogon.AddDays(30))
                        {
                            over_30++;
                            ll = _formatLeftRedBold;
                            if (i % 2 == 1) ll = _formatAltRedBold;
                        }
                        else last_30++;
                    }
                    catch
                    {
                        never++;
                        ll = _formatLeftRedBold;
                        if (i % 2 == 1) ll = _formatAltRedBold;
                    }
                }

                // Disabled accounts fade every cell in the row, including any red last-login
                // format set above.
                if (u.Disabled)
                {
                    if (i % 2 == 1)
                    {
                        cf = _formatAltFade;
                        ll = _formatAltFade;
                        pne = _formatAltFade;
                    }
                    else
                    {
                        cf = _formatFade;
                        ll = _formatFade;
                        pne = _formatFade;
                    }
                }
                try
                {
                    // Because this runs after the fade, a last login 30 or more days before the
                    // assessment run date turns the cell red bold even for disabled accounts.
                    if (((data.runDate - u.LastLogon).TotalDays < 30))
                    {
                    }
                    else
                    {
                        ll = _formatLeftRedBold;
                        if (i % 2 == 1) ll = _formatAltRedBold;
                    }
                }
                catch (Exception e)
                {
                }

                // The computer details are fetched per row to fill the Computer Name column.
                Computer c = data.GetComputerDetails(u.ComputerId, ComputerParts.Base);
                // Status is "expired" for a locked-out account, then "disabled" or "enabled".
                // Lockout takes precedence over Disabled.
                AddToSheet(ref sheet, row++, new string[] { c.Name, u.Name, u.FullName, u.Lockout ? "expired" : u.Disabled ? "disabled" : "enabled",
                    u.Groups, last_login },
                    new CellFormat[] { cf, cf, cf, cf, cf, ll });
            }

            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 30, 30, 30, 30, 30, 30 });

            if (last_30 + over_30 + never > 1)
            {
                var pieChart = Graphics.AddPieChart3D(IL8N.IL8NHelper._getstring(category, "S37", "Users Last Login") + " - " + Utility.GetComputerShortName(domain.name), new string[] { IL8N.IL8NHelper._getstring(category, "S39", "Within 30 Days"), IL8N.IL8NHelper._getstring(category, "S40", "Over 30 Days"), IL8N.IL8NHelper._getstring(category, "S41", "Never") }, new double[] { last_30, over_30, never });
                userCharts.Add(pieChart);
            }

            book.Sheets.Add(sheet);
        }
        #endregion

        #region Security Groups
        public static void SecurityGroups(Workbook book, AssessmentData data, SqlDomain domain)
        {
            var groups = data.GetGroupsWithMembersData(domain.id);
            if (groups.Count == 0) return;

            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S21", "Security Groups") + "-" + Utility.GetComputerShortName(domain.name));
            int row = 1;
            // The Description column depends only on whether the first group has a description.
            // Later groups' descriptions still print when the column exists.
            bool descriptions = false;
            if (groups.Count > 0)
            {
                if (groups[0].hasDescription)
                {
                    descriptions = true;
                }
            }
            if (descriptions)
            {
                // The header is written through the alignment overload, centered across its cells
                // rather than with the header cell format.
                AddToSheet(ref sheet, row++, new string[] { IL8N.IL8NHelper._getstring(category, "S44", "Group Name"), IL8N.IL8NHelper._getstring(category, "S43", "Members"), IL8N.IL8NHelper._getstring(category, "S3", "Description") }, new HorizontalAlignment[] { HorizontalAlignment.CenterContinuous, HorizontalAlignment.CenterContinuous, HorizontalAlignment.CenterContinuous }, true, false, true);
            }
            else
            {
                AddToSheet(ref sheet, row++, new string[] { IL8N.IL8NHelper._getstring(category, "S44", "Group Name"), IL8N.IL8NHelper._getstring(category, "S43", "Members") }, new HorizontalAlignment[] { HorizontalAlignment.CenterContinuous, HorizontalAlignment.CenterContinuous }, true, false, true);
            }

            int max_rows = GetMaxRows(groups.Count);
            for (int i = 0; i < groups.Count; i++)
            {
                CachedGroupWithData group = groups[i];
                var names = string.Empty;
                // The member list and the group's display name both come from the helper, through
                // the return value and the out parameter. The members are joined with line breaks
                // into a single cell.
                List<string> MemberList = GetSecurityGroupMembers(data, domain, group, out names);
                string memberDisplayString = String.Join(Environment.NewLine, MemberList);

                CellFormat format = _formatLeft;
                // Banding uses the sheet row rather than the loop index. Data starts at row 2, so
                // the first group gets the plain format and odd rows get the alternate one.
                if (row % 2 == 1)
                    format = _formatAlt;
                if (descriptions)
                {
                    AddToSheet(ref sheet, row++, new string[] { names, memberDisplayString, group.description }, format);
                    // Column widths of 40, 80 and 40 are reapplied on every row. The member column
                    // is the widest because it holds one member per line.
                    SetColumnWidths(ref sheet, new int[] { 1, 2, 3 }, new int[] { 40, 80, 40 });
                }
                else
                {
                    AddToSheet(ref sheet, row++, new string[] { names, memberDisplayString }, format);
                    SetColumnWidths(ref sheet, new int[] { 1, 2 }, new int[] { 40, 80 });
                }
            }

            book.Sheets.Add(sheet);
        }
        #endregion
    }
}
