/*
 * Builds a landscape Word report of Exchange server configuration from an ExchangeAssessment2
 * snapshot and writes it to a stream, a file or a byte array. GenerateDocument sets the thread
 * culture and the report style, then adds headers, a cover table and a page break before handing
 * off to MainSection. When mailbox servers exist, MainSection writes six numbered, bookmarked
 * sections through the Add...Section methods. Most of these pass lists of property dictionaries to
 * AddGenericPropertyTable, which tags each entry with an ExchangeEdition from a name-to-edition
 * map built by PopulateEditionsDictionary, then emits one two-column key/value table per entry via
 * AddRowsToTable. Style, hyperlink and edition data live in static fields, so each run replaces
 * what the previous run left there.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// Every field and method is static, so a report is produced by calling GenerateDocument or one
    /// of its wrappers; nothing is instantiated.
    /// </summary>
    public class ServerConfigurationReport
    {
        /// <summary>
        /// Resource category passed with the S-numbered keys to every IL8NHelper._getstring call in
        /// this class, so all localized headings and labels come from this one category.
        /// </summary>
        private static string category = "Exchange Server Configuration Report";
        private static IL8NHelper _il8nHelper = new IL8NHelper();

        public static int id = 1;
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Color _black = new Color(System.Drawing.Color.Black);
        /// <summary>
        /// Set from the caller's style at the start of GenerateDocument and used by the rest of
        /// that run.
        /// </summary>
        static IReportStyle _reportStyle;
        public static int tableFontSize = 18;
        /// <summary>
        /// Emptied at the start of every MainSection call so entries from an earlier report do not
        /// carry over.
        /// </summary>
        public static Dictionary<string, string> hyperlinks = new Dictionary<string, string>();
        // This is used to try and find "virtual" exchange servers, where an exchange virtual server's name may not match any .FQDN value in the inventory
        private static Dictionary<string, string> exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Buffers the whole document in memory and returns a copy of the stream's contents. If
        /// GenerateDocument catches an exception, whatever was written before the failure is
        /// returned, which may be an empty array.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(theme, reportStyle, outStream, data);
            return outStream.ToArray();
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file of the same name, and the using block closes
        /// the file once GenerateDocument returns.
        /// </summary>
        public static void GenerateFile(ReportTheme theme, string fileName, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            using (FileStream outStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(theme, reportStyle, outStream, data);
            }
        }

        /// <summary>
        /// Renders the full report into outStream without closing it; the caller owns the stream.
        /// Exceptions are caught inside, and the thread culture is restored afterwards in either
        /// case.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
        {
            // Captured before the try block so the line after the catch can put it back, whether
            // the save succeeded or an exception was caught.
            CultureInfo prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // These assignments change the caller's style object, so the header padding of 151 and
            // landscape orientation stay set on it after this method returns.
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;
            try
            {
                // A null or empty Culture falls back to en-US. This culture then governs number
                // parsing and formatting in ConvertStringToDecimalPlaces and the default string
                // ordering of the SortedDictionary keys used below. An unknown culture name makes
                // the CultureInfo constructor throw, which lands in the catch, so nothing is
                // saved.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(@"en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
                OfficeWordAPIUtil _Util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs _chartsAndGraphs = new ChartsAndGraphs(theme);
                //create a word doc object
                WordDocument _mainDoc = new WordDocument();
                PageMargins margins = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section _mainSection = new Independentsoft.Office.Word.Sections.Section();
                _mainSection.PageMargins = margins;
                // The landscape page size matches the IsLandscape flag set above.
                _mainSection.PageSize = _reportStyle.GetLandscapePageSize();
                _mainDoc.Body.Section = _mainSection;
                _mainDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // S1 and S2 together form the report name shown by the style, and S2 is reused as
                // the header title next to S3.
                string S1 = IL8NHelper._getstring(category, "S1", "Exchange Assessment");
                string S2 = IL8NHelper._getstring(category, "S2", "Exchange Server Configuration Report");
                _reportStyle.ReportName = new List<string>() { S1, S2 };
                string S3 = IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT");
                // Headers and footers go on first, then the cover table, then a page break, so the
                // body produced by MainSection starts on its own page.
                _reportStyle.SetHeadersAndFooters(_mainDoc, S2, S3);
                _reportStyle.AddCoverTable(_mainDoc);
                OfficeWordAPIUtil.AddPageBreak(_mainDoc);
                MainSection(_mainDoc, data, reportStyle);
                ((Independentsoft.Office.OfficeDocument)_mainDoc).Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is only written to the console and not rethrown. Callers get no
                // failure signal beyond whatever the stream already holds.
                Console.WriteLine(ex);
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
        }

        /// <summary>
        /// Writes a clickable contents page whose six entries, bookmark names and 1–6 numbering
        /// match the headings MainSection writes. Renaming or reordering a section in one method
        /// requires the same change in the other, or the links point at nothing.
        /// </summary>
        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data)
        {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int sectionNumber = 1;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("BasicServerSettings", IL8NHelper._getstring(category, "S5", "Basic Server Settings"), sectionNumber++ + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MailRouting", IL8NHelper._getstring(category, "S6", "Mail Routing"), sectionNumber++ + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeCertificates", IL8NHelper._getstring(category, "S7", "Exchange Certificates"), sectionNumber++ + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalClientAccess", IL8NHelper._getstring(category, "S8", "External Client Access"), sectionNumber++ + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("InternalClientAccess", IL8NHelper._getstring(category, "S9", "Internal Client Access"), sectionNumber++ + " - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MailboxServerArchitecture", IL8NHelper._getstring(category, "S10", "Mailbox Server Architecture"), sectionNumber++ + " - ", doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Fills exchangeServerNamesEditions from the server inventory so that
        /// AddGenericPropertyTable can match an entry by any of its identifiers.
        /// </summary>
        private static void PopulateEditionsDictionary(ExchangeAssessment2 data)
        {
            // Use a dictionary of all the possible exchange server names to find the exchange
            // edition of whatever server name value will be found in other tables in the same document.
            // Because some document tables will reference exchange virtual names, rather than the cannonical name
            // that is contained in the inventory of exchange servers.
            if (data.exchangeServer.Count > 0)
            {
                // The map is replaced only when the inventory has servers. With an empty
                // inventory, the map built by an earlier run is left in place.
                exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

                // Each server that has an Edition registers it under every identifier key it
                // carries, and inventory entries without an Edition add nothing. Because
                // assignment overwrites, a value shared by two servers maps to the later one. For
                // example, two entries both named "EX01" with editions Standard and Enterprise
                // leave "EX01" mapped to Enterprise.
                foreach (SortedDictionary<string, string> sd in data.exchangeServer)
                {
                    if (sd.ContainsKey("Edition"))
                    {
                        if (sd.ContainsKey("Name"))
                        {
                            exchangeServerNamesEditions[sd["Name"]] = sd["Edition"];
                        }
                        if (sd.ContainsKey("Id"))
                        {
                            exchangeServerNamesEditions[sd["Id"]] = sd["Edition"];
                        }
                        if (sd.ContainsKey("Identity"))
                        {
                            exchangeServerNamesEditions[sd["Identity"]] = sd["Edition"];
                        }
                        if (sd.ContainsKey("Server"))
                        {
                            exchangeServerNamesEditions[sd["Server"]] = sd["Edition"];
                        }
                        if (sd.ContainsKey("ServerName"))
                        {
                            exchangeServerNamesEditions[sd["ServerName"]] = sd["Edition"];
                        }
                        if (sd.ContainsKey("Fqdn"))
                        {
                            exchangeServerNamesEditions[sd["Fqdn"]] = sd["Edition"];
                        }
                        if (sd.ContainsKey("DistinguishedName"))
                        {
                            exchangeServerNamesEditions[sd["DistinguishedName"]] = sd["Edition"];
                        }
                        if (sd.ContainsKey("Guid"))
                        {
                            exchangeServerNamesEditions[sd["Guid"]] = sd["Edition"];
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes the report body: either a single notice or six sections, each preceded by a
        /// bookmark and a numbered Heading 1 and followed by a page break, except the last.
        /// </summary>
        public static void MainSection(WordDocument doc, ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            hyperlinks.Clear();
            // A null snapshot or one with no mailbox servers produces only the bordered "No
            // Exchange Servers Detected" paragraph, even if other lists such as certificates hold
            // data.
            if (data == null || data.mailboxServers.Count < 1)
            {
                OfficeWordAPIUtil.AddBorderParagraphNoReturn(doc, IL8NHelper._getstring(category, "S36", "No Exchange Servers Detected"));
            }
            else
            {
                // Must run before any section, because the edition tagging in
                // AddGenericPropertyTable reads the map this call builds.
                PopulateEditionsDictionary(data);
                int sectionNumber = 1;
                // The bookmark is placed just before the heading, so a contents link jumps to the
                // section's title. The names must match those used in TableOfContents.
                OfficeWordAPIUtil.AddBookmark("BasicServerSettings", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNumber++ + " - " + IL8NHelper._getstring(category, "S5", "Basic Server Settings")
                                                                     , "Heading 1");
                AddBasicServerSettingsSection(doc, data, reportStyle);
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("MailRouting", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNumber++ + " - " + IL8NHelper._getstring(category, "S6", "Mail Routing")
                                                                     , "Heading 1");
                AddMailRoutingSection(doc, data, reportStyle);
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("ExchangeCertificates", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNumber++ + " - " + IL8NHelper._getstring(category, "S7", "Exchange Certificates")
                                                                     , "Heading 1");
                AddExchangeCertificatesSection(doc, data, reportStyle);
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("ExternalClientAccess", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNumber++ + " - " + IL8NHelper._getstring(category, "S8", "External Client Access")
                                                                     , "Heading 1");
                AddExternalClientAccessSection(doc, data, reportStyle);
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("InternalClientAccess", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNumber++ + " - " + IL8NHelper._getstring(category, "S9", "Internal Client Access")
                                                                     , "Heading 1");
                AddInternalClientAccessSection(doc, data, reportStyle);
                OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark("MailboxServerArchitecture", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNumber++ + " - " + IL8NHelper._getstring(category, "S10", "Mailbox Server Architecture")
                                                                     , "Heading 1");
                AddMailboxServerArchitectureSection(doc, data, reportStyle);
            }
        }

        /// <summary>
        /// Renders up to four groups: mailbox servers, CAS arrays, CAS servers and transport
        /// servers, each skipped when its list is empty. Every table is labelled "Server: "
        /// followed by the entry's Name, so entries without a Name produce no table.
        /// </summary>
        public static void AddBasicServerSettingsSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea.mailboxServers.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.mailboxServers, IL8NHelper._getstring(category, "S11", "Mailbox Server Settings"), "Name", IL8NHelper._getstring(category, "S24", "Server") + ": ", reportStyle);
            }

            if (ea.casArrays.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.casArrays, IL8NHelper._getstring(category, "S12", "Client Access Server (CAS) Array"), "Name", IL8NHelper._getstring(category, "S24", "Server") + ": ", reportStyle);
            }

            if (ea.casServers.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.casServers, IL8NHelper._getstring(category, "S13", "Client Access Server (CAS) Settings"), "Name", IL8NHelper._getstring(category, "S24", "Server") + ": ", reportStyle);
            }

            if (ea.transportServers.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Transport servers are given an empty section name, so their Heading 2 paragraph
                // carries no text.
                AddGenericPropertyTable(doc, ea.transportServers, "", "Name", IL8NHelper._getstring(category, "S24", "Server") + ": ", reportStyle);
            }


        }
        /// <summary>
        /// Renders transport configuration, send connectors and receive connectors as per-entry
        /// property tables, each labelled "Name: " followed by the entry's Name.
        /// </summary>
        public static void AddMailRoutingSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea.mailboxServers.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.transportConfigs, IL8NHelper._getstring(category , "S14", "Transport Configuration"), "Name", IL8NHelper._getstring(category , "S26", "Name") + ": ",reportStyle);
            }

            if (ea.casArrays.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.sendConnectors, IL8NHelper._getstring(category , "S15", "Send Connector Configuration"), "Name", IL8NHelper._getstring(category , "S26", "Name") + ": ",reportStyle);
            }

            if (ea.casServers.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.receiveConnectors, IL8NHelper._getstring(category , "S16", "Receive Connector Configuration"), "Name", IL8NHelper._getstring(category , "S26", "Name") + ": ",reportStyle);
            }
        }

        /// <summary>
        /// Groups certificates by their lowercased CertificateDomains string and writes one Heading
        /// 2 per distinct string, followed by a property table for each certificate in that group.
        /// </summary>
        public static void AddExchangeCertificatesSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea.exchangeCertificates.Count > 0)
            {
                SortedDictionary<string, List<int>> rows = new SortedDictionary<string, List<int>>(); // key is domain or hostname
                // Starting at -1 and incrementing at the top of the loop, before the continue,
                // keeps i equal to the certificate's position in ea.exchangeCertificates even when
                // entries are skipped.
                int i = -1;                                                                           // the list of <int> are the indexes in certificates at which that item is found

                foreach (SortedDictionary<string, string> sd in ea.exchangeCertificates)
                {
                    i++;
                    string name = ExchangeAssessment2.GetDictionaryValue(sd, "CertificateDomains", "").ToLower();
                    // A certificate with no CertificateDomains value appears nowhere in this
                    // section.
                    if (name == "") continue;

                    if (!rows.ContainsKey(name))
                    {
                        rows.Add(name, new List<int>());
                    }
                    // For example, certificates [0: "Mail.X", 1: "", 2: "mail.x"] give rows
                    // {"mail.x": [0, 2]}, so both land under one heading and certificate 1 is
                    // dropped.
                    rows[name].Add(i); // one row entry for each certificate, but rows are ordered alphabetically
                }

                // now each rows entry is a name / list of (one or more) certificates, in a second table, add a certificates by name
                // that contain that name
                foreach (KeyValuePair<string, List<int>> kvp in rows)
                {
                    // The heading is the lowercased domain string. Tables use the
                    // single-dictionary overload, so certificates get no ExchangeEdition tagging,
                    // and one with an empty FriendlyName adds no table even though its heading is
                    // already written.
                    string name = kvp.Key;
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, name, "Heading 2");
                    int j = 0;
                    foreach (int i2 in kvp.Value) // the list of integers is the index of the certificates
                    {

                        // An empty paragraph separates consecutive tables under one heading but is
                        // not added before the first.
                        if (j++ != 0) OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // add table for this certificates with the list of headers   
                        AddGenericPropertyTable(doc, ea.exchangeCertificates[i2], "FriendlyName", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
                    }

                }
            }


        }

        /// <summary>
        /// Renders up to five optional groups. OWA directories are labelled by DisplayName;
        /// ActiveSync, Outlook Anywhere and ECP entries are labelled by Name.
        /// </summary>
        public static void AddExternalClientAccessSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea.owaVirtualDirectories.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.owaVirtualDirectories, IL8NHelper._getstring(category, "S17", "OWA Settings"), "DisplayName", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
            }

            if (ea.outlookAnywheres.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.outlookAnywheres, IL8NHelper._getstring(category, "S18", "Outlook Anywhere Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
            }

            if (ea.activeSyncVirtualDirectories.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.activeSyncVirtualDirectories, IL8NHelper._getstring(category, "S19", "Active Sync Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
            }

            if (ea.activeSyncOrganizationSettings.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.activeSyncOrganizationSettings, IL8NHelper._getstring(category, "S20", "Active Sync Organization Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
            }

            if (ea.ecpVirtualDirectories.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.ecpVirtualDirectories, IL8NHelper._getstring(category, "S21", "Exchange Control Panel Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
            }
        }

        /// <summary>
        /// Only RPC client access entries are shown here, each labelled by Name.
        /// </summary>
        public static void AddInternalClientAccessSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea.rpcClientAccess.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.rpcClientAccess, IL8NHelper._getstring(category , "S22", "RPC Client Access Settings"), "Name", IL8NHelper._getstring(category , "S26", "Name") + ": ",reportStyle);
            }
        }

        /// <summary>
        /// Writes a single six-column table of mailbox databases, followed by property tables for
        /// DAGs and DAG networks when those lists have entries.
        /// </summary>
        public static void AddMailboxServerArchitectureSection(WordDocument doc, ExchangeAssessment2 ea, IReportStyle reportStyle)
        {
            if (ea.mailboxDatabaseBreakdowns.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S23", "Mailbox Databases"), "Heading 2");
                Table table = OfficeWordAPIUtil.BasicTable();

                // The six widths add up to 100, and the same index is used for the header cell and
                // the data cell of each column.
                int[] colWidths = { 23, 24, 23, 9, 9, 12 };

                // The text columns are centred and the three numeric columns right-aligned,
                // matching the data cells built below.
                Cell cellServer = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S24", "Server"), HorizontalAlignmentType.Center, true, false, false, colWidths[0], "");
                Cell cellStorageGroupName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S25", "Storage Group Name"), HorizontalAlignmentType.Center, true, false, false, colWidths[1], "");
                Cell cellName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S26", "Name"), HorizontalAlignmentType.Center, true, false, false, colWidths[2], "");
                Cell cellSizeGB = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S27", "Size (GB)"), HorizontalAlignmentType.Right, true, false, false, colWidths[3], "");
                Cell cellSizeMB = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S28", "Size (MB)"), HorizontalAlignmentType.Right, true, false, false, colWidths[4], "");
                Cell cellNoOfMbx = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S29", "# of Mailboxes"), HorizontalAlignmentType.Right, true, false, false, colWidths[5], "");

                Row headerRow = new Row();
                headerRow.Add(cellServer);
                headerRow.Add(cellStorageGroupName);
                headerRow.Add(cellName);
                headerRow.Add(cellSizeGB);
                headerRow.Add(cellSizeMB);
                headerRow.Add(cellNoOfMbx);

                OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

                // One row per database entry. A missing key yields an empty cell rather than an
                // error, through the empty default passed to GetDictionaryValue.
                foreach (SortedDictionary<string, string> sd in ea.mailboxDatabaseBreakdowns)
                {
                    string server = ExchangeAssessment2.GetDictionaryValue(sd, "Server", "");
                    string storageGroupName = ExchangeAssessment2.GetDictionaryValue(sd, "StorageGroupName", "");
                    string name = ExchangeAssessment2.GetDictionaryValue(sd, "Name", "");
                    string sizeGB = ExchangeAssessment2.GetDictionaryValue(sd, "Size (GB)", "");
                    string sizeMB = ExchangeAssessment2.GetDictionaryValue(sd, "Size (MB)", "");
                    string noOfMbx = ExchangeAssessment2.GetDictionaryValue(sd, "No. Of Mbx", "");


                    // Sizes are normalised to two decimals, for example "12.3456" becomes "12.35".
                    // Text that does not parse is kept unchanged. The mailbox count is shown
                    // exactly as stored.
                    sizeGB = ConvertStringToDecimalPlaces(sizeGB, 2);
                    sizeMB = ConvertStringToDecimalPlaces(sizeMB, 2);

                    Cell cellServerR = OfficeWordAPIUtil.CreateCell(server, HorizontalAlignmentType.Center, false, false, false, colWidths[0], "");
                    Cell cellStorageGroupNameR = OfficeWordAPIUtil.CreateCell(storageGroupName, HorizontalAlignmentType.Center, false, false, false, colWidths[1], "");
                    Cell cellNameR = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Center, false, false, false, colWidths[2], "");
                    Cell cellSizeGBR = OfficeWordAPIUtil.CreateCell(sizeGB, HorizontalAlignmentType.Right, false, false, false, colWidths[3], "");
                    Cell cellSizeMBR = OfficeWordAPIUtil.CreateCell(sizeMB, HorizontalAlignmentType.Right, false, false, false, colWidths[4], "");
                    Cell cellNoOfMbxR = OfficeWordAPIUtil.CreateCell(noOfMbx, HorizontalAlignmentType.Right, false, false, false, colWidths[5], "");

                    Row dataRow = new Row();
                    dataRow.Add(cellServerR);
                    dataRow.Add(cellStorageGroupNameR);
                    dataRow.Add(cellNameR);
                    dataRow.Add(cellSizeGBR);
                    dataRow.Add(cellSizeMBR);
                    dataRow.Add(cellNoOfMbxR);


                    OfficeWordAPIUtil.AddRowToTable(table, dataRow, 1);
                }

                // The table is added to the document only after every row is built.
                doc.Body.Add(table);
            }


            // DAG and DAG network entries use the generic per-entry property tables labelled by
            // Name.
            if (ea.databaseAvailabilityGroups.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.databaseAvailabilityGroups, IL8NHelper._getstring(category, "S30", "Database Availability Group (DAG)"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
            }

            if (ea.databaseAvailabilityGroupNetworks.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddGenericPropertyTable(doc, ea.databaseAvailabilityGroupNetworks, IL8NHelper._getstring(category, "S31", "DAG Replication Network Settings"), "Name", IL8NHelper._getstring(category, "S26", "Name") + ": ", reportStyle);
            }
        }

        /// <summary>
        /// Parses str as a double using the current thread culture and, on success, formats it in
        /// fixed-point with the requested number of decimals. For example, "1024" with 2 becomes
        /// "1024.00" under en-US. Input that does not parse, including null or "", is returned as
        /// given.
        /// </summary>
        public static string ConvertStringToDecimalPlaces(string str, int decimalPlaces)
        {
            try
            {
                double sizeMB = 0;

                if (double.TryParse(str, out sizeMB))
                {

                    // The format item is built at run time, so decimalPlaces 2 produces "{0:f2}"
                    // and 0 produces "{0:f0}", which rounds to a whole number.
                    string val = String.Format("{0:f" + decimalPlaces + "}", sizeMB);

                    return val;
                }
            }
            catch
            { }

            return str;
        }

        /// <summary>
        /// Writes one Heading 2 for the whole list, then one labelled table per entry. Each entry
        /// first gets an ExchangeEdition key when one of its identifiers is found in
        /// exchangeServerNamesEditions.
        /// </summary>
        public static void AddGenericPropertyTable(WordDocument doc, List<SortedDictionary<string, string>> values, string sectionName, string tableTag, string tableTagText, IReportStyle reportStyle)
        {
            // The heading is written once, even when sectionName is empty.
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionName, "Heading 2");

            // create a table for each entry
            int i = 0;
            foreach (SortedDictionary<string, string> sd in values)
            {
                // An empty paragraph separates tables, but none is added before the first one.
                if (i++ != 0) OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Try to add a ExchangeEdition or ExchangeVersion key/value to server specific data that might be added to document later
                // That info is based on the .Edition property from exchange inventory. So try to match against exchange inventory on various .... keys.
                // The tough one is "Fqdn", because for virtualized exchange NLB servers would need to find all dns for virtual exchange server names
                bool found = false;
                // Identifiers are tried in a fixed order: Fqdn, DistinguishedName, Name, Id,
                // Identity, Server, ServerName, Guid. The found flag keeps the first match. If
                // Name maps to EX01's edition and Server maps to EX02's, EX01's edition wins
                // unless Fqdn or DistinguishedName matched earlier. The write goes into the
                // caller's dictionary, so ExchangeEdition stays in the snapshot and becomes a
                // table row unless the property lookup filters it. With no match, the entry is
                // left unchanged.
                if (sd.ContainsKey("Fqdn"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Fqdn"]))
                    {
                        if (!found)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Fqdn"]];
                            found = true;
                        }
                    }
                }
                if (sd.ContainsKey("DistinguishedName"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["DistinguishedName"]))
                    {
                        if (!found)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["DistinguishedName"]];
                            found = true;
                        }
                    }
                }
                if (sd.ContainsKey("Name"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Name"]))
                    {
                        if (!found)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Name"]];
                            found = true;
                        }
                    }
                }
                if (sd.ContainsKey("Id"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Id"]))
                    {
                        if (!found)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Id"]];
                            found = true;
                        }
                    }
                }
                if (sd.ContainsKey("Identity"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Identity"]))
                    {
                        if (!found)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Identity"]];
                            found = true;
                        }
                    }
                }

                if (sd.ContainsKey("Server"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Server"]))
                    {
                        if (!found)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Server"]];
                            found = true;
                        }
                    }
                }
                if (sd.ContainsKey("ServerName"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["ServerName"]))
                    {
                        if (!found)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["ServerName"]];
                            found = true;
                        }
                    }
                }
                if (sd.ContainsKey("Guid"))
                {
                    if (exchangeServerNamesEditions.ContainsKey(sd["Guid"]))
                    {
                        if (!found)
                        {
                            sd["ExchangeEdition"] = exchangeServerNamesEditions[sd["Guid"]];
                            found = true;
                        }
                    }
                }
                // add table for this sd with the list of headers   
                AddGenericPropertyTable(doc, sd, tableTag, tableTagText, reportStyle);
            }
        }

        /// <summary>
        /// Writes a centred label such as "Server: EX01" and a two-column table of the entry's
        /// properties. If the tableTag key is missing or empty, it returns before writing anything,
        /// not even the label.
        /// </summary>
        public static void AddGenericPropertyTable(WordDocument doc, SortedDictionary<string, string> sd, string tableTag, string tableTagText, IReportStyle reportStyle)
        {
            string tag = ExchangeAssessment2.GetDictionaryValue(sd, tableTag, "");
            if (tag == "") return;

            OfficeWordAPIUtil.AddParagraph(doc, tableTagText + tag, HorizontalAlignmentType.Center, false, true, false);

            Table table = OfficeWordAPIUtil.BasicTable();

            // The key column gets 25 and the value column 75 of the width, passed through to
            // AddRowsToTable.
            int[] colWidths = { 25, 75 };

            AddRowsToTable(table, sd, colWidths,reportStyle);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Appends one key/value row per displayable property. Rows are ordered by display name
        /// rather than by the raw key, because propsToDisplay is a sorted dictionary keyed on the
        /// looked-up name. pctWidth must hold at least two widths.
        /// </summary>
        public static void AddRowsToTable(Table table, SortedDictionary<string, string> rows, int[] pctWidth, IReportStyle reportStyle)
        {
            SortedDictionary<string, string> propsToDisplay = new SortedDictionary<string, string>();

            // collect the properties to display, sorted by their display name
            var rowsEnum = rows.GetEnumerator();

            while (rowsEnum.MoveNext())
            {
                string key = rowsEnum.Current.Key;
                string val = rowsEnum.Current.Value;

                // The value is date-formatted before the emptiness check, so the "" and "{}" tests
                // apply to the formatted text.
                val = reportStyle.GetDateFormattedWithTime(val);


                // skip empty values and empty json objects
                if (val == "" || val == "{}") continue;

                string resultKey;
                string resultVal;

                // Maps the raw key and value to display text; the result decides both the row
                // label and whether the row is shown.
                ExchangeAssessment2.LookupPropertyNameAndValue(key, val, out resultKey, out resultVal);

                // An empty display name drops the property, so the property lookup controls which
                // raw keys ever reach the table.
                if (resultKey == "") continue; // filter property from property list

                // Add throws if two raw keys map to the same display name. Inside
                // GenerateDocument, that exception ends up in its catch and nothing is saved.
                propsToDisplay.Add(resultKey, resultVal);
            }

            var enumerator = propsToDisplay.GetEnumerator();

            while (enumerator.MoveNext())
            {
                string key = enumerator.Current.Key;
                string val = enumerator.Current.Value;

                // The value returned by the property lookup is passed through the date formatter a
                // second time before it is written.
                val = reportStyle.GetDateFormattedWithTime(val);

                // The key cell sets the third CreateCell flag to true and the value cell to false.
                // Both are centred and sized from pctWidth[0] and pctWidth[1].
                Cell cellKey = OfficeWordAPIUtil.CreateCell(key, HorizontalAlignmentType.Center, true, false, false, pctWidth[0], "");
                Cell cellValue = OfficeWordAPIUtil.CreateCell(val, HorizontalAlignmentType.Center, false, false, false, pctWidth[1], "");

                Row tablerow = new Row();
                tablerow.Add(cellKey);
                tablerow.Add(cellValue);

                OfficeWordAPIUtil.AddRowToTable(table, tablerow, 1);
            }
        }

    }
}
