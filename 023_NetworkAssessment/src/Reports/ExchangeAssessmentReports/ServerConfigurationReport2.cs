/*
 * Builds a landscape Word report of Exchange server configuration from an ExchangeAssessment2
 * instance and writes it to a stream, or returns it as a byte array. GenerateDocument sets the
 * thread culture, page layout, styles, header, footer and cover, then writes a table of contents
 * and calls MainSection. MainSection first fills a static edition lookup and then writes six
 * bookmarked, numbered sections, each produced by its own section method. Most section methods
 * pass lists of sorted string dictionaries to AddGenericPropertyTable, which tags each entry with
 * its server edition and writes a caption plus a two-column property table through AddRowsToTable.
 * The bookmark names and numbering in TableOfContents must stay in step with MainSection, and the
 * edition lookup must be filled before any section method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using System.Data.SqlClient;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using System.IO;
using MindFusion.Charting;
using System.Drawing;
using System.Drawing.Imaging;
using MindFusion.Charting.WinForms;
using System.Windows.Forms;
using Table = Independentsoft.Office.Word.Tables.Table;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Color = Independentsoft.Office.Word.Color;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.style;
using NetworkAssessment.Exchange2;
using NetworkAssessment.IL8N;
using Independentsoft.Office.Word.Annotations;
using Independentsoft.Office.Word.Comments;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// All members are static, so the report style, hyperlink map and edition lookup live on
    /// between calls and are shared by every report built in the process.
    /// </summary>
    public class ServerConfigurationReport2
    {
        private static IL8NHelper _il8nHelper = new IL8NHelper();
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call here, together with a
        /// key such as "S5" and the English fallback text.
        /// </summary>
        private static string category = @"Exchange Server Configuration Report";

        /// <summary>
        /// Assigned at the start of each GenerateDocument call and used there for page size, header
        /// padding, header, footer and cover; the section methods take the style as a parameter
        /// instead.
        /// </summary>
        private static IReportStyle _reportStyle = null;

        public static int id = 1;

        #region Constants

        #region Colors

        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));

        public static string _defaultFontName = "Calibri";

        public static int _spacesBetweenSections = 4;

        public static Color _black = new Color(System.Drawing.Color.Black);

        public static int tableFontSize = 18;
        #endregion
        #region Drawling Constants

        /// <summary>
        /// Cleared at the start of MainSection so entries do not carry over from an earlier report.
        /// </summary>
        public static Dictionary<string, string> hyperlinks = new Dictionary<string, string>();

        #endregion
        #endregion

        /// <summary>
        /// Buffers the report in memory; because GenerateDocument catches its own exceptions, a
        /// failed run still returns whatever bytes were written before the failure, which may be
        /// none.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            MemoryStream outMemoryStream = new MemoryStream();

            GenerateDocument(theme, reportStyle, outMemoryStream, data);

            return outMemoryStream.ToArray();
        }

        /// <summary>
        /// Steps run in a fixed order: culture, page section, styles, header and footer, cover,
        /// page break, table of contents, main sections, then save. Every paragraph is appended to
        /// the end of the body, so reordering these calls reorders the document.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
        {            
            _reportStyle = reportStyle;

            #region Setup Page Margins

            int pageMargin = 151;

            _reportStyle.HeaderPadding = pageMargin;

            #endregion

            // Saved so the finally block can restore it; the culture set below governs
            // double.TryParse and the "f" format in ConvertStringToDecimalPlaces, so size columns
            // follow the assessment's locale.
            System.Globalization.CultureInfo lastCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle.IsLandscape = true;  // Remove this line to have the default Portrait layout

            try
            {
                // A null or empty Culture falls back to en-US; a name CultureInfo does not
                // recognise throws, which lands in the catch below, and no document is saved.
                if (String.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);


                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs _graphUtil = new ChartsAndGraphs(theme);
                WordDocument word = new WordDocument();

                var pageMargins = OfficeWordAPIUtil.Margins;

                // The landscape page size matches IsLandscape set above; both must change together
                // to switch to portrait.
                Section section = new Section
                {
                    PageMargins = pageMargins,
                    PageSize = _reportStyle.GetLandscapePageSize()
                };

                word.Body.Section = section;

                // Styles are installed before any content because later calls refer to the
                // "Heading 1", "Heading 2" and "Normal" style names.
                word.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                string reportTitle = IL8NHelper._getstring(category, "S1", "Exchange Assessment");
                string reportName = IL8NHelper._getstring(category, "S2", "Exchange Server Configuration Report");

                // The title and report name are stored on the style before the header, footer and
                // cover calls that follow use it.
                _reportStyle.ReportName = new List<string> { reportTitle, reportName };

                string cover_Text_1 = IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT");

                _reportStyle.SetHeadersAndFootersReportModernization(word, reportName, cover_Text_1, reportStyle, theme);

                _reportStyle.AddCoverTable(word);

                OfficeWordAPIUtil.AddPageBreak(word);

                TableOfContents(word, data);

                MainSection(word, data, reportStyle);

                // Only reached when every earlier step succeeds; nothing is written to outStream
                // before this point.
                word.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is written to the console and not rethrown, so callers see no
                // error, only an empty or short output.
                Console.WriteLine(e);
            }
            finally
            {
                // Runs on success and failure alike, so the thread's culture never stays changed
                // after the call.
                System.Threading.Thread.CurrentThread.CurrentCulture = lastCulture;
            }
        }

        /// <summary>
        /// Writes the table of contents as a manual list of hyperlinks to bookmarks, styled one of
        /// two ways depending on ReportModernizationEnabled.
        /// </summary>
        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                //Add Title Style Table of Contents
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Numbering starts at 1 and runs through 6 in the same order as sectionCount in
                // MainSection, and each bookmark name must equal an AddBookmark name there, or the
                // entry and its heading no longer match.
                int count = 1;
                //Add Table of contents manually
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("BasicServerSettings", IL8NHelper._getstring(category, "S5", "Basic Server Settings"), count++, doc, null, null);
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("MailRouting", IL8NHelper._getstring(category, "S6", "Mail Routing"), count++, doc, null, null);
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ExchangeCertificates", IL8NHelper._getstring(category, "S7", "Exchange Certificates"), count++, doc, null, null);
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ExternalClientAccess", IL8NHelper._getstring(category, "S8", "External Client Access"), count++, doc, null, null);
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("InternalClientAccess", IL8NHelper._getstring(category, "S9", "Internal Client Access"), count++, doc, null, null);
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("MailboxServerArchitecture", IL8NHelper._getstring(category, "S10", "Mailbox Server Architecture"), count++, doc, null, null);

                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                //Add Title Style Table of Contents
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // This branch puts the number into the link text itself as a "1 - " style prefix,
                // while the other branch passes the count as its own argument.
                int count = 1;
                //Add Table of contents manually
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BasicServerSettings", IL8NHelper._getstring(category, "S5", "Basic Server Settings"), (count++).ToString() + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MailRouting", IL8NHelper._getstring(category, "S6", "Mail Routing"), (count++).ToString() + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeCertificates", IL8NHelper._getstring(category, "S7", "Exchange Certificates"), (count++).ToString() + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalClientAccess", IL8NHelper._getstring(category, "S8", "External Client Access"), (count++).ToString() + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("InternalClientAccess", IL8NHelper._getstring(category, "S9", "Internal Client Access"), (count++).ToString() + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MailboxServerArchitecture", IL8NHelper._getstring(category, "S10", "Mailbox Server Architecture"), (count++).ToString() + " - ", doc);

                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Maps any identifier form of a server (name, FQDN, GUID and so on) to its Edition value;
        /// keys compare case-insensitively under invariant rules, so "EX01" and "ex01" find the
        /// same entry.
        /// </summary>
        private static Dictionary<string, string> exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// For each server that has an Edition, registers that edition under each identifier key it
        /// carries. Example: {Name "EX01", Fqdn "ex01.corp.local", Edition "Standard"} adds two
        /// keys, both mapping to "Standard". A later server with the same identifier overwrites the
        /// earlier value, and servers without an Edition add nothing.
        /// </summary>
        private static void PopulateEditionsDictionary(ExchangeAssessment2 data)
        {
            if (data.exchangeServer.Count > 0)
            {
                // A fresh dictionary replaces the previous report's entries, but only when the
                // server list is non-empty; an empty list leaves the dictionary as an earlier call
                // left it.
                exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

                foreach (var server in data.exchangeServer)
                {
                    if (server.ContainsKey("Edition"))
                    {
                        if (server.ContainsKey("Name")) { exchangeServerNamesEditions[server["Name"]] = server["Edition"]; }
                        if (server.ContainsKey("Id")) { exchangeServerNamesEditions[server["Id"]] = server["Edition"]; }
                        if (server.ContainsKey("Identity")) { exchangeServerNamesEditions[server["Identity"]] = server["Edition"]; }
                        if (server.ContainsKey("Server")) { exchangeServerNamesEditions[server["Server"]] = server["Edition"]; }
                        if (server.ContainsKey("ServerName")) { exchangeServerNamesEditions[server["ServerName"]] = server["Edition"]; }
                        if (server.ContainsKey("Fqdn")) { exchangeServerNamesEditions[server["Fqdn"]] = server["Edition"]; }
                        if (server.ContainsKey("DistinguishedName")) { exchangeServerNamesEditions[server["DistinguishedName"]] = server["Edition"]; }
                        if (server.ContainsKey("Guid")) { exchangeServerNamesEditions[server["Guid"]] = server["Edition"]; }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the six report sections in order, each preceded by a bookmark and a numbered
        /// Heading 1, with a page break after every section but the last.
        /// </summary>
        public static void MainSection(WordDocument doc, ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            hyperlinks.Clear();

            if (data == null)
            {
                OfficeWordAPIUtil.AddBorderParagraphNoReturn(doc, IL8NHelper._getstring(category, "S36", "No Exchange Servers Detected"));
            }
            else
            {
                // Must run before the section methods, since AddGenericPropertyTable reads
                // exchangeServerNamesEditions to add each entry's ExchangeEdition.
                PopulateEditionsDictionary(data);

                #region Add Basic Server Settings

                // Post-incremented in each heading, so the sections are numbered 1 to 6 to match
                // the table of contents.
                int sectionCount = 1;

                // The bookmark is placed just before the heading so the table of contents link
                // lands on the section title.
                OfficeWordAPIUtil.AddBookmark("BasicServerSettings", doc);

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionCount++ + " - " + IL8NHelper._getstring(category, "S5", "Basic Server Settings"), "Heading 1");

                AddBasicServerSettingsSection(doc, data, reportStyle);

                OfficeWordAPIUtil.AddPageBreak(doc);

                #endregion

                #region Add Mail Routing Section

                OfficeWordAPIUtil.AddBookmark("MailRouting", doc);

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionCount++ + " - " + IL8NHelper._getstring(category, "S6", "Mail Routing"), "Heading 1");

                AddMailRoutingSection(doc, data, reportStyle);

                OfficeWordAPIUtil.AddPageBreak(doc);

                #endregion 

                #region Exchange Certificates Section

                OfficeWordAPIUtil.AddBookmark("ExchangeCertificates", doc);

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionCount++ + " - " + IL8NHelper._getstring(category, "S7", "Exchange Certificates"), "Heading 1");

                AddExchangeCertificatesSection(doc, data, reportStyle);

                OfficeWordAPIUtil.AddPageBreak(doc);

                #endregion

                #region Front End Transport Section

                OfficeWordAPIUtil.AddBookmark("ExternalClientAccess", doc);

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionCount++ + " - " + IL8NHelper._getstring(category, "S8", "External Client Access"), "Heading 1");

                AddExternalClientAccessSection(doc, data, reportStyle);

                OfficeWordAPIUtil.AddPageBreak(doc);

                #endregion

                #region Internal Client Access Section

                OfficeWordAPIUtil.AddBookmark("InternalClientAccess", doc);

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionCount++ + " - " + IL8NHelper._getstring(category, "S9", "Internal Client Access"), "Heading 1");

                AddInternalClientAccessSection(doc, data, reportStyle);

                OfficeWordAPIUtil.AddPageBreak(doc);

                #endregion

                #region Mailbox Server Architecture Section

                OfficeWordAPIUtil.AddBookmark("MailboxServerArchitecture", doc);

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionCount++ + " - " + IL8NHelper._getstring(category, "S10", "Mailbox Server Architecture"), "Heading 1");

                // Last section: no page break follows, so the document ends here without a
                // trailing blank page.
                AddMailboxServerArchitectureSection(doc, data, reportStyle);

                #endregion
            }

        }

        /// <summary>
        /// Writes one group per non-empty server list (mailbox, CAS array, CAS, transport), each
        /// captioned "Server: " plus the entry's Name. counter records whether any group was
        /// written, so the fallback message appears only when all four lists are empty.
        /// </summary>
        public static void AddBasicServerSettingsSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea == null)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S55", "No Basic Server Information Detected"), "Normal");
                return;
            }

            int counter = 0;

            if (ea.mailboxServers.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.mailboxServers, IL8NHelper._getstring(category, "S11", "Mailbox Server Settings"), "Name", IL8NHelper._getstring(category, "S24", "Server") + ": ", reportStyle);
                counter++;
            }

            if (ea.casArrays.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.casArrays, IL8NHelper._getstring(category, "S12", "Client Access Server (CAS) Array"), "Name", IL8NHelper._getstring(category, "S24", "Server") + ": ", reportStyle);
                counter++;
            }

            if (ea.casServers.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.casServers, IL8NHelper._getstring(category, "S13", "Client Access Server (CAS) Settings"), "Name", IL8NHelper._getstring(category, "S24", "Server") + ": ", reportStyle);
                counter++;
            }

            if (ea.transportServers.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.transportServers, IL8NHelper._getstring(category, "S14", "Transport Server Settings"), "Name", IL8NHelper._getstring(category, "S24", "Server") + ": ", reportStyle);
                counter++;
            }

            // Reached with counter at zero only if every list was empty; the message then stands
            // in for the whole section.
            if (counter == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S55", "No Basic Server Information Detected"), "Normal");
                return;
            }

        }

        /// <summary>
        /// Same pattern as the basic settings section for transport configuration, send connectors
        /// and receive connectors, with each entry captioned "Name: " plus its Name.
        /// </summary>
        public static void AddMailRoutingSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea == null)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S37", "No Mail Routing Data Detected"), "Normal");
                return;
            }

            int counter = 0;

            if (ea.transportConfigs.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.transportConfigs, IL8NHelper._getstring(category, "S32", "Transport Configuration"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            if (ea.sendConnectors.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.sendConnectors, IL8NHelper._getstring(category, "S15", "Send Connector Configuration"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            if (ea.receiveConnectors.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.receiveConnectors, IL8NHelper._getstring(category, "S16", "Receive Connector Configuration"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            if (counter == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S37", "No Mail Routing Data Detected"), "Normal");
                return;
            }

        }

        public static void AddExchangeCertificatesSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            // Groups certificates by their CertificateDomains text and writes one Heading 2 per
            // distinct domain list, followed by one table per certificate in that group.
            if (ea.exchangeCertificates.Count > 0 && ea != null)
            {
                // The sorted map orders the headings by domain text and collects the list
                // positions of the certificates that share it.
                SortedDictionary<string, List<int>> certificateMap = new SortedDictionary<string, List<int>>(); //Can not make assumption that data is in sorted order with multiple hostnames

                // Starts at -1 and is incremented before the empty-domain check, so it always
                // equals the item's position in exchangeCertificates even when items are skipped.
                // Example: domains "a.local", "", "A.local" give {"a.local": [0, 2]}, and item 1
                // is left out.
                int dictIndex = -1;
                foreach (var item in ea.exchangeCertificates)
                {
                    dictIndex++;
                    // Lower-casing merges entries whose domain lists differ only in letter case
                    // into one heading.
                    var domains = ExchangeAssessment2.GetDictionaryValue(item, "CertificateDomains", "").ToLower();

                    // Certificates with no CertificateDomains value appear nowhere in this
                    // section.
                    if (domains == "")
                        continue;

                    if (!certificateMap.ContainsKey(domains))
                        certificateMap.Add(domains, new List<int>());

                    certificateMap[domains].Add(dictIndex);
                }

                foreach (var entry in certificateMap)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, entry.Key, "Heading 2");

                    int count = 0;
                    foreach (var index in entry.Value)
                    {
                        // count++ is tested before it increments, so blank paragraphs go between
                        // tables in a group but not before the first.
                        if (count++ != 0)
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Calls the single-dictionary overload directly, so certificates get
                        // neither the edition tagging nor a per-list Heading 2; a certificate
                        // without a FriendlyName writes nothing under its heading.
                        AddGenericPropertyTable(doc, ea.exchangeCertificates[index], "FriendlyName", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                    }
                }
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S38", "No Exchange Certificates Detected"), "Normal");
            }
        }

        /// <summary>
        /// Writes up to five groups: OWA, Outlook Anywhere, ActiveSync directories, ActiveSync
        /// organization settings and the control panel. OWA entries are captioned by DisplayName,
        /// the rest by Name.
        /// </summary>
        public static void AddExternalClientAccessSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea == null)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S39", "No External Client Access Detected"), "Normal");
                return;
            }

            int counter = 0;

            if (ea.owaVirtualDirectories.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.owaVirtualDirectories, IL8NHelper._getstring(category, "S17", "OWA Settings"), "DisplayName", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            if (ea.outlookAnywheres.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.outlookAnywheres, IL8NHelper._getstring(category, "S18", "Outlook Anywhere Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            if (ea.activeSyncVirtualDirectories.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.activeSyncVirtualDirectories, IL8NHelper._getstring(category, "S19", "Active Sync Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            if (ea.activeSyncOrganizationSettings.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.activeSyncOrganizationSettings, IL8NHelper._getstring(category, "S20", "Active Sync Organization Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            if (ea.ecpVirtualDirectories.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.ecpVirtualDirectories, IL8NHelper._getstring(category, "S21", "Exchange Control Panel Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            // Only when none of the five lists had entries does the fallback message appear.
            if (counter == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S39", "No External Client Access Detected"), "Normal");
                return;
            }
        }

        /// <summary>
        /// Covers only the RPC client access list; the null case and the empty list both end with
        /// the same fallback message.
        /// </summary>
        public static void AddInternalClientAccessSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea == null)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S40", "No Internal Client Access Detected"), "Normal");
                return;
            }
            else if (ea.rpcClientAccess.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.rpcClientAccess, IL8NHelper._getstring(category, "S22", "RPC Client Access Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S40", "No Internal Client Access Detected"), "Normal");
                return;
            }
        }

        /// <summary>
        /// Writes a custom six-column database table, then generic tables for DAGs and DAG
        /// networks. counter decides whether the fallback message is needed.
        /// </summary>
        public static void AddMailboxServerArchitectureSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea == null)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S41", "No Mailbox Server Architecture Detected"), "Normal");
                return;
            }

            int counter = 0;

            if (ea.mailboxDatabaseBreakdowns.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S23", "Mailbox Databases"), "Heading 2");

                #region Add Table

                // Unlike the generic tables, this table is built by hand so each database fills
                // one row instead of a two-column property list.
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                // Column widths in percent, one per header paragraph below, adding up to 100;
                // header cells and data cells both index this array, so it must keep six entries
                // in the same order.
                int[] pctWidth = new int[] { 23, 24, 23, 9, 9, 12 };

                Paragraph[] paragraphList = new Paragraph[]
                {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Server"), HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Storage Group Name"), HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "Name"), HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "Size (GB)"), HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Size (MB)"), HorizontalAlignmentType.Left, true, false, false),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "# of Mailboxes"), HorizontalAlignmentType.Left, true, false, false)
                };

                ReportModernUtil.CreateHeaderRowReportModernization(paragraphList, pctWidth, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                foreach (var mbd in ea.mailboxDatabaseBreakdowns)
                {

                    // Missing keys yield "", so a database lacking a field still gets a row with a
                    // blank cell.
                    string server = ExchangeAssessment2.GetDictionaryValue(mbd, "Server", "");
                    string sg = ExchangeAssessment2.GetDictionaryValue(mbd, "StorageGroupName", "");
                    string name = ExchangeAssessment2.GetDictionaryValue(mbd, "Name", "");
                    string sizeGB = ExchangeAssessment2.GetDictionaryValue(mbd, "Size (GB)", "");
                    string sizeMB = ExchangeAssessment2.GetDictionaryValue(mbd, "Size (MB)", "");
                    string mbxs = ExchangeAssessment2.GetDictionaryValue(mbd, "No. Of Mbx", "");

                    // Rounds to two decimals in the current culture, e.g. "1234.5" becomes
                    // "1234.50"; non-numeric text is kept as it is.
                    sizeGB = ConvertStringToDecimalPlaces(sizeGB, 2);
                    sizeMB = ConvertStringToDecimalPlaces(sizeMB, 2);

                    Cell c1 = OfficeWordAPIUtil.CreateCell(server, HorizontalAlignmentType.Left, false, false, false, pctWidth[0]);
                    Cell c2 = OfficeWordAPIUtil.CreateCell(sg, HorizontalAlignmentType.Left, false, false, false, pctWidth[1]);
                    Cell c3 = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Left, false, false, false, pctWidth[2]);
                    // Numeric columns are right-aligned so digits line up; the text columns stay
                    // left-aligned.
                    Cell c4 = OfficeWordAPIUtil.CreateCell(sizeGB, HorizontalAlignmentType.Right, false, false, false, pctWidth[3]);
                    Cell c5 = OfficeWordAPIUtil.CreateCell(sizeMB, HorizontalAlignmentType.Right, false, false, false, pctWidth[4]);
                    Cell c6 = OfficeWordAPIUtil.CreateCell(mbxs, HorizontalAlignmentType.Right, false, false, false, pctWidth[5]);
                    Row r = new Row(); r.Add(c1); r.Add(c2); r.Add(c3); r.Add(c4); r.Add(c5); r.Add(c6);

                    ReportModernUtil.AddRowToTableReportModernization(table, r, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, table.Content.Count - 1, "");

                }

                // The table is added to the body only after all rows are built, so it follows the
                // Heading 2 written above.
                doc.Body.Add(table);

                #endregion

                counter++;
            }

            if (ea.databaseAvailabilityGroups.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.databaseAvailabilityGroups, IL8NHelper._getstring(category, "S30", "Database Availability Group (DAG)"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            if (ea.databaseAvailabilityGroupNetworks.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.databaseAvailabilityGroupNetworks, IL8NHelper._getstring(category, "S31", "DAG Replication Network Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                counter++;
            }

            if (counter == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S41", "No Mailbox Server Architecture Detected"), "Normal");
                return;
            }
        }

        /// <summary>
        /// Parses with the thread culture set by GenerateDocument and re-formats with a fixed
        /// number of decimals. Text that does not parse, including "", is returned unchanged.
        /// </summary>
        public static string ConvertStringToDecimalPlaces(string str, int decimalPlaces)
        {
            try
            {
                double val = 0;

                if (double.TryParse(str, out val))
                {
                    // Builds the format string from the count, e.g. 2 gives "{0:f2}", so 3.14159
                    // becomes "3.14".
                    string convertedVal = string.Format("{0:f" + decimalPlaces.ToString() + "}", val);

                    return convertedVal;
                }
            }
            catch { }

            return str;
        }

        /// <summary>
        /// Writes the section caption once as Heading 2, then one captioned table per dictionary,
        /// with a blank paragraph between tables.
        /// </summary>
        public static void AddGenericPropertyTable(WordDocument doc, List<SortedDictionary<string, string>> values, string sectionName, string tableTag, string tableTagText, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionName, "Heading 2");

            int count = 0;
            foreach (var sd in values)
            {
                if (count++ != 0)
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // serverFound makes the first matching identifier win, checked in this order:
                // Fqdn, DistinguishedName, Name, Id, Identity, Server, ServerName, Guid. Example:
                // an entry whose Fqdn and Name both match takes the edition stored under its Fqdn.
                var serverFound = false;

                if (sd.ContainsKey("Fqdn"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Fqdn"]))
                    {
                        if (!serverFound)
                        {
                            // Writes into the caller's dictionary, so the entry itself gains an
                            // ExchangeEdition key, which AddRowsToTable then treats like any other
                            // property.
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Fqdn"]];
                            serverFound = true;
                        }
                    }
                }
                if (sd.ContainsKey("DistinguishedName"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["DistinguishedName"]))
                    {
                        if (!serverFound)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["DistinguishedName"]];
                            serverFound = true;
                        }
                    }
                }
                if (sd.ContainsKey("Name"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Name"]))
                    {
                        if (!serverFound)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Name"]];
                            serverFound = true;
                        }
                    }
                }
                if (sd.ContainsKey("Id"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Id"]))
                    {
                        if (!serverFound)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Id"]];
                            serverFound = true;
                        }
                    }
                }
                if (sd.ContainsKey("Identity"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Identity"]))
                    {
                        if (!serverFound)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Identity"]];
                            serverFound = true;
                        }
                    }
                }
                if (sd.ContainsKey("Server"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Server"]))
                    {
                        if (!serverFound)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Server"]];
                            serverFound = true;
                        }
                    }
                }
                if (sd.ContainsKey("ServerName"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["ServerName"]))
                    {
                        if (!serverFound)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["ServerName"]];
                            serverFound = true;
                        }
                    }
                }
                if (sd.ContainsKey("Guid"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Guid"]))
                    {
                        if (!serverFound)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Guid"]];
                            serverFound = true;
                        }
                    }
                }

                // Entries with no matching identifier are passed on unchanged, without an
                // ExchangeEdition key.
                AddGenericPropertyTable(doc, sd, tableTag, tableTagText, reportStyle);
            }
        }

        /// <summary>
        /// Writes a caption of tableTagText plus the value under tableTag, e.g. "Name: " + "Default
        /// Frontend", followed by a two-column property table.
        /// </summary>
        public static void AddGenericPropertyTable(WordDocument doc, SortedDictionary<string, string> sd, string tableTag, string tableTagText, IReportStyle reportStyle)
        {
            string values = ExchangeAssessment2.GetDictionaryValue(sd, tableTag, "");

            // Dictionaries with no value under tableTag produce neither caption nor table.
            if (values == "")
                return;

            OfficeWordAPIUtil.AddParagraph(doc, tableTagText + values, HorizontalAlignmentType.Left, false, true, false);

            #region Add Table

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Property label column gets a quarter of the width, value column the rest.
            int[] pctWidth = new int[] { 25, 75 };

            AddRowsToTable(table, sd, pctWidth, reportStyle);

            doc.Body.Add(table);
            #endregion
        }

        /// <summary>
        /// Two passes: the first formats and filters the raw pairs and maps them to display names,
        /// the second writes one row per kept property in display-name order.
        /// </summary>
        public static void AddRowsToTable(Table table, SortedDictionary<string, string> rows, int[] pctWidth, IReportStyle reportStyle)
        {
            var rowsArranged = new SortedDictionary<string, string>();

            var enumerator = rows.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var label = enumerator.Current.Key;
                var val = enumerator.Current.Value;
                // Date formatting runs before the emptiness check, so what is tested is the
                // formatted value.
                val = reportStyle.GetDateFormattedWithTime(val);

                // Values that are empty or exactly "{}" are left out of the table.
                if (val == "" || val == "{}")
                    continue;

                var name = "";
                var tooltip = "";
                // Maps the raw key and value to a display name and display value; an empty name
                // means the property is not shown.
                ExchangeAssessment2.LookupPropertyNameAndValue(label, val, out name, out tooltip);
                if (name == "")
                    continue;

                // Rows are keyed by display name; if two raw keys map to the same name, Add throws
                // an ArgumentException, which ends the run in GenerateDocument's catch.
                rowsArranged.Add(name, tooltip);
            }

            // Rows come out sorted by display name, not by the raw key order of the input.
            enumerator = rowsArranged.GetEnumerator();
            while (enumerator.MoveNext())
            {
                //Property name

                var name = enumerator.Current.Key;
                var tooltip = enumerator.Current.Value;
                // The looked-up display value passes through date formatting a second time before
                // it goes into the cell.
                tooltip = reportStyle.GetDateFormattedWithTime(tooltip);

                Cell c1 = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Left, true, false, false, pctWidth[0]);
                Cell c2 = OfficeWordAPIUtil.CreateCell(tooltip, HorizontalAlignmentType.Left, false, false, false, pctWidth[1]);
                Row r = new Row();
                r.Add(c1); r.Add(c2);

                ReportModernUtil.AddRowToTableReportModernization(table, r, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, table.Content.Count, "");

            }

        }

    }
}
