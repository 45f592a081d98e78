/*
 * Builds Word tables for the cloud assessment report from dictionaries keyed by object id, and
 * fills those dictionaries from SQL queries on a CloudData database. Each Populate method runs one
 * query and copies one column per dictionary, keyed by id, keeping the first row seen for each id.
 * It then replaces the display-name dictionary with a copy sorted by value. Each Get...Table
 * method walks the display-name dictionary's keys, looks each key up in the other dictionaries,
 * and passes header/width pairs, rows and column alignments to GetFastTable, or to its modernized
 * variant when OfficeWordAPIUtil.ReportModernizationEnabled is set. ReplaceBySavedServices
 * separately maps an application name to a product name through tab-separated regex entries.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word.Properties;
using Independentsoft.Office.Word.Enums;
using System.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using static NetworkAssessment.Reports.Util.ReportModernUtil;
using System.Web.Util;
using NLog.Targets;
using System.Text.RegularExpressions;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Builds the applications table with one row per id in idDisplayNameDict; every other
        /// dictionary is looked up by that same id, and reportStyle is used only to format client
        /// secret expiry values.
        /// </summary>
        public static Table GetApplicationsTable(Dictionary<string, string> idDisplayNameDict, Dictionary<string, string> idAppIdDict, Dictionary<string, string> idCreateDateDict, Dictionary<string, string> idPublisherDict, Dictionary<string, string> idSignInAudienceDict, Dictionary<string, string> idIsFallbackDict, Dictionary<string, string> idPublicClientDict, Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> idInfoUrls, Dictionary<string, string> idClientSecretExpiresRawDict, style.IReportStyle reportStyle)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            List<KeyValuePair<string, int>> tableHeaders = new List<KeyValuePair<string, int>>();
            // The client secret column is added only when at least one expiry value exists, and
            // the widths shrink so both layouts total 100: 12 + 8×11 = 100 with nine columns, and
            // 14 + 14 + 6×12 = 100 with eight.
            if (idClientSecretExpiresRawDict.Count > 0)
            {
                tableHeaders = new List<KeyValuePair<string, int>>
                {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S112", "Display Name"), 12),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S189", "App ID"), 11),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S190", "Create Date"), 11),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S191", "Publisher Domain"), 11),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S192", "Sign In Audience"), 11),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S193", "Is Fallback Public Client"), 11),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S194", "Public Client"), 11),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S390", "Information URLs"), 11),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S390000", "Client Secret Expires"), 11),
                };
            }
            else
            {
                tableHeaders = new List<KeyValuePair<string, int>>
                {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S112", "Display Name"), 14),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S189", "App ID"), 14),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S190", "Create Date"), 12),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S191", "Publisher Domain"), 12),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S192", "Sign In Audience"), 12),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S193", "Is Fallback Public Client"), 12),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S194", "Public Client"), 12),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S390", "Information URLs"), 12),
                };
            }

            // Rows hold objects rather than strings because the Information URLs cell can be a
            // Paragraph of hyperlinks instead of plain text.
            List<List<object>> tableValues = new List<List<object>>();
            // Row membership and order come from idDisplayNameDict's keys alone, so an id present
            // only in another dictionary never gets a row.
            foreach (string key in idDisplayNameDict.Keys)
            {
                string displayName = GetValueIfDictContainsKey(key, idDisplayNameDict);
                string appId = GetValueIfDictContainsKey(key, idAppIdDict);
                string createDate = GetValueIfDictContainsKey(key, idCreateDateDict);
                string publisher = GetValueIfDictContainsKey(key, idPublisherDict);
                string signInAudience = GetValueIfDictContainsKey(key, idSignInAudienceDict);
                string isFallback = GetValueIfDictContainsKey(key, idIsFallbackDict);
                string publicClient = GetValueIfDictContainsKey(key, idPublicClientDict);

                // Cells are added in header order, so a new column has to be inserted at the same
                // position in tableHeaders, in this row and in columnAlignments.
                List<object> row = new List<object>();
                row.Add(displayName);
                row.Add(appId);
                row.Add(createDate);
                row.Add(publisher);
                row.Add(signInAudience);
                row.Add(isFallback);
                row.Add(publicClient);

                // An id with no URL dictionary, or whose URLs are all empty, still gets an empty
                // string so the row keeps a cell under Information URLs.
                if (idInfoUrls.ContainsKey(key))
                {
                    Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string> urlDict = idInfoUrls[key];
                    Paragraph p = new Paragraph();
                    bool somethingAdded = AddUrlRuns(p, MicrosoftCloudReportHelperNA.ApplicationInfoUrlType.LogoUrl, IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S391", "Logo URL:"), urlDict);
                    // The non-short-circuit |= calls AddUrlRuns for every URL type even after one
                    // has succeeded; with || only the first non-empty URL would be written.
                    // Bullets always appear in this fixed order: logo, marketing, privacy,
                    // support, terms.
                    somethingAdded |= AddUrlRuns(p, MicrosoftCloudReportHelperNA.ApplicationInfoUrlType.MarketingUrl, IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S392", "Marketing URL:"), urlDict);
                    somethingAdded |= AddUrlRuns(p, MicrosoftCloudReportHelperNA.ApplicationInfoUrlType.PrivacyStatementUrl, IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S393", "Privacy URL:"), urlDict);
                    somethingAdded |= AddUrlRuns(p, MicrosoftCloudReportHelperNA.ApplicationInfoUrlType.SupportUrl, IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S394", "Support URL:"), urlDict);
                    somethingAdded |= AddUrlRuns(p, MicrosoftCloudReportHelperNA.ApplicationInfoUrlType.TermsOfServiceUrl, IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S395", "Terms of Service URL:"), urlDict);
                    if (somethingAdded)
                        row.Add(p);
                    else
                        row.Add("");
                }
                else
                {
                    row.Add("");
                }

                // This is the same check that chose the headers, so a row has nine cells exactly
                // when the header has nine columns.
                if (idClientSecretExpiresRawDict.Count > 0)
                {
                    string expiredDate = "";
                    // An id without an expiry entry gets an empty cell; otherwise the raw value
                    // goes through the report style's time-zone date formatting.
                    if(idClientSecretExpiresRawDict.ContainsKey(key))
                    {
                        string raw = GetValueIfDictContainsKey(key, idClientSecretExpiresRawDict);
                        expiredDate = reportStyle.GetDateFormattedWithTimeZone(raw);
                    }
                    row.Add(expiredDate);
                }

                tableValues.Add(row);
            }

            List<HorizontalAlignmentType> columnAlignments = new List<HorizontalAlignmentType>
            {
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left,
            };
            // The builder is picked by the global modernization flag; the table created at the top
            // of the method is replaced by the builder's result.
            table = OfficeWordAPIUtil.ReportModernizationEnabled ? GetFastTableReportModernization(tableHeaders, tableValues, true, true, false, false, columnAlignments) : GetFastTable(tableHeaders, tableValues, true, true, false, false, columnAlignments);
            return table;
        }

        /// <summary>
        /// Appends one bulleted line for a single URL type to p: a bullet, two spaces, the label,
        /// one space, then a hyperlink whose visible text and target are both the URL. It returns
        /// false without touching p when the URL is null or empty, which lets the caller choose
        /// between the paragraph and an empty cell.
        /// </summary>
        private static bool AddUrlRuns(Paragraph p, MicrosoftCloudReportHelperNA.ApplicationInfoUrlType type, string label, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string> urls)
        {
            string value = GetValueIfDictContainsKey(type, urls);

            if (!string.IsNullOrEmpty(value))
            {
                p.Add(OfficeWordAPIUtil.GetBulletRun());
                Run run = new Run("  ");
                p.Add(run);
                Run run2 = new Run(label);
                p.Add(run2);
                Run run3 = new Run(" ");
                p.Add(run3);
                Hyperlink h = new Hyperlink();
                Run run4 = new Run($"{value}");
                // The text-wrapping break ends the line after each URL, so the next bullet starts
                // on its own line within the same cell.
                run4.Color = new RunContentColor(OfficeWordAPIUtil.HyperLinkColor);
                run4.AddBreak(BreakType.TextWrapping);
                h.Add(run4);
                h.Target = value;
                p.Add(h);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps an application name to a product name using saved service lines. The first entry
        /// whose pattern matches anywhere in the name, ignoring case, decides the result, and the
        /// original name is returned when no entry matches.
        /// </summary>
        public static string ReplaceBySavedServices(string[] savedServices, string origApplicationName)
        {
            foreach (string savedService in savedServices)
            {
                // Each line is trimmed and then split on tabs, and it must yield exactly four
                // fields: product codes, service name, pattern and product name. Because trimming
                // also strips edge tabs, "\tSvc\tfoo\tFoo" becomes three fields and is skipped.
                // For example, "P1\tSvc\tfoo\tFoo Suite" with the name "My FOO Tool" returns "Foo
                // Suite".
                string[] temp = savedService.Trim().Split('\t');
                if (temp.Length != 4)
                {
                    continue;
                }

                var item = new SqlDetectByServiceEntry();
                item.productCodes = temp[0].Trim();
                item.serviceName = temp[1].Trim();
                string regex = temp[2].Trim();
                item.productName = temp[3].Trim();
                item.regex = null;
                try
                {
                    // An empty pattern leaves regex null, so that entry can never match and the
                    // loop moves on to the next line.
                    if (regex != "")
                        item.regex = new System.Text.RegularExpressions.Regex(regex, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                }
                catch
                {
                    // A pattern that fails to compile ends the whole search and returns the
                    // original name, without trying any later entries.
                    return origApplicationName;
                }

                if (item.regex != null)
                {
                    try
                    {
                        // The match is unanchored, so the pattern only has to occur somewhere in
                        // the name; any exception while matching also returns the original name.
                        Match m = item.regex.Match(origApplicationName);
                        if (m.Success)
                        {
                            return item.productName;
                        }
                    }
                    catch (Exception)
                    {
                        // Return the original value
                        return origApplicationName;
                    }
                }
            }
            return origApplicationName;
        }

        /// <summary>
        /// Fills four dictionaries from the Application, Web and RedirectUris tables. They are
        /// passed by ref because idDisplayNameDict is swapped for a new sorted instance at the end.
        /// When data is null, nothing is read and the dictionaries are left as they were.
        /// </summary>
        public static void PopulateWebUrlsTable(CloudData data, ref Dictionary<string, string> idDisplayNameDict, ref Dictionary<string, string> idHomeUrlDict, ref Dictionary<string, string> idRedirectUriDict, ref Dictionary<string, string> idLogoutUrlDict)
        {
            if (data != null)
            {
                // The outer catch swallows failures of the query or the loop, leaving the
                // dictionaries holding whatever was added before the failure.
                try
                {
                    DataTable dt = new DataTable();
                    // The INNER JOIN keeps only applications that have a Web row. The LEFT JOIN
                    // yields one row per redirect URI, or a single row with no redirect value when
                    // an application has none.
                    string sql = @"SELECT Application.id, Application.displayname, Web.homepageurl, RedirectUris.redirecturis, web.logouturl
                                                FROM ((Application 
                                                INNER JOIN Web on application.id=Web.parentid)
                                                LEFT JOIN RedirectUris on Web.id=RedirectUris.parentid)";
                    var result = data.db.GetDataTable(sql, ref dt);

                    foreach (DataRow row in dt.Rows)
                    {
                        // A row that throws is skipped silently; an exception after some adds
                        // leaves that id in the earlier dictionaries only.
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(row, "Id");
                            string displayName = SQLiteDatabase.GetStringFromDataRow(row, "DisplayName");
                            string homePageUrl = SQLiteDatabase.GetStringFromDataRow(row, "HomePageUrl");
                            string redirectUris = SQLiteDatabase.GetStringFromDataRow(row, "RedirectUris");
                            string logoutUrl = SQLiteDatabase.GetStringFromDataRow(row, "LogoutUrl");

                            // The ContainsKey guards keep the first row seen for each id. When an
                            // application has several redirect URI rows, only the first row's
                            // value is stored, and ids already present from an earlier call are
                            // not overwritten.
                            if (!idDisplayNameDict.ContainsKey(id))
                            {
                                idDisplayNameDict.Add(id, displayName);
                            }
                            if (!idHomeUrlDict.ContainsKey(id))
                            {
                                idHomeUrlDict.Add(id, homePageUrl);
                            }
                            if (!idRedirectUriDict.ContainsKey(id))
                            {
                                idRedirectUriDict.Add(id, redirectUris);
                            }
                            if (!idLogoutUrlDict.ContainsKey(id))
                            {
                                idLogoutUrlDict.Add(id, logoutUrl);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Sort idDisplayNameDict for easy viewing in the report
                    try
                    {
                        // OrderBy is stable, so equal display names keep their query order. The
                        // sorted copy is assigned through the ref parameter, so the caller's
                        // variable ends up pointing at the new dictionary, whose keys then set the
                        // table row order. The other dictionaries are only looked up by key and do
                        // not need sorting.
                        var orderedDictionary = idDisplayNameDict.OrderBy(x => x.Value);
                        idDisplayNameDict = orderedDictionary.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Builds the web URLs table from the dictionaries filled by PopulateWebUrlsTable. The
        /// column widths 12, 14, 16 and 12 give Redirect URIs the most room.
        /// </summary>
        public static Table GetWebUrlsTable(Dictionary<string, string> idDisplayNameDict, Dictionary<string, string> idHomeUrlDict, Dictionary<string, string> idRedirectUriDict, Dictionary<string, string> idLogoutUrlDict)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            List<KeyValuePair<string, int>> tableHeaders = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S195", "Application"), 12),
                new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S196", "Home Page URL"), 14),
                new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S197", "Redirect URIs"), 16),
                new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S198", "Logout URL"), 12)
            };

            List<List<string>> tableValues = new List<List<string>>();
            foreach (string key in idDisplayNameDict.Keys)
            {
                // Get values
                string displayName = GetValueIfDictContainsKey(key, idDisplayNameDict);
                string homeUrl = GetValueIfDictContainsKey(key, idHomeUrlDict);
                string redirectUris = GetValueIfDictContainsKey(key, idRedirectUriDict);
                string logoutUrl = GetValueIfDictContainsKey(key, idLogoutUrlDict);

                // Filter out rows that have no URLs, since most applications will not have any of these inputs set on them
                if (string.IsNullOrEmpty(homeUrl) && string.IsNullOrEmpty(redirectUris) && string.IsNullOrEmpty(logoutUrl))
                {
                    // For example, an id with display name "App A" and three empty URL values is
                    // skipped, even though it is in idDisplayNameDict.
                    continue;
                }

                // Create row
                List<string> row = new List<string>();
                // The four cells follow the header order: display name, home page, redirect URIs,
                // logout.
                row.Add(displayName);
                row.Add(homeUrl);
                row.Add(redirectUris);
                row.Add(logoutUrl);
                tableValues.Add(row);
            }

            List<HorizontalAlignmentType> columnAlignments = new List<HorizontalAlignmentType>
            {
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left
            };
            // The builder is chosen the same way as for the applications table, replacing the
            // table created at the top.
            table = OfficeWordAPIUtil.ReportModernizationEnabled ? GetFastTableReportModernization(tableHeaders, tableValues, true, true, false, false, columnAlignments) : GetFastTable(tableHeaders, tableValues, true, true, false, false, columnAlignments);
            return table;
        }

        /// <summary>
        /// Fills five dictionaries from every orgcontact row, keyed by the contact id. It uses the
        /// same pattern as PopulateWebUrlsTable: the first row wins, failing rows are skipped, and
        /// the display-name dictionary is replaced by a sorted copy through ref.
        /// </summary>
        public static void PopulateOrgContactsTable(CloudData data, ref Dictionary<string, string> idDisplayNameDict, ref Dictionary<string, string> idMailDict, ref Dictionary<string, string> idMailNicknameDict, ref Dictionary<string, string> idGivenNameDict, ref Dictionary<string, string> idSurnameDict)
        {
            if (data != null)
            {
                try
                {
                    DataTable dt = new DataTable();
                    // Columns are read by name, so the column order of orgcontact does not affect
                    // which value goes into which dictionary.
                    string sql = @"select * from orgcontact";
                    var result = data.db.GetDataTable(sql, ref dt);

                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                            string displayName = SQLiteDatabase.GetStringFromDataRow(row, "DisplayName");
                            string mail = SQLiteDatabase.GetStringFromDataRow(row, "Mail");
                            string mailNickname = SQLiteDatabase.GetStringFromDataRow(row, "MailNickname");
                            string givenName = SQLiteDatabase.GetStringFromDataRow(row, "GivenName");
                            string surName = SQLiteDatabase.GetStringFromDataRow(row, "Surname");


                            // Guards keep the first value for an id and leave entries from earlier
                            // calls untouched.
                            if (!idDisplayNameDict.ContainsKey(id))
                            {
                                idDisplayNameDict.Add(id, displayName);
                            }
                            if (!idMailDict.ContainsKey(id))
                            {
                                idMailDict.Add(id, mail);
                            }
                            if (!idMailNicknameDict.ContainsKey(id))
                            {
                                idMailNicknameDict.Add(id, mailNickname);
                            }
                            if (!idGivenNameDict.ContainsKey(id))
                            {
                                idGivenNameDict.Add(id, givenName);
                            }
                            if (!idSurnameDict.ContainsKey(id))
                            {
                                idSurnameDict.Add(id, surName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Sort idDisplayNameDict for easy viewing in the report
                    try
                    {
                        var orderedDictionary = idDisplayNameDict.OrderBy(x => x.Value);
                        // Sorting by display name sets the row order of GetOrgContactsTable, which
                        // enumerates these keys.
                        idDisplayNameDict = orderedDictionary.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception)
                    {
                    }

                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Unlike the web URLs table, every id in idDisplayNameDict becomes a row, even when mail,
        /// nickname, given name and surname are all empty. The five columns get equal widths of 10.
        /// </summary>
        public static Table GetOrgContactsTable(Dictionary<string, string> idDisplayNameDict, Dictionary<string, string> idMailDict, Dictionary<string, string> idMailNicknameDict, Dictionary<string, string> idGivenNameDict, Dictionary<string, string> idSurnameDict)
        {

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            List<KeyValuePair<string, int>> tableHeaders = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S112", "Display Name"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S120", "Mail"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S201", "Mail Nickname"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S117", "Given Name"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S118", "Surname"), 10)
            };

            List<List<string>> tableValues = new List<List<string>>();
            // The other four dictionaries are looked up by the display-name key, so a contact
            // missing from one of them still produces a full five-cell row.
            foreach (string key in idDisplayNameDict.Keys)
            {
                // Get values
                string displayName = GetValueIfDictContainsKey(key, idDisplayNameDict);
                string mail = GetValueIfDictContainsKey(key, idMailDict);
                string mailNickname = GetValueIfDictContainsKey(key, idMailNicknameDict);
                string givenName = GetValueIfDictContainsKey(key, idGivenNameDict);
                string surname = GetValueIfDictContainsKey(key, idSurnameDict);

                // Create row
                List<string> row = new List<string>();
                row.Add(displayName);
                row.Add(mail);
                row.Add(mailNickname);
                row.Add(givenName);
                row.Add(surname);

                tableValues.Add(row);
            }

            List<HorizontalAlignmentType> columnAlignments = new List<HorizontalAlignmentType>
            {
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left
            };
            // The same builder choice as the other tables, except that the second boolean argument
            // is false here.
            table = OfficeWordAPIUtil.ReportModernizationEnabled ? GetFastTableReportModernization(tableHeaders, tableValues, true, false, false, false, columnAlignments) : GetFastTable(tableHeaders, tableValues, true, false, false, false, columnAlignments);
            return table;
        }

        /// <summary>
        /// Fills five dictionaries with one entry per distinct proxy address row, using owner
        /// details from the group when present and from the org contact otherwise.
        /// </summary>
        public static void PopulateProxyAddressesTable(CloudData data, ref Dictionary<string, string> idLabelDict, ref Dictionary<string, string> idDisplayNameDict, ref Dictionary<string, string> idDescriptionDict, ref Dictionary<string, string> idMailDict, ref Dictionary<string, string> idProxyAddressDict)
        {
            if (data != null)
            {
                try
                {
                    DataTable dt = new DataTable();
                    // Both LEFT JOINs keep proxy address rows whose parent id matches neither a
                    // group nor a contact, so those rows carry a label and addresses with empty
                    // owner fields. DISTINCT drops a row only when every selected column equals
                    // another row's.
                    string sql = @"SELECT distinct proxyaddresses.label, proxyaddresses.parentid, proxyaddresses.proxyaddresses, orgcontact.displayname AS OrgDisplayName, orgcontact.mail AS OrgMail, _group.displayname AS GroupDisplayName, _group.description, _group.mail AS GroupMail
                                                FROM ((proxyaddresses
                                                LEFT JOIN orgcontact ON proxyaddresses.parentid = orgcontact.id)
                                                LEFT JOIN _group ON proxyaddresses.parentid = _group.id)";
                    var result = data.db.GetDataTable(sql, ref dt);

                    // Use a running counter starting at 1 as the id of each row
                    int i = 1;
                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            // Counter ids make every row's key unique, so the ContainsKey guards
                            // below never skip a row in a fresh set of dictionaries. The counter
                            // is incremented before any field is read, so a row that throws leaves
                            // a gap: if the second row fails, the stored ids are "1" and "3".
                            string id = i.ToString();
                            i++;
                            string label = SQLiteDatabase.GetStringFromDataRow(row, "Label");

                            // Provide Group information first, and then Org Contact if Group info is falsy
                            string groupDisplayName = SQLiteDatabase.GetStringFromDataRow(row, "GroupDisplayName");
                            // A row whose group display name is null or empty takes the org
                            // contact's display name instead.
                            if (string.IsNullOrEmpty(groupDisplayName))
                            {
                                groupDisplayName = SQLiteDatabase.GetStringFromDataRow(row, "OrgDisplayName");
                            }
                            // Description comes only from the group, since the query selects no
                            // contact description; contact-owned rows get an empty description.
                            string groupDescription = SQLiteDatabase.GetStringFromDataRow(row, "Description");
                            string groupMail = SQLiteDatabase.GetStringFromDataRow(row, "GroupMail");
                            // Mail uses the same group-first fallback as the display name, taking
                            // the contact's mail when the group mail is empty.
                            if (string.IsNullOrEmpty(groupMail))
                            {
                                groupMail = SQLiteDatabase.GetStringFromDataRow(row, "OrgMail");
                            }
                            string proxyAddresses = SQLiteDatabase.GetStringFromDataRow(row, "ProxyAddresses");


                            // Every value is stored under the same counter id, which ties the five
                            // dictionaries into one logical row for the table builder.
                            if (!idLabelDict.ContainsKey(id))
                            {
                                idLabelDict.Add(id, label);
                            }
                            if (!idDisplayNameDict.ContainsKey(id))
                            {
                                idDisplayNameDict.Add(id, groupDisplayName);
                            }
                            if (!idDescriptionDict.ContainsKey(id))
                            {
                                idDescriptionDict.Add(id, groupDescription);
                            }
                            if (!idMailDict.ContainsKey(id))
                            {
                                idMailDict.Add(id, groupMail);
                            }
                            if (!idProxyAddressDict.ContainsKey(id))
                            {
                                idProxyAddressDict.Add(id, proxyAddresses);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Sort idDisplayNameDict for easy viewing in the report
                    try
                    {
                        // Rows are sorted by owner name, not by the numeric ids, so the table's
                        // row order follows display names while keys like "10" and "2" stay as
                        // plain strings.
                        var orderedDictionary = idDisplayNameDict.OrderBy(x => x.Value);
                        idDisplayNameDict = orderedDictionary.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                }
            }
        }


    }
}
