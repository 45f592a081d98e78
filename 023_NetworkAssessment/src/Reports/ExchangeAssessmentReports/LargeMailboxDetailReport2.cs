/*
 * Builds a Word report with one detail section per Exchange user that has at least one mailbox,
 * and splits the output into chunks of 500 users through PageChunkManager. GenerateDocument sets
 * the thread culture and the page layout, then builds the headers and the cover page, then calls
 * MainSection. MainSection fills a server-name-to-edition map, writes the table of contents, and
 * then writes each user's chart and property tables. The shared LargeMailboxDetailReportVariables
 * instance carries counters from TableOfContents into MainSection, so the table of contents must
 * run before the user loop. Users without mailboxes are skipped in both passes, in the same order,
 * so the numbers in the table of contents match the numbered headings.
 */
using MindFusion.Drawing;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawings;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Paragraphs;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// Static report generator; all per-run state lives in a LargeMailboxDetailReportVariables
    /// instance passed between the methods.
    /// </summary>
    public class LargeMailboxDetailReport2
    {
        /// <summary>
        /// Used both as the IL8N section key for every localized string and as the default report
        /// title.
        /// </summary>
        public const string category = "Mailbox Detail Report";
        /// <summary>
        /// Number of users per chunk. It controls when MainSection skips a page break, how
        /// AddChunkIfNumberth splits the output, and which table-of-contents entries point to
        /// another file.
        /// </summary>
        private const int everyTh = 500;

        /// <summary>
        /// Mutable state for one run. GenerateDocument resets the counters and the edition map,
        /// TableOfContents sets lastUserCount and lastChunkNumber, and MainSection reads them in
        /// its user loop.
        /// </summary>
        public class LargeMailboxDetailReportVariables
        {
            /// <summary>
            /// The caller's style object, which GenerateDocument stores and changes (header
            /// padding, orientation, report name), so those changes are visible to the caller.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Optional template; a null value makes the CustomReportHelperNA calls fall back to
            /// the default section text passed to them.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// Maps server identifiers (name, FQDN, GUID and others) to an edition string, using
            /// case-insensitive comparison so lookups match regardless of letter case.
            /// </summary>
            public Dictionary<string, string> exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            /// <summary>
            /// Count of users with mailboxes, set by TableOfContents; MainSection uses it to detect
            /// the last user.
            /// </summary>
            public int lastUserCount = 1;
            /// <summary>
            /// Number of user sections written so far by MainSection; it is compared with
            /// lastUserCount to flag the final chunk.
            /// </summary>
            public int contentAddedOutsideToCCount = 0;
            /// <summary>
            /// Total chunk count, ceil(users / 500), set only when that count differs from 1. For
            /// example, 1200 users give 3.
            /// </summary>
            public int lastChunkNumber = 1;
            /// <summary>
            /// Overwritten in GenerateDocument with the template-resolved title, then passed to
            /// AddChunkIfNumberth for each chunk.
            /// </summary>
            public string reportName = IL8NHelper._getstring("Mailbox Detail Report", "S2", "Mailbox Detail Report");
            public string moduleName = IL8NHelper._getstring("Mailbox Detail Report", "S3", "EXCHANGE ASSESSMENT");
        }


        /// <summary>
        /// Convenience entry point that creates fresh run state with the given template, runs
        /// GenerateDocument against a memory stream, and returns that stream's contents as a byte
        /// array.
        /// </summary>
        public static byte[] GenerateDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A new state object per call keeps counters from leaking between report runs.
            LargeMailboxDetailReportVariables largeMailboxDetailReportVariables = new LargeMailboxDetailReportVariables();

            largeMailboxDetailReportVariables.customReportTemplate = passedCustomReportTemplate;

            // GenerateDocument receives this stream as its output target; ToArray below copies
            // whatever it holds when generation returns.
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(pcm,
                theme, reportStyle, outStream, data, largeMailboxDetailReportVariables);
            return outStream.ToArray();
        }

        /// <summary>
        /// Sets up culture and page style, builds headers and the cover page, then hands off to
        /// MainSection, which writes the body and saves chunks through pcm.
        /// </summary>
        public static void GenerateDocument(
            PageChunkManager pcm,
            ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data, LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            // Resets counters and the edition map so a reused state object starts clean;
            // TableOfContents and PopulateEditionsDictionary fill them again later.
            largeMailboxDetailReportVariables.lastUserCount = 1;
            largeMailboxDetailReportVariables.contentAddedOutsideToCCount = 0;
            largeMailboxDetailReportVariables.lastChunkNumber = 1;
            largeMailboxDetailReportVariables.exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            // Saved so the thread's culture can be put back after generation, because the report
            // changes it for number and date formatting.
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            largeMailboxDetailReportVariables._reportStyle = reportStyle;
            // Mutates the shared style object itself, so later headers, footers and cover output
            // in this run use these settings.
            largeMailboxDetailReportVariables._reportStyle.HeaderPadding = 81;
            largeMailboxDetailReportVariables._reportStyle.IsLandscape = false;
            try
            {
                // An empty or null culture in the data falls back to en-US. Otherwise the stored
                // culture name is used, and an unknown name makes the CultureInfo constructor
                // throw into the catch below.
                if (String.IsNullOrEmpty(data.Culture)) Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                // The page size is always portrait, matching IsLandscape = false set above.
                section.PageSize = reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                // Installs the styles that the "Heading 1/2/3" paragraph style names used
                // throughout this class refer to.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                string reportName = IL8NHelper._getstring(category, "S2", category);
                string moduleName = IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT");
                string assessmentText = IL8NHelper._getstring(category, "S2", category);
                string assessmentType = IL8NHelper._getstring(category, "S1", "Exchange Assessment");

                // Apply custom report template, if provided
                reportName = CustomReportHelperNA.GetCustomOrOriginalSectionText(largeMailboxDetailReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S2", category));
                // Header strings come from the template keys "Header Title" and "Header Assessment
                // Text", with the localized strings as fallback. They are stored in the state
                // object so new chunks can reuse them.
                moduleName = CustomReportHelperNA.GetCustomOrOriginalSectionText(largeMailboxDetailReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"));
                largeMailboxDetailReportVariables.reportName = reportName;
                largeMailboxDetailReportVariables.moduleName = moduleName;

                // Cover page strings use separate template keys, so the cover title can differ
                // from the running header title.
                assessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(largeMailboxDetailReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S2", category));
                assessmentType = CustomReportHelperNA.GetCustomOrOriginalSectionText(largeMailboxDetailReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S1", "Exchange Assessment"));


                // Headers and footers must be in place before content is added, because chunks
                // created later receive the same name and module strings.
                largeMailboxDetailReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, moduleName,reportStyle,theme, "");
                // The cover table reads ReportName, so this must be set before AddCoverTable is
                // called.
                largeMailboxDetailReportVariables._reportStyle.ReportName = new List<string> { assessmentType, assessmentText };
                largeMailboxDetailReportVariables._reportStyle.AddCoverTable(doc);
                // Puts the table of contents, which MainSection writes first, on a new page after
                // the cover.
                OfficeWordAPIUtil.AddPageBreak(doc);
                // Does all body work, including saving chunks through pcm; nothing is written to
                // outStream in this method.
                MainSection(doc, pcm, data, reportStyle, largeMailboxDetailReportVariables, theme);

            }
            catch (Exception e)
            {
                // Logs and rethrows, so callers still see the failure; the culture restore below
                // is skipped on this path.
                Console.WriteLine(e);
                throw e;
            }
            // Reached only when the try block finishes without an exception.
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Writes the table-of-contents page and records the user count and chunk count that
        /// MainSection relies on. The branch depends on whether the modern layout is enabled; both
        /// branches number users the same way and apply the same chunk rules.
        /// </summary>
        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data,
            LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            // The modern branch collects all entries and passes them to ReportModernUtil in one
            // call. The legacy branch adds each hyperlink directly to the document.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                int i = 1;

                int j = 0;

                // In the loop this holds the chunk number of the current user; after the loop it
                // holds the last user's chunk, until it is recomputed below.
                decimal totalPages = 1M;
                string documentTitle = "Exchange Mailbox Detail Report";


                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                List<ReportModernUtil.SubsectionData> otherlistofdata = new List<ReportModernUtil.SubsectionData>();
                // i and j advance together and only for users with mailboxes, so entry numbers
                // match the per-user bookmarks that MainSection creates in the same order.
                foreach (ExchangeUser2 user in data.users2)
                {
                    // Users with no mailbox get no entry and no number; MainSection skips them in
                    // the same way.
                    if (user.mailboxes.Count < 1) continue;

                    // Chunk of the user at zero-based position j is ceil((j + 1) / 500). For
                    // example, j = 0 to 499 gives 1, and j = 500 gives 2.
                    totalPages = decimal.Ceiling(((decimal)j + 1) / everyTh);

                    string DisplayName = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DisplayName", "");
                    string PrimarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "PrimarySmtpAddress", "");
                    // Entry text is "DisplayName (address)" when an address exists, otherwise just
                    // the display name, taken from the user's first mailbox.
                    if (PrimarySmtpAddress != "") DisplayName += " (" + PrimarySmtpAddress + ")";

                    // Users in the first chunk link to a bookmark inside this document; later
                    // users get a link into a separate file.
                    if (totalPages <= 1)
                    {

                        otherlistofdata.Add(new
                            ReportModernUtil.SubsectionData
                        {
                            bookmarkId = "User" + i.ToString(),
                            hyperlinkText = "1." + i.ToString() + " - " + DisplayName,
                        });
                    }
                    else
                    {

                        // The file suffix is the chunk number minus one. For example, user 501
                        // (chunk 2) links to "Exchange Mailbox Detail Report-1.docx".
                        var otherfile = documentTitle + "-" + (totalPages - 1).ToString() + ".docx";
                        otherlistofdata.Add(new
                            ReportModernUtil.SubsectionData
                        {
                            bookmarkId = "User" + i.ToString(),
                            hyperlinkText = "1." + i.ToString() + " - " + DisplayName,
                            otherfile = otherfile,
                        });
                    }
                    j++;
                    i++;
                }


                // totalPages still holds the last user's chunk here, so the "Users" heading link
                // points into this document only when every user fits in the first chunk.
                if (totalPages <= 1)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization(IL8NHelper._getstring(category, "S5", "Users"),
                        IL8NHelper._getstring(category, "S6", "Mailbox Users"), 1, doc, null, otherlistofdata);
                }
                else
                {
                    // The heading link points to the file of the last chunk. With 1200 users, the
                    // last chunk is 3 and the file is "...-2.docx".
                    var otherfile2 = documentTitle + "-" + (totalPages - 1).ToString() + ".docx";
                    ReportModernUtil.AddHyperlinkToBookmarkOtherFileReportModernization(IL8NHelper._getstring(category, "S5", "Users"),
                        IL8NHelper._getstring(category, "S6", "Mailbox Users"), 1, doc, otherfile2, otherlistofdata);
                }

                // Recomputed as the total chunk count, ceil(j / 500). For example, 500 users give
                // 1, 501 give 2, and 0 give 0.
                totalPages = decimal.Ceiling((decimal)j / everyTh);
                // MainSection compares its running count against this value to flag the last user.
                largeMailboxDetailReportVariables.lastUserCount = j;
                if (totalPages == 1M)
                {
                    // Do nothing
                }
                else
                {
                    // Left at its reset value of 1 when there is exactly one chunk. When no user
                    // has a mailbox it becomes 0, since ceil(0) = 0.
                    largeMailboxDetailReportVariables.lastChunkNumber = (int)decimal.Ceiling((decimal)j / everyTh);
                }


                // Starts the body section on a new page after the contents list.
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                // Legacy layout: writes the "Users" heading link first, then one link per user,
                // using the same chunk arithmetic as the modern branch.
                int i = 1;

                int j = 0;

                decimal totalPages = 1M;
                string documentTitle = "Exchange Mailbox Detail Report";


                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Unlike the modern branch, the "Users" heading link always points inside this
                // document.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Users"),
                    IL8NHelper._getstring(category, "S6", "Mailbox Users"), "1 - ", doc);
                foreach (ExchangeUser2 user in data.users2)
                {
                    if (user.mailboxes.Count < 1) continue;

                    totalPages = decimal.Ceiling(((decimal)j + 1) / everyTh);

                    string DisplayName = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DisplayName", "");
                    string PrimarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "PrimarySmtpAddress", "");
                    if (PrimarySmtpAddress != "") DisplayName += " (" + PrimarySmtpAddress + ")";

                    // Uses an equality test where the modern branch uses <=; for j >= 0, both
                    // select only chunk 1.
                    if (totalPages == 1)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("User" + i.ToString(), DisplayName, "1." + i.ToString() + " - ", doc, 1);
                    }
                    else
                    {
                        // Same file naming as the modern branch: chunk n links to "Exchange
                        // Mailbox Detail Report-(n-1).docx".
                        OfficeWordAPIUtil.AddHyperlinkToBookmarkOtherFile("User" + i.ToString(), DisplayName, "1." + i.ToString() + " - ", doc, 1, documentTitle + "-" + (totalPages - 1).ToString() + ".docx");
                    }
                    j++;
                    i++;
                }

                // Same post-loop bookkeeping as the modern branch, so MainSection sees identical
                // counters whichever layout ran.
                totalPages = decimal.Ceiling((decimal)j / everyTh);
                largeMailboxDetailReportVariables.lastUserCount = j;
                if (totalPages == 1M)
                {
                    // Do nothing
                }
                else
                {
                    largeMailboxDetailReportVariables.lastChunkNumber = (int)decimal.Ceiling((decimal)j / everyTh);
                }


                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Adds an "ExchangeEdition" entry to the given property dictionary by finding the first
        /// identifier field whose value is a known server. The keys are tried in this order: Fqdn,
        /// DistinguishedName, Name, Id, Identity, Server, ServerName, Guid. The dictionary is
        /// changed in place, so the edition appears as a row when AddRowsToTable later renders it.
        /// An existing "ExchangeEdition" value is overwritten on a match and left alone otherwise.
        /// </summary>
        private static void AddEditionsToDictionary(SortedDictionary<string, string> dict, LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            bool foundEdition = false;
            // foundEdition makes the first matching key win. For example, if both Fqdn and Name
            // match different servers, the Fqdn server's edition is used.
            if (dict.ContainsKey("Fqdn"))
            {
                if (largeMailboxDetailReportVariables.exchangeServerNamesEditions.ContainsKey(dict["Fqdn"]))
                {
                    if (!foundEdition)
                    {
                        dict["ExchangeEdition"] = largeMailboxDetailReportVariables.exchangeServerNamesEditions[dict["Fqdn"]];
                        foundEdition = true;
                    }
                }
            }
            if (dict.ContainsKey("DistinguishedName"))
            {
                if (largeMailboxDetailReportVariables.exchangeServerNamesEditions.ContainsKey(dict["DistinguishedName"]))
                {
                    if (!foundEdition)
                    {
                        dict["ExchangeEdition"] = largeMailboxDetailReportVariables.exchangeServerNamesEditions[dict["DistinguishedName"]];
                        foundEdition = true;
                    }
                }
            }
            if (dict.ContainsKey("Name"))
            {
                if (largeMailboxDetailReportVariables.exchangeServerNamesEditions.ContainsKey(dict["Name"]))
                {
                    if (!foundEdition)
                    {
                        dict["ExchangeEdition"] = largeMailboxDetailReportVariables.exchangeServerNamesEditions[dict["Name"]];
                        foundEdition = true;
                    }
                }
            }
            if (dict.ContainsKey("Id"))
            {
                if (largeMailboxDetailReportVariables.exchangeServerNamesEditions.ContainsKey(dict["Id"]))
                {
                    if (!foundEdition)
                    {
                        dict["ExchangeEdition"] = largeMailboxDetailReportVariables.exchangeServerNamesEditions[dict["Id"]];
                        foundEdition = true;
                    }
                }
            }
            if (dict.ContainsKey("Identity"))
            {
                if (largeMailboxDetailReportVariables.exchangeServerNamesEditions.ContainsKey(dict["Identity"]))
                {
                    if (!foundEdition)
                    {
                        dict["ExchangeEdition"] = largeMailboxDetailReportVariables.exchangeServerNamesEditions[dict["Identity"]];
                        foundEdition = true;
                    }
                }
            }
            if (dict.ContainsKey("Server"))
            {
                if (largeMailboxDetailReportVariables.exchangeServerNamesEditions.ContainsKey(dict["Server"]))
                {
                    if (!foundEdition)
                    {
                        dict["ExchangeEdition"] = largeMailboxDetailReportVariables.exchangeServerNamesEditions[dict["Server"]];
                        foundEdition = true;
                    }
                }
            }
            if (dict.ContainsKey("ServerName"))
            {
                if (largeMailboxDetailReportVariables.exchangeServerNamesEditions.ContainsKey(dict["ServerName"]))
                {
                    if (!foundEdition)
                    {
                        dict["ExchangeEdition"] = largeMailboxDetailReportVariables.exchangeServerNamesEditions[dict["ServerName"]];
                        foundEdition = true;
                    }
                }
            }
            if (dict.ContainsKey("Guid"))
            {
                if (largeMailboxDetailReportVariables.exchangeServerNamesEditions.ContainsKey(dict["Guid"]))
                {
                    if (!foundEdition)
                    {
                        dict["ExchangeEdition"] = largeMailboxDetailReportVariables.exchangeServerNamesEditions[dict["Guid"]];
                        foundEdition = true;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the identifier-to-edition map from data.exchangeServer. Every identifier field
        /// of each server that has an "Edition" becomes a key for that edition. Servers without
        /// "Edition" are ignored.
        /// </summary>
        private static void PopulateEditionsDictionary(ExchangeAssessment2 data, LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            // With no servers, the map stays as the empty dictionary created in GenerateDocument,
            // so AddEditionsToDictionary finds no matches.
            if (data.exchangeServer.Count > 0)
            {
                largeMailboxDetailReportVariables.exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                // Keys are assigned with the indexer, so when two servers share an identifier
                // value, the later server's edition replaces the earlier one instead of throwing.
                foreach (SortedDictionary<string, string> server in data.exchangeServer)
                {
                    if (server.ContainsKey("Edition"))
                    {
                        if (server.ContainsKey("Name"))
                        {
                            largeMailboxDetailReportVariables.exchangeServerNamesEditions[server["Name"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Id"))
                        {
                            largeMailboxDetailReportVariables.exchangeServerNamesEditions[server["Id"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Identity"))
                        {
                            largeMailboxDetailReportVariables.exchangeServerNamesEditions[server["Identity"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Server"))
                        {
                            largeMailboxDetailReportVariables.exchangeServerNamesEditions[server["Server"]] = server["Edition"];
                        }
                        if (server.ContainsKey("ServerName"))
                        {
                            largeMailboxDetailReportVariables.exchangeServerNamesEditions[server["ServerName"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Fqdn"))
                        {
                            largeMailboxDetailReportVariables.exchangeServerNamesEditions[server["Fqdn"]] = server["Edition"];
                        }
                        if (server.ContainsKey("DistinguishedName"))
                        {
                            largeMailboxDetailReportVariables.exchangeServerNamesEditions[server["DistinguishedName"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Guid"))
                        {
                            largeMailboxDetailReportVariables.exchangeServerNamesEditions[server["Guid"]] = server["Edition"];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the body: an empty-data message, or the table of contents followed by one section
        /// per user with mailboxes. Each user section is passed to AddChunkIfNumberth, which can
        /// save the current document through pcm and start a new one every 500 users.
        /// </summary>
        public static void MainSection(WordDocument doc, PageChunkManager pcm, ExchangeAssessment2 data, IReportStyle reportStyle, LargeMailboxDetailReportVariables largeMailboxDetailReportVariables, ReportTheme theme)
        {
            // With no data or no users, the method writes a single message, saves that as the only
            // chunk, and skips the table of contents.
            if (data == null || data.users2.Count < 1)
            {
                doc.Body.Add(OfficeWordAPIUtil
                    .CreateParagraph(IL8NHelper._getstring(category, "S27", "No Mailboxes detected."),
                        HorizontalAlignmentType.Left, false, true, false));
                // This early return also leaves the counters at their reset values, since
                // TableOfContents never runs.
                pcm.SaveChunk(doc);
                return;
            }

            // Must run before the user loop, because AddEditionsToDictionary reads the map it
            // builds.
            PopulateEditionsDictionary(data, largeMailboxDetailReportVariables);

            // Must run before the loop: it sets lastUserCount and lastChunkNumber, which the
            // last-chunk check below depends on.
            TableOfContents(doc, data, largeMailboxDetailReportVariables);

            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S6", "Mailbox Users"), "Heading 1");
            // Bookmark target of the "Users" heading link written in the table of contents.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Users"), doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // i numbers the headings and bookmarks, and c is the position passed to the chunk
            // helper. Both start at 1 and advance only for users that are written, so they stay
            // equal.
            int i = 1;
            int c = 1;
            foreach (ExchangeUser2 user in data.users2)
            {
                // Users without mailboxes are skipped before any counter changes, keeping
                // numbering aligned with the table of contents.
                if (user.mailboxes.Count < 1) continue;

                string DisplayName = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DisplayName", "");
                string PrimarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "PrimarySmtpAddress", "");
                if (PrimarySmtpAddress != "") DisplayName += " (" + PrimarySmtpAddress + ")";

                // A page break precedes every user except the first overall and the first of each
                // 500-user chunk (i = 501, 1001, and so on, where i % 500 == 1). Those users start
                // a fresh chunk document.
                if (i != 1 && !(i % everyTh == 1))
                    OfficeWordAPIUtil.AddPageBreak(doc);
                // Bookmark named from the localized "User" string plus the running number, placed
                // just before the user's heading.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "User") + i.ToString(), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + i.ToString() + " - " + DisplayName, "Heading 2");

                if (CustomReportHelperNA.IncludeSection(largeMailboxDetailReportVariables.customReportTemplate, "Used vs Quota Graphic"))
                {
                    AddQuotaPieChart(doc, data, user, largeMailboxDetailReportVariables);
                }

                // Runs even when the Mailbox Properties section is excluded. It adds
                // ExchangeEdition to the first mailbox dictionary before that dictionary is
                // rendered.
                AddEditionsToDictionary(user.mailboxes[0], largeMailboxDetailReportVariables);
                if (CustomReportHelperNA.IncludeSection(largeMailboxDetailReportVariables.customReportTemplate, "Mailbox Properties"))
                {
                    AddMailboxSummaryTable(doc, user.mailboxes[0], reportStyle, largeMailboxDetailReportVariables);
                }

                AddEditionsToDictionary(user.userDictionary, largeMailboxDetailReportVariables);
                if (CustomReportHelperNA.IncludeSection(largeMailboxDetailReportVariables.customReportTemplate, "User Properties"))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    AddUserSummaryTable(doc, user.userDictionary, reportStyle, largeMailboxDetailReportVariables);
                }


                if (CustomReportHelperNA.IncludeSection(largeMailboxDetailReportVariables.customReportTemplate, "Mailbox Statistics"))
                {
                    // Statistics are shown only when the user has a stats-bearing mailbox and at
                    // least one stats entry; only the first entry is used.
                    if (user.hasMailboxWithStats && user.mailboxStats.Count > 0)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        AddMailboxStatsTable(doc, user.mailboxStats[0], reportStyle, largeMailboxDetailReportVariables);
                    }
                }

                // CAS settings exist only for some users. The edition lookup and the table both
                // use only the first CAS entry.
                if (user.casMailboxes.Count > 0)
                {
                    AddEditionsToDictionary(user.casMailboxes[0], largeMailboxDetailReportVariables);
                    if (CustomReportHelperNA.IncludeSection(largeMailboxDetailReportVariables.customReportTemplate, "Client Access Server (CAS) Settings"))
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        AddCasSummaryTable(doc, user.casMailboxes[0], reportStyle, largeMailboxDetailReportVariables);
                    }
                }

                if (CustomReportHelperNA.IncludeSection(largeMailboxDetailReportVariables.customReportTemplate, "Member of Distribution Lists"))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    AddDistributionListTable(doc, data, user, largeMailboxDetailReportVariables);
                }

                if (CustomReportHelperNA.IncludeSection(largeMailboxDetailReportVariables.customReportTemplate, "Mailbox Folders"))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    AddFoldersTable(doc, data, user, largeMailboxDetailReportVariables);
                }
                // lastChunk is true only for the final written user: after n - 1 users the counter
                // is n - 1, and n - 1 + 1 equals lastUserCount = n. With 1200 users, this happens
                // on the 1200th.
                bool lastChunk = false;

                if (largeMailboxDetailReportVariables.contentAddedOutsideToCCount + 1 == largeMailboxDetailReportVariables.lastUserCount)
                {
                    lastChunk = true;
                }
                bool isLastChunk = false;
                // doc is passed by ref, so the helper can replace it with a new document after
                // saving a chunk; later appends then go to the replacement. The saved report name,
                // module name, style and lastChunkNumber let new chunks get matching headers.
                OfficeWordAPIUtil.AddChunkIfNumberth(ref doc, pcm, c, everyTh, lastChunk, ref isLastChunk, largeMailboxDetailReportVariables.lastChunkNumber, largeMailboxDetailReportVariables.reportName, largeMailboxDetailReportVariables.moduleName, largeMailboxDetailReportVariables._reportStyle, theme);
                // All three counters advance only after the chunk check, so the check sees the
                // count of users written before the current one.
                c++;
                largeMailboxDetailReportVariables.contentAddedOutsideToCCount++;
                i++;
            }
        }

        /// <summary>
        /// Renders a property dictionary as two-column rows. First it maps each raw key and value
        /// to a display name and value, then writes the rows sorted by display name.
        /// </summary>
        public static void AddRowsToTable(Table table, SortedDictionary<string, string> rows, Int32[] pctWidth,
            IReportStyle reportStyle)
        {
            // SortedDictionary orders rows by display name. Add throws if two source keys map to
            // the same display name.
            SortedDictionary<string, string> renameProperties = new SortedDictionary<string, string>();
            foreach (KeyValuePair<string, string> entry in rows)
            {
                string key = entry.Key;
                string val = entry.Value;
                // Values that are empty or exactly "{}" produce no row.
                if (val == "" || val == "{}") continue; // Skip adding empty rows

                // Try a quick lookup
                string newName = "";
                string newVal = "";
                // The lookup decides both the label and the shown value. An empty returned name
                // means the property is not displayed.
                ExchangeAssessment2.LookupPropertyNameAndValue(key, val, out newName, out newVal);
                if (newName == "") continue;

                // Add new value to dictionary
                renameProperties.Add(newName, newVal);
            }

            // j is the zero-based row position passed to the styling helper for each row.
            int j = 0;
            foreach (KeyValuePair<string, string> entry in renameProperties)
            {
                string key = entry.Key;
                string val = entry.Value;

                Cell cell1 = OfficeWordAPIUtil.CreateCell(
                    key, HorizontalAlignmentType.Left, true, false, false, pctWidth[0]);
                // Every value goes through the style's date formatter, which receives non-date
                // values as well.
                Cell cell2 = OfficeWordAPIUtil.CreateCell(
                    reportStyle.GetDateFormattedWithTime(val),
                    HorizontalAlignmentType.Left, false, false, false, pctWidth[1]);

                Row row = new Row();
                row.Add(cell1);
                row.Add(cell2);
                // Each row is added with header level 1 and its row position j.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1,OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, j);
                j++;
            }
        }

        /// <summary>
        /// Writes the "Mailbox Properties" block: template-resolved heading and optional intro
        /// text, then a 33/67 two-column table built by AddRowsToTable.
        /// </summary>
        public static void AddMailboxSummaryTable(
            WordDocument doc,
            SortedDictionary<string, string> values,
            IReportStyle reportStyle,
            LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(largeMailboxDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Mailbox Properties", IL8NHelper._getstring(category, "S8", "Mailbox Properties"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Intro text is added only when the template supplies non-empty text.
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Int32[] pctWidth = { 33, 67 };
            AddRowsToTable(table, values, pctWidth, reportStyle);
            doc.Body.Add(table);
            // Two trailing empty paragraphs separate this table from whatever MainSection writes
            // next.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Same layout as the mailbox block, for the user dictionary under the "User Properties"
        /// template key.
        /// </summary>
        public static void AddUserSummaryTable(
            WordDocument doc,
            SortedDictionary<string, string> values,
            IReportStyle reportStyle,
            LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(largeMailboxDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "User Properties", IL8NHelper._getstring(category, "S9", "User Properties"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Int32[] pctWidth = { 33, 67 };
            AddRowsToTable(table, values, pctWidth, reportStyle);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Same layout as the other property blocks, for CAS settings. It adds two extra empty
        /// paragraphs before its heading, on top of the two MainSection already adds.
        /// </summary>
        public static void AddCasSummaryTable(
            WordDocument doc,
            SortedDictionary<string, string> values,
            IReportStyle reportStyle,
            LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(largeMailboxDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Client Access Server (CAS) Settings", IL8NHelper._getstring(category, "S22", "Client Access Server (CAS) Settings"));

            // Added in addition to MainSection's spacing, so this block is preceded by four empty
            // paragraphs.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Int32[] pctWidth = { 33, 67 };
            AddRowsToTable(table, values, pctWidth, reportStyle);
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Adds a Used versus Free pie chart for the user's mailbox, in GB or MB. It does nothing
        /// when the user has no stats or an unlimited quota.
        /// </summary>
        public static void AddQuotaPieChart(WordDocument doc, ExchangeAssessment2 data, ExchangeUser2 user, LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            // An unlimited mailbox has no free figure to chart, so no chart is added.
            if (!user.hasMailboxWithStats || user.mailboxSizeIsUnlimited) return;

            string sz = "GB";
            // Bytes divided by 1024^3 give GB. For example, 2147483648 bytes become 2.0.
            double used = user.mailboxSizeBytesUsedTotal / (1024 * 1024 * 1024.0d);
            double free = user.mailboxSizeBytesFree / (1024 * 1024 * 1024.0d);
            // reset to megabytes if we're showing less than 1 gb
            if ((used < 1) && (free < 1))
            {
                // Switches to MB only when both figures are below 1 GB. For example, 500 MB used
                // and 200 MB free give 500.0 and 200.0.
                used = user.mailboxSizeBytesUsedTotal / (1024 * 1024.0d);
                free = user.mailboxSizeBytesFree / (1024 * 1024.0d);
                sz = "MB";
            }
            // Rounding happens before the int casts below, and those casts truncate. For example,
            // 1.99 GB is shown as a slice of 1.
            used = Math.Round(used, 2);
            free = Math.Round(free, 2);

            // Slice values are whole numbers, so amounts under one unit become 0.
            Dictionary<string, int> data2 = new Dictionary<string, int>();
            // When used rounds to 0, the chart has only a Free slice.
            if (used != 0)
            {
                data2.Add(IL8NHelper._getstring(category, "S10", "Used"), (int)(used));
            }
            // True when both figures are 0 (or free is the exact negative of used); the Free slice
            // is then forced to 0.
            if (free == -1.0d * used)
            {
                data2.Add(IL8NHelper._getstring(category, "S11", "Free"), (int)0);
            }
            else
            {
                data2.Add(IL8NHelper._getstring(category, "S11", "Free"), (int)(free));
            }
            // Chart style depends on the report's quality setting. Legacy, Standard2D and
            // Transparent3D are handled; any other value adds no chart.
            if (largeMailboxDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // The title repeats the unit twice, for example "Used GB vs Quota GB", using the
                // unit chosen above.
                Bitmap chart = ChartsAndGraphs.PieChart(data2, IL8NHelper._getstring(category, "S24", "Used") + " " + sz + " " + IL8NHelper._getstring(category, "S25", "vs") + " " + IL8NHelper._getstring(category, "S26", "Quota") + " " + sz);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Left));
                // Each bitmap is disposed after its paragraph is built.
                chart.Dispose();
            }
            else if (largeMailboxDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap chart = ChartsAndGraphs.PieChartBigger(data2, IL8NHelper._getstring(category, "S24", "Used") + " " + sz + " " + IL8NHelper._getstring(category, "S25", "vs") + " " + IL8NHelper._getstring(category, "S26", "Quota") + " " + sz, false, new ChartSettings(largeMailboxDetailReportVariables._reportStyle.GetAlphaValue()));
                // The image is scaled to width 640 and one third of the rendered bitmap height.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Left));
                chart.Dispose();
            }
            else if (largeMailboxDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap chart = ChartsAndGraphs.PieChartBigger(data2, IL8NHelper._getstring(category, "S24", "Used") + " " + sz + " " + IL8NHelper._getstring(category, "S25", "vs") + " " + IL8NHelper._getstring(category, "S26", "Quota") + " " + sz, true, new ChartSettings(largeMailboxDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Left));
                chart.Dispose();
            }
        }

        /// <summary>
        /// Writes a three-column table of the distribution groups the user belongs to: name, alias
        /// and primary address.
        /// </summary>
        public static void AddDistributionListTable(
            WordDocument doc,
            ExchangeAssessment2 data,
            ExchangeUser2 user,
            LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            // The title is resolved before the membership check, but nothing is written when the
            // user has no groups.
            CustomReportHelperNA.GetSectionTitleAndText(largeMailboxDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Member of Distribution Lists", IL8NHelper._getstring(category, "S13", "Member of Distribution Lists"));

            // Groups are keyed by display name; SortedDictionary iteration lists them
            // alphabetically.
            SortedDictionary<string, ExchangeDistributionGroup2> usersGroups = data.GetUsersDistriubtionGroups(user);
            // With no groups, no heading or table is added, but the two empty paragraphs from
            // MainSection remain.
            if (usersGroups.Count < 1) return;

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Int32[] pctWidth = { 33, 33, 33 };

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Cell header1 = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S14", "Distribution List"), HorizontalAlignmentType.Left, true, false, false, pctWidth[0]);
            Cell header2 = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S15", "Alias"), HorizontalAlignmentType.Left, true, false, false, pctWidth[1]);
            Cell header3 = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S16", "Primary Email Address"), HorizontalAlignmentType.Left, true, false, false, pctWidth[2]);
            Row row = new Row();
            row.Add(header1);
            row.Add(header2);
            row.Add(header3);


            // The header row uses level 0; data rows below use level 1 and their zero-based
            // position c.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0,OfficeWordAPIUtil.ReportModernizationTableType);

            int c = 0;

            // The first column shows the dictionary key, the name the groups are sorted by.
            foreach (KeyValuePair<string, ExchangeDistributionGroup2> entry in usersGroups)
            {
                string displayName = entry.Key;
                ExchangeDistributionGroup2 group = entry.Value;
                string alias = ExchangeAssessment2.GetDictionaryValue(group.groupDictionary, IL8NHelper._getstring(category, "S15", "Alias"), "");
                string primarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(group.groupDictionary, "PrimarySmtpAddress", "");

                Cell data1 = OfficeWordAPIUtil.CreateCell(
                    displayName, HorizontalAlignmentType.Left, false, false, false, pctWidth[0]);
                Cell data2 = OfficeWordAPIUtil.CreateCell(
                    alias, HorizontalAlignmentType.Left, false, false, false, pctWidth[1]);
                Cell data3 = OfficeWordAPIUtil.CreateCell(
                    primarySmtpAddress, HorizontalAlignmentType.Left, false, false, false, pctWidth[2]);
                Row dataRow = new Row();
                dataRow.Add(data1);
                dataRow.Add(data2);
                dataRow.Add(data3);
                ReportModernUtil.AddRowToTableReportModernization(table, dataRow, 1,OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, c);
                c++;

            }



            // No trailing spacing is added here; the next block supplies its own.
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes a four-column table of the user's folder statistics: path, type, item count and
        /// size. Each size is normalized to megabytes with two decimals.
        /// </summary>
        public static void AddFoldersTable(
            WordDocument doc,
            ExchangeAssessment2 data,
            ExchangeUser2 user,
            LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            // When there are no folder statistics, nothing is written, not even the heading.
            if (user.mailboxFolderStats.Count < 1) return;

            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(largeMailboxDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Mailbox Folders", IL8NHelper._getstring(category, "S17", "Mailbox Folders"));

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // Column widths sum to 100, with most of the width given to the folder path.
            Int32[] pctWidth = { 51, 21, 12, 16 };

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Cell header1 = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S18", "Folder Path"), HorizontalAlignmentType.Left, true, false, false, pctWidth[0]);
            Cell header2 = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S19", "Folder Type"), HorizontalAlignmentType.Left, true, false, false, pctWidth[1]);
            Cell header3 = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S20", "Items"), HorizontalAlignmentType.Left, true, false, false, pctWidth[2]);
            Cell header4 = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S21", "Size"), HorizontalAlignmentType.Left, true, false, false, pctWidth[3]);
            Row row = new Row();
            row.Add(header1);
            row.Add(header2);
            row.Add(header3);
            row.Add(header4);


            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0,OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (SortedDictionary<string, string> stat in user.mailboxFolderStats)
            {
                string folderPath = ExchangeAssessment2.GetDictionaryValue(stat, "FolderPath", "");
                string folderType = ExchangeAssessment2.GetDictionaryValue(stat, "FolderType", "");
                string itemsInFolder = ExchangeAssessment2.GetDictionaryValue(stat, "ItemsInFolder", "");
                string folderSize = ExchangeAssessment2.GetDictionaryValue(stat, "FolderSize", "");

                // The raw size text is cut to a number in one of two ways, depending on the
                // recorded Exchange version.
                if (data.exchangeVersion == "exchange2007")
                {
                    // For "exchange2007", every "B" character is removed, leaving a number that
                    // TryParse can read as bytes.
                    folderSize = folderSize.Replace("B", "");
                }
                else folderSize = Utility.GetStringBetween(folderSize, "(", " ").Trim();

                // Other versions keep the text between "(" and the next space. For example, "X
                // (2,097,152 bytes)" yields "2,097,152".
                Double fsz = 0;
                // Parses with the thread culture set in GenerateDocument, where a thousands
                // separator is allowed. If parsing fails, fsz stays 0 and the cell shows "0.00
                // MB".
                Double.TryParse(folderSize, out fsz);
                fsz /= (1024 * 1024); // megabytes
                fsz = Math.Round(fsz, 2);
                // Dividing by 1048576 gives MB. For example, 2097152 becomes "2.00 MB", with
                // separators from the current culture.
                folderSize = String.Format("{0:n2} MB", fsz);

                Cell Data1 = OfficeWordAPIUtil.CreateCell(
                    folderPath, HorizontalAlignmentType.Left, false, false, false, pctWidth[0]);
                Cell Data2 = OfficeWordAPIUtil.CreateCell(
                    folderType, HorizontalAlignmentType.Left, false, false, false, pctWidth[1]);
                Cell Data3 = OfficeWordAPIUtil.CreateCell(
                    itemsInFolder, HorizontalAlignmentType.Left, false, false, false, pctWidth[2]);
                Cell Data4 = OfficeWordAPIUtil.CreateCell(
                    folderSize, HorizontalAlignmentType.Left, false, false, false, pctWidth[3]);
                Row dataRow = new Row();
                dataRow.Add(Data1);
                dataRow.Add(Data2);
                dataRow.Add(Data3);
                dataRow.Add(Data4);
                // Folder rows are added without a row position, unlike the other tables in this
                // class.
                ReportModernUtil.AddRowToTableReportModernization(table, dataRow, 1,OfficeWordAPIUtil.ReportModernizationTableType);
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the "Mailbox Statistics" block for one stats dictionary, using the same
        /// two-column layout as the property blocks.
        /// </summary>
        public static void AddMailboxStatsTable(
            WordDocument doc,
            SortedDictionary<string, string> values,
            IReportStyle reportStyle,
            LargeMailboxDetailReportVariables largeMailboxDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(largeMailboxDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Mailbox Statistics", IL8NHelper._getstring(category, "S23", "Mailbox Statistics"));

            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Int32[] pctWidth = { 33, 67 };
            AddRowsToTable(table, values, pctWidth, reportStyle);
            // No trailing empty paragraphs are added here; MainSection adds spacing before the
            // next block.
            doc.Body.Add(table);
        }
    }
}
