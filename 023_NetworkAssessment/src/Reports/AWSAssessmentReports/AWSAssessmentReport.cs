/*
 * Builds an AWS account assessment as a landscape Word document from one AwsData snapshot.
 * GenerateAssessmentDocument sets the thread culture from the data, prepares the shared
 * IReportStyle, and writes headers and a cover. It then makes three ordered passes over the
 * section tree in _sections: GetReportSections builds it, TableOfContents numbers each entry and
 * assigns its bookmark id, and PrintReportSections writes each heading and runs its Render
 * delegate. Those delegates read _aws and fill the body through three table builders: key/value
 * tables, row-per-item tables, and summaries tables whose cells stack labelled selector values.
 * Exceptions are logged and swallowed, and the caller's culture is restored.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.aws;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using Annotation = Independentsoft.Office.Word.Annotations.Annotation;
using Hyperlink = Independentsoft.Office.Word.Hyperlink;
using HyperlinkType = Independentsoft.Office.Word.HyperlinkType;
using Table = Independentsoft.Office.Word.Tables.Table;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using System.IO;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Customization;
using System.Linq;
using Task = System.Threading.Tasks.Task;
using NetworkAssessment.Reports.AWSAssessmentReports.Util;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
    /// <summary>
    /// Keeps per-run state in its fields. GenerateAssessmentDocument overwrites _reportStyle and
    /// _aws at the start of each call, and GetReportSections replaces _sections, so the section
    /// renderers and date helpers work only after a generation call has set them. The public
    /// helpers ReplaceDateMinValueWithNever and ReplaceDateMinValueWithEmpty dereference
    /// _reportStyle, so on a fresh instance they throw a NullReferenceException.
    /// </summary>
    public class AWSAssessmentReport
    {
        /// <summary>
        /// Resource group passed as the first argument of every IL8NHelper._getstring lookup in
        /// this class. Each lookup also gives a key such as "S53" and the English fallback text.
        /// </summary>
        public const string category = "AWS Assessment Report";

        /// <summary>
        /// Assigned from the reportStyle argument at the start of each generation. Besides page
        /// layout and headers, it supplies GetDateFormattedWithTimeZoneAndConvertTimeZone, which
        /// formats nearly every date shown in the tables.
        /// </summary>
        public IReportStyle _reportStyle;

        /// <summary>
        /// AWS data for the current run. Every section renderer pulls its rows from here, and
        /// IsDateMoreThan30DaysOld compares against its runDate.
        /// </summary>
        AwsData _aws;

        /// <summary>
        /// Ordered section tree: each key is a top-level section and each value is its subsections,
        /// or null when it has none. GetReportSections builds it, TableOfContents numbers and
        /// bookmarks it in place, and PrintReportSections renders it. List order is both the
        /// table-of-contents order and the page order.
        /// </summary>
        List<KeyValuePair<ReportSection, List<ReportSection>>> _sections;

        /// <summary>
        /// Renders into a fresh in-memory stream and returns its contents.
        /// GenerateAssessmentDocument catches and logs its own failures, so this still returns
        /// normally on error; a failure before doc.Save yields an empty array.
        /// </summary>
        public byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AwsData awsData)
        {
            MemoryStream ms = new MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle, ms, awsData);

            // ToArray copies the whole buffer regardless of the stream position left by Save.
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the full report into ms, and the steps must keep their order. Style settings come
        /// before headers and cover. The section list comes before the table of contents. The table
        /// of contents comes before the section bodies, because only TableOfContents fills in the
        /// section numbers and bookmark ids that the bodies print.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, MemoryStream ms, AwsData awsData)
        {
            // Captured before the try so it can be restored after the try/catch, on both the
            // success path and the logged-failure path. The culture set below stays in force for
            // the whole render, including the number formatting and date parsing done by the
            // helpers in this class.
            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            _aws = awsData;

            try
            {
                // A null or empty culture falls back to en-US. If the runtime does not recognise
                // the name, the CultureInfo constructor throws inside the try: the error is
                // logged, nothing is saved into ms, and the original culture is still restored.
                if (string.IsNullOrEmpty(awsData.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(awsData.culture);


                // These settings go on the shared style object before any header, footer or cover
                // is written, so everything it draws uses the landscape layout and this header
                // padding.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 80;
                // The style takes its run date from the AWS data here, before the cover and
                // headers are drawn.
                _reportStyle.SetRunDateAWS(awsData);

                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs graphMaker = new ChartsAndGraphs(theme);

                // A single section carries the shared margins and the landscape page size from the
                // style, so every page of the report uses the same layout.
                var doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                var section = new Section();

                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;

                // The style set is assigned before any content is added to the body.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The company titles below repeat the same keys S1 and S2, so the cover name and
                // the header title always come from the same two strings.
                string mainTitle = IL8NHelper._getstring(category, "S1", "AWS Assessment");
                string alternateMainTitle = IL8NHelper._getstring(category, "S2", "AWS ASSESSMENT");

                string companyTitle = IL8NHelper._getstring(category, "S1", "AWS Assessment");
                string alternateCompanyTitle = IL8NHelper._getstring(category, "S2", "AWS ASSESSMENT");

                // The flag picks one of two header/footer layouts. Only the modernized one takes
                // the style and theme objects and an extra empty-string argument.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    _reportStyle.SetHeadersAndFootersReportModernization(doc, mainTitle, alternateMainTitle, reportStyle, theme, "");
                else
                    _reportStyle.SetHeadersAndFooters(doc, mainTitle, alternateMainTitle);

                // The S2 string, whose default is uppercase, goes first and the S1 string second.
                // This list is assigned before AddCoverTable is called on the next step.
                _reportStyle.ReportName = new List<string> { alternateCompanyTitle, companyTitle };

                // Cover, then a page break so the table of contents starts on its own page.
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // GetReportSections must run before TableOfContents, which assigns SectionNumber
                // and BookmarkId to every entry. PrintReportSections then reads those values for
                // headings and bookmarks. Swapping the last two calls would print headings without
                // numbers and bookmarks with no id set.
                GetReportSections();
                TableOfContents(doc);
                PrintReportSections(doc);

                // Saving is the last step in the try, so any earlier exception leaves ms
                // untouched.
                doc.Save(ms);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown. A caller learns of a failure only
                // through an empty or missing document.
                ReportLogger.Log(ex);
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
        }

        #region Sections

        /// <summary>
        /// Builds the fixed list of eight top-level sections in report order. Parents that have
        /// subsections get a null Render, which PrintReportSections checks before invoking; AWS
        /// Regions and the Enabled Services list have no subsections and render directly. Every
        /// subsection here has a non-null Render, and PrintReportSections relies on that because it
        /// invokes subsection delegates without a null check. To add a section, add an entry here
        /// with its own renderer; numbering and bookmarks follow automatically.
        /// </summary>
        private void GetReportSections()
        {
            _sections = new List<KeyValuePair<ReportSection, List<ReportSection>>>();

            // The contact subsections are built from _aws at this point, so their count varies
            // with the number of contacts in the data.
            AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S4", "Account and Contact Information"), null),
                GetContactInfoSections());

            // No subsection list is passed, so AddSection stores null as the value. Both the table
            // of contents and the printer then treat the entry as a leaf.
            AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S5", "AWS Regions"), AWSRegionsSection));
            AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S6", "Enabled AWS Services List"), AWSServicesSection));

            AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S7", "IAM"), null),
                new List<ReportSection>
                {
                    new ReportSection(IL8NHelper._getstring(category, "S8", "User Groups"), IAMUserGroupsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S9", "Users"), IAMUsersSection),
                    new ReportSection(IL8NHelper._getstring(category, "S10", "Roles"), IAMRolesSection),
                    new ReportSection(IL8NHelper._getstring(category, "S11", "Policies"), IAMPoliciesSection),
                    new ReportSection(IL8NHelper._getstring(category, "S12", "Identity Providers"), IAMIdentityProvidersSection)
                });


            AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S13", "VPC"), null),
                new List<ReportSection>
                {
                    new ReportSection(IL8NHelper._getstring(category, "S14", "VPCs"), VPCsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S15", "NAT Gateways"), VPCNATGatewaysSection),
                    new ReportSection(IL8NHelper._getstring(category, "S16", "Subnets"), VPCSubnetsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S17", "Internet Gateways"), VPCInternetGatewaysSection),
                    new ReportSection(IL8NHelper._getstring(category, "S18", "VPN Connections"), VPCVPNConnectionsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S19", "Peering Connections"), VPCPeeringConnectionsSection)
                });

            AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S20", "EC2"), null),
                new List<ReportSection>
                {
                    new ReportSection(IL8NHelper._getstring(category, "S21", "Instances"), EC2InstancesSection),
                    new ReportSection(IL8NHelper._getstring(category, "S22", "Elastic IPs"), EC2ElasticIPsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S23", "Keypairs"), EC2KeypairsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S24", "Placement Groups"), EC2PlacementGroupsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S25", "Snapshots"), EC2SnapshotsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S26", "Dedicated Hosts"), EC2DedicatedHostsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S27", "Load Balancers"), EC2LoadBalancersSection),
                    new ReportSection(IL8NHelper._getstring(category, "S28", "Security Groups"), EC2SecurityGroupsSection),
                    new ReportSection(IL8NHelper._getstring(category, "S29", "Volumes"), EC2VolumesSection)
                });

            AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S30", "RDS"), null),
                new List<ReportSection>
                {
                    new ReportSection(IL8NHelper._getstring(category, "S31", "DB Instances"), RDSDBInstancesSection),
                    new ReportSection(IL8NHelper._getstring(category, "S32", "Reserved Instances"), RDSReservedInstancesSection),
                    new ReportSection(IL8NHelper._getstring(category, "S33", "Snapshots"), RDSSnapshotsSection)
                });

            AddSection(_sections, new ReportSection(IL8NHelper._getstring(category, "S34", "S3"), null),
                new List<ReportSection>
                {
                    new ReportSection(IL8NHelper._getstring(category, "S35", "Summary"), S3SummarySection),
                    new ReportSection(IL8NHelper._getstring(category, "S36", "Buckets"), S3BucketsSection)
                });
        }

        /// <summary>
        /// Always starts with the Account Information subsection. It then adds one subsection for
        /// the primary contact if GetPrimaryContactInformation returns one, and one for each value
        /// from GetContactInformation(false), in the order that dictionary yields them. Each title
        /// is prefixed with the contact's ContactType, so a ContactType of "Billing" gives "Billing
        /// Contact Information" with the English default.
        /// </summary>
        private List<ReportSection> GetContactInfoSections()
        {
            List<ReportSection> sections = new List<ReportSection>();

            // Account Information is added unconditionally, so this subsection list is never empty
            // even when the data holds no contacts.
            sections.Add(new ReportSection(IL8NHelper._getstring(category, "S3", "Account Information"), AccountSettingsSection));

            AccountInfo primaryContact = _aws.GetPrimaryContactInformation();

            if (primaryContact != null)
            {
                // The lambda captures primaryContact, so the contact's fields are read when the
                // section is rendered, not now.
                sections.Add(new ReportSection(primaryContact.ContactType + " " + IL8NHelper._getstring(category, "S262", "Contact Information"),
                    (doc) => ContactInformationSection(doc, primaryContact)));
            }

            // Each foreach iteration has its own otherContact variable, so every lambda below
            // keeps its own contact rather than all sharing the last one.
            foreach (AccountInfo otherContact in _aws.GetContactInformation(false).Values)
            {
                sections.Add(new ReportSection(otherContact.ContactType + " " + IL8NHelper._getstring(category, "S262", "Contact Information"),
                    (doc) => ContactInformationSection(doc, otherContact)));
            }

            return sections;
        }

        /// <summary>
        /// Stores the pair as given. A missing subsection list stays null rather than becoming
        /// empty, which is why readers of _sections check kvp.Value for null.
        /// </summary>
        private void AddSection(List<KeyValuePair<ReportSection, List<ReportSection>>> sections, ReportSection section, List<ReportSection> subsections = null)
        {
            sections.Add(new KeyValuePair<ReportSection, List<ReportSection>>(section, subsections));
        }

        /// <summary>
        /// Writes the "Table of Contents" heading and one link per section and subsection. As a
        /// side effect it sets SectionNumber and BookmarkId on every ReportSection in _sections.
        /// Numbering is 1-based and follows list order: top-level entries get "n" and subsections
        /// "n.m". The two branches differ in link layout and in bookmark source strings, but each
        /// BookmarkId is stored on its object, so the later AddBookmark calls match the links
        /// whichever branch ran.
        /// </summary>
        private void TableOfContents(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S54", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            if (OfficeWordAPIUtil.ReportModernizationEnabled == true)
            {
                // Modernized layout: each parent's subsections are numbered first, so their link
                // texts can go to the same call that writes the parent link. For example, IAM is
                // the fourth entry. User Groups becomes "4.1", with bookmark source "4.1User
                // Groups" and link text "4.1 User Groups", and the parent gets bookmark source "4
                // - IAM".
                int sectionNumber = 1;

                foreach (var kvp in _sections)
                {
                    // Subsection numbering restarts at 1 for every top-level section.
                    int subsectionNumber = 1;

                    List<KeyValuePair<string, string>> subsectionTitles = new List<KeyValuePair<string, string>>();

                    // Leaf sections such as AWS Regions have a null value and get an empty
                    // subsection title list.
                    if (kvp.Value != null)
                    {
                        foreach (ReportSection s in kvp.Value)
                        {
                            // The bookmark source joins number and title with no separator, unlike
                            // the legacy branch below. The resulting id is whatever
                            // SurveyResults.GetBookmarkId makes of that string.
                            s.BookmarkId = SurveyResults.GetBookmarkId(sectionNumber.ToString() + "." + subsectionNumber.ToString() + s.Title);

                            // Each pair holds the bookmark id to link to and the visible text,
                            // with number and title separated by a space.
                            subsectionTitles.Add(new KeyValuePair<string, string>(s.BookmarkId, sectionNumber.ToString() + "." + subsectionNumber.ToString() + " " + s.Title));

                            s.SectionNumber = string.Format("{0}.{1}", sectionNumber, subsectionNumber);

                            subsectionNumber++;
                        }
                    }

                    // The parent is stamped after its children in this branch but with the same
                    // sectionNumber, so the numbers match those of the legacy branch.
                    ReportSection section = kvp.Key;

                    section.BookmarkId = SurveyResults.GetBookmarkId(sectionNumber.ToString() + " - " + section.Title);
                    section.SectionNumber = sectionNumber.ToString();

                    // One call writes the parent link, with its number and the list of subsection
                    // links collected above.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(section.BookmarkId, section.Title, sectionNumber, doc, subsectionTitles);

                    sectionNumber++;
                }
            }
            else
            {
                // Legacy layout: the parent link is written first at level 0, then each subsection
                // at level 1. "n - Title" and "n.m - Title" serve as both the visible text and the
                // bookmark source.
                int sectionNumber = 1;

                foreach (var kvp in _sections)
                {
                    int subsectionNumber = 1;

                    ReportSection section = kvp.Key;

                    string sectionTitle = sectionNumber.ToString() + " - " + section.Title;
                    section.BookmarkId = SurveyResults.GetBookmarkId(sectionTitle);
                    section.SectionNumber = sectionNumber.ToString();

                    // Level 0 marks a top-level entry; the subsection links below use level 1.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(section.BookmarkId, sectionTitle, "", doc, 0);

                    if (kvp.Value != null)
                    {
                        foreach (ReportSection s in kvp.Value)
                        {
                            string subsectionTitle = sectionNumber.ToString() + "." + subsectionNumber.ToString() + " - " + s.Title;
                            s.BookmarkId = SurveyResults.GetBookmarkId(subsectionTitle);
                            s.SectionNumber = string.Format("{0}.{1}", sectionNumber, subsectionNumber);

                            OfficeWordAPIUtil.AddHyperlinkToBookmark(s.BookmarkId, subsectionTitle, "", doc, 1);
                            subsectionNumber++;
                        }
                    }
                    sectionNumber++;
                }
            }

            // Page break so the first section body starts on a new page after the contents list.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Walks _sections in order after TableOfContents has numbered it. Each top-level section
        /// gets a page-break heading and a bookmark, then its own body if Render is set. Each
        /// subsection follows with an empty paragraph, an H2 heading with bookmark, and its body.
        /// Subsection delegates are called without a null check, so every subsection added in
        /// GetReportSections or GetContactInfoSections needs a renderer.
        /// </summary>
        private void PrintReportSections(WordDocument doc)
        {
            foreach (var kvp in _sections)
            {
                ReportSection section = kvp.Key;

                AddSectionTitle(doc, section);
                // Parents that have subsections have no body of their own; only leaves such as AWS
                // Regions render content here.
                if (section.Render != null) { ((Action<WordDocument>)section.Render)(doc); }

                if (kvp.Value != null)
                {
                    foreach (ReportSection s in kvp.Value)
                    {
                        // Spacer between the previous body, or the parent heading, and the
                        // subsection heading.
                        OfficeWordAPIUtil.AddEmptyPara(doc);
                        AddSubSectionTitle(doc, s);
                        ((Action<WordDocument>)s.Render)(doc);
                    }
                }
            }
        }

        /// <summary>
        /// Heading text is "SectionNumber - Title", for example "4 - IAM". The page break is part
        /// of the heading helper, so every top-level section starts a page. The bookmark goes right
        /// after the heading and uses the id the table of contents already links to.
        /// </summary>
        private void AddSectionTitle(WordDocument doc, ReportSection sectionInfo)
        {
            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionInfo.SectionNumber + " - " + sectionInfo.Title);
            OfficeWordAPIUtil.AddBookmark(sectionInfo.BookmarkId, doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        /// <summary>
        /// Same pattern as AddSectionTitle, but with a level-2 heading and no page break, for
        /// example "4.1 - User Groups".
        /// </summary>
        private void AddSubSectionTitle(WordDocument doc, ReportSection sectionInfo)
        {
            OfficeWordAPIUtil.AddH2(doc, sectionInfo.SectionNumber + " - " + sectionInfo.Title);
            OfficeWordAPIUtil.AddBookmark(sectionInfo.BookmarkId, doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
        }

        #endregion

        #region Generic Helpers

        /// <summary>
        /// Gives localized Yes/No text for boolean AWS properties. The result is never empty, so in
        /// summaries tables the label is always shown.
        /// </summary>
        private string GetYesNoFromBool(bool yes)
        {
            return yes ? IL8NHelper._getstring(category, "S37", "Yes") : IL8NHelper._getstring(category, "S38", "No");
        }

        /// <summary>
        /// Used for the S3 logging and website-hosting flags. Like GetYesNoFromBool, it never
        /// returns an empty string.
        /// </summary>
        private string GetEnabledDisabledFromBool(bool enabled)
        {
            return enabled ? IL8NHelper._getstring(category, "S260", "Enabled") : IL8NHelper._getstring(category, "S261", "Disabled");
        }

        /// <summary>
        /// The compared text is DateTime.MinValue written as "yyyy-MM-dd HH:mm:ss", which this
        /// class treats as "no date". Only an exact match is replaced; a value with fractional
        /// seconds or different spacing goes to the style formatter. Used for last logins, where
        /// the localized "&lt;never&gt;" text is shown instead.
        /// </summary>
        public string ReplaceDateMinValueWithNever(string date)
        {
            return (date == "0001-01-01 00:00:00") ? IL8NHelper._getstring(category, "S198", "<never>") : _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(date);
        }

        /// <summary>
        /// Same test as ReplaceDateMinValueWithNever, but returns "". In a summaries table an empty
        /// value is skipped together with its label, so an unset expiry or deletion date leaves no
        /// trace in the cell. In a horizontal table it yields an empty cell.
        /// </summary>
        public string ReplaceDateMinValueWithEmpty(string date)
        {
            return (date == "0001-01-01 00:00:00") ? "" : _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(date);
        }

        /// <summary>
        /// Returns true when the date is more than 30 whole days before _aws.runDate. The text must
        /// be non-null and must match "yyyy-MM-dd HH:mm:ss" once fractional seconds are removed.
        /// Otherwise Contains or ParseExact throws, and the exception ends generation through the
        /// catch in GenerateAssessmentDocument. The DateTime.MinValue text parses normally and
        /// gives a span of thousands of years, so "never" logins count as old.
        /// </summary>
        private bool IsDateMoreThan30DaysOld(string date)
        {
            // Drops fractional seconds: "… 08:15:30.250" becomes "… 08:15:30" before parsing,
            // because the exact format has no fraction part.
            if (date.Contains('.'))
            {
                date = date.Split('.')[0];
            }

            // In a custom format the ':' stands for the culture's time separator, so the thread
            // culture set in GenerateAssessmentDocument takes part in parsing. AllowWhiteSpaces
            // tolerates extra spaces beyond what Trim removes.
            var d = DateTime.ParseExact(date.Trim(), "yyyy-MM-dd HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);

            // TimeSpan.Days truncates. A date 30 days and 23 hours before the run date gives 30
            // and returns false, while 31 days gives true. A date after runDate gives a negative
            // span and false.
            return (_aws.runDate - d).Days > 30;
        }

        #endregion

        #region Report Generation

        /// <summary>
        /// Two-column table with no header row. The key is right-aligned in a cell firstColPct wide
        /// and the value is centered in the remaining width, so firstColPct 20 gives a 20/80 split.
        /// Rows follow list order. An empty list still adds an empty table, rather than the "No
        /// Data" text the other builders print.
        /// </summary>
        private void AddVerticalDataTable(WordDocument doc, List<KeyValuePair<string, string>> data, int firstColPct)
        {
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (var kvp in data)
            {
                Row dataRow = new Row();

                Paragraph firstCol = OfficeWordAPIUtil.CreateParagraph(kvp.Key, HorizontalAlignmentType.Right);
                Cell firstCell = OfficeWordAPIUtil.CreateCell(firstCol, firstColPct);
                dataRow.Add(firstCell);

                Paragraph secondCol = OfficeWordAPIUtil.CreateParagraph(kvp.Value, HorizontalAlignmentType.Center);
                Cell secondCell = OfficeWordAPIUtil.CreateCell(secondCol, 100 - firstColPct);
                dataRow.Add(secondCell);

                ReportModernUtil.AddRowToTableReportModernization(t, dataRow);
            }

            doc.Body.Add(t);
        }

        /// <summary>
        /// Overload for rows of plain strings. Each string becomes a BasicColumnEntry with no bold
        /// and an empty color, and the BasicColumnEntry overload does the rendering.
        /// </summary>
        private void AddHorizontalDataTable(WordDocument doc, KeyValuePair<string, int>[] columnDefs, List<string[]> data, string noDataString, int verticalLinePlacement = 0)
        {
            List<BasicColumnEntry[]> colEntryRows = data.Select(sa => sa.Select(s => new BasicColumnEntry(s)).ToArray()).ToList();

            AddHorizontalDataTable(doc, columnDefs, colEntryRows, noDataString, verticalLinePlacement);
        }

        /// <summary>
        /// Adds a table with a bold header row from columnDefs, where each pair is header text and
        /// column width in percent, followed by one row per entry in rows. verticalLinePlacement is
        /// passed unchanged to the row helper for every row.
        /// </summary>
        private void AddHorizontalDataTable(WordDocument doc, KeyValuePair<string, int>[] columnDefs, List<BasicColumnEntry[]> rows, string noDataString, int verticalLinePlacement = 0)
        {
            // With no rows, only noDataString is written as a centered paragraph; no table and no
            // header row are added.
            if (rows.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, noDataString, HorizontalAlignmentType.Center, false, true);
                return;
            }

            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // columnDefs[0] is read unconditionally, so callers must pass at least one column
            // definition.
            Paragraph[] headers = new Paragraph[columnDefs.Length];
            int[] pcts = new int[columnDefs.Length];

            // Only the first header is centered and the rest are left-aligned, matching the
            // alignment of the data cells below.
            headers[0] = OfficeWordAPIUtil.CreateParagraph(columnDefs[0].Key, HorizontalAlignmentType.Center, true);
            pcts[0] = columnDefs[0].Value;

            for (int i = 1; i < columnDefs.Length; i++)
            {
                headers[i] = OfficeWordAPIUtil.CreateParagraph(columnDefs[i].Key, HorizontalAlignmentType.Left, true); ;
                pcts[i] = columnDefs[i].Value;
            }

            // The header row takes the widths in column order, and the data cells below reuse
            // pcts[j], so each cell keeps its column's width.
            ReportModernUtil.CreateHeaderRowReportModernization(headers, pcts, "Center", t, true, false);


            // Cells are built only up to the shorter of the row and the column list. A row with
            // seven values under six columns loses its seventh value, and a row with four values
            // under six columns gets only four cells.
            for (int i = 0; i < rows.Count; i++)
            {
                Row row = new Row();

                BasicColumnEntry[] rowData = rows[i];

                for (int j = 0; j < rowData.Length && j < columnDefs.Length; j++)
                {
                    BasicColumnEntry colData = rowData[j];
                    HorizontalAlignmentType align = (j == 0) ? HorizontalAlignmentType.Center : HorizontalAlignmentType.Left;
                    // Bold and Color come from the entry. String-only rows pass false and "",
                    // while the IAM users section passes "red" for stale logins.
                    Paragraph p = OfficeWordAPIUtil.CreateParagraph(colData.Text, align, colData.Bold, false, false, colData.Color);
                    Cell c = OfficeWordAPIUtil.CreateCell(p, pcts[j]);
                    row.Add(c);
                }

                ReportModernUtil.AddRowToTableReportModernization(t, row, verticalLinePlacement);
            }

            // Text size is applied to the whole table once all rows are in place, and the table is
            // then appended to the document body.
            OfficeWordAPIUtil.TableTextSize(t);
            doc.Body.Add(t);
        }

        /// <summary>
        /// Generic table in which each row describes one object and each cell can hold several
        /// labelled values. contentSelectors runs parallel to columnDefs: element i lists (label,
        /// selector) pairs for column i, evaluated in order against the row's object. A pair whose
        /// value is null or empty is skipped together with its label, and a null or empty label
        /// gives an unlabelled value. Columns past the shorter of the two arrays are not rendered.
        /// </summary>
        private void AddSummariesTable<T>(WordDocument doc, KeyValuePair<string, int>[] columnDefs, List<KeyValuePair<string, Func<T, string>>>[] contentSelectors, IEnumerable<T> dataObjects, string noDataString, int verticalLinePlacement = 0)
        {
            // Any() is evaluated before the foreach below, so the sequence is enumerated once for
            // this check and again for the rows. With no objects, noDataString is written and no
            // table is added.
            if (!dataObjects.Any())
            {
                OfficeWordAPIUtil.AddParagraph(doc, noDataString, HorizontalAlignmentType.Center, false, true);
                return;
            }

            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph[] headers = new Paragraph[columnDefs.Length];
            int[] pcts = new int[columnDefs.Length];

            // Unlike AddHorizontalDataTable, every header here is centered; the widths are still
            // taken from columnDefs in order.
            headers[0] = OfficeWordAPIUtil.CreateParagraph(columnDefs[0].Key, HorizontalAlignmentType.Center, true);
            pcts[0] = columnDefs[0].Value;

            for (int i = 1; i < columnDefs.Length; i++)
            {
                headers[i] = OfficeWordAPIUtil.CreateParagraph(columnDefs[i].Key, HorizontalAlignmentType.Center, true);
                pcts[i] = columnDefs[i].Value;
            }

            ReportModernUtil.CreateHeaderRowReportModernization(headers, pcts, "Center", t, true, false);

            // One table row per object, in the order the sequence yields them.
            foreach (T obj in dataObjects)
            {
                Row row = new Row();

                // For example, an EC2VPC with IsDefault true and an empty Tenancy gets a Details
                // cell holding a bold "Is Default" paragraph and a "Yes" paragraph, with nothing
                // for Tenancy. A cell whose selectors all return empty is still added, without
                // paragraphs, so the column positions stay aligned.
                for (int i = 0; i < contentSelectors.Length && i < columnDefs.Length; i++)
                {
                    Cell colCell = new Cell();

                    var colData = contentSelectors[i];

                    foreach (var kvp in colData)
                    {
                        string label = kvp.Key;
                        // Selectors run here, during rendering, so any formatting or lookup they
                        // do happens at this point, once for every object and column.
                        string value = kvp.Value.Invoke(obj);

                        if (string.IsNullOrEmpty(value))
                        {
                            // Skipping before the label is added keeps a label from appearing
                            // without its value.
                            continue;
                        }

                        if (!string.IsNullOrEmpty(label))
                        {
                            // Label paragraphs are bold and come before their value in the same
                            // cell.
                            Paragraph labelar = OfficeWordAPIUtil.CreateParagraph(label, HorizontalAlignmentType.Center, true);
                            colCell.Add(labelar);
                        }

                        Paragraph valuePara = OfficeWordAPIUtil.CreateParagraph(value, HorizontalAlignmentType.Center);
                        colCell.Add(valuePara);
                    }

                    row.Add(colCell);
                }

                // The caller's verticalLinePlacement goes to every row. The summaries sections
                // pass 1, except the S3 buckets table, which passes 0.
                ReportModernUtil.AddRowToTableReportModernization(t, row, verticalLinePlacement);
            }

            OfficeWordAPIUtil.TableTextSize(t);
            doc.Body.Add(t);
        }


        //just vertical table, with first column with shading
        private void AddShadedVerticalTable(WordDocument doc, List<KeyValuePair<string, string>> data, int firstColPct)
        {
            // Two-column key/value table like AddVerticalDataTable. Here the key cell is bold and
            // centered with white text on a hex-coded fill, and the value cell has black text on
            // another hex fill. Rows go through AddColoredRowToMicrosoftCloudLeftRightColTable,
            // not the row helper the other builders use.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // The two widths always add up to 100: 20 gives 20 and 80.
            int[] colPcts = new int[2] { firstColPct, 100 - firstColPct };

            foreach (var kvp in data)
            {
                Row dataRow = new Row();

                Paragraph firstCol = OfficeWordAPIUtil.CreateParagraph(kvp.Key, HorizontalAlignmentType.Center, true);
                Cell firstCell = OfficeWordAPIUtil.CreateCell(firstCol, colPcts[0]);
                OfficeWordAPIUtil.SetCellTextColor(firstCell, "white");
                OfficeWordAPIUtil.SetCellShadeHex(firstCell, "4472C4");



                Paragraph secondCol = OfficeWordAPIUtil.CreateParagraph(kvp.Value, HorizontalAlignmentType.Center, false);
                Cell secondCell = OfficeWordAPIUtil.CreateCell(secondCol, colPcts[1]);
                OfficeWordAPIUtil.SetCellTextColor(secondCell, "black");
                OfficeWordAPIUtil.SetCellShadeHex(secondCell, "D9E2F3");


                // Cells are added key first and value second, after both have their colors set.
                dataRow.Add(firstCell);
                dataRow.Add(secondCell);

                OfficeWordAPIUtil.AddColoredRowToMicrosoftCloudLeftRightColTable(t, dataRow);
            }

            doc.Body.Add(t);
        }

        #endregion



        #region Sections

        #region Contact Information

        /// <summary>
        /// Account Information body: a shaded two-row table of account id and organization id with
        /// a 20/80 split. When the account has no organization, the null-conditional gives a null
        /// value, which is passed straight into the value cell.
        /// </summary>
        private void AccountSettingsSection(WordDocument doc)
        {
            AccountSettings settings = _aws.GetAccountSettings();

            AddShadedVerticalTable(doc, new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S39", "Account ID"), settings.AccountId),
                new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S41", "Organization ID"), settings.Organization?.OrganizationId)
            }, 20);
        }

        /// <summary>
        /// One contact's details as a plain 20/80 key/value table, with values as stored. The
        /// contact is the object captured when GetContactInfoSections built the title.
        /// </summary>
        private void ContactInformationSection(WordDocument doc, AccountInfo contact)
        {
            AddVerticalDataTable(doc, new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S42", "Full Name"), contact.FullName),
                    new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S43", "Address"), contact.Address),
                    new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S44", "City"), contact.City),
                    new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S45", "State"), contact.State),
                    new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S46", "Postal Code"), contact.PostalCode),
                    new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S47", "Country"), contact.CountryCode),
                    new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S48", "Phone"), contact.PhoneNumber),
                    new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S49", "Company Name"), contact.CompanyName),
                    new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S50", "Website URL"), contact.Website),

                }, 20);
        }
        #endregion

        #region AWS Regions

        /// <summary>
        /// One row per region, with name and status in two equal columns. With no regions, the
        /// localized "No Data" paragraph is shown instead.
        /// </summary>
        private void AWSRegionsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S51", "Region"), 50),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S52", "Status"), 50),
            };

            var rows = _aws.GetRegions().Select(r => new string[] { r.RegionName, r.Status }).ToList();

            AddHorizontalDataTable(doc, columnDefs, rows, IL8NHelper._getstring(category, "S53", "No Data"));
        }
        #endregion

        #region AWS Services

        /// <summary>
        /// Lists only services whose Enabled flag is set, one row per service and region.
        /// </summary>
        private void AWSServicesSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S55", "Service"), 40),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S51", "Region"), 60),
            };

            Dictionary<string, string> serviceNames = AWSReportsUtil.GetAWSServiceNamesDict();

            // Names are replaced with readable ones before sorting, so rows are ordered by the
            // readable name. The rows are built as BasicColumnEntry directly and go to the
            // BasicColumnEntry overload.
            var rows = AWSReportsUtil.ReplaceServiceNamesWithReadableNames(_aws.GetServices().Where(s => s.Enabled), serviceNames)
                .OrderBy(s => s.ServiceName)
                .Select(s => new BasicColumnEntry[] { new BasicColumnEntry(s.ServiceName), new BasicColumnEntry(s.Region) })
                .ToList();

            AddHorizontalDataTable(doc, columnDefs, rows, IL8NHelper._getstring(category, "S53", "No Data"));            
        }
        #endregion

        #region IAM

        /// <summary>
        /// One row per IAM group; widths 20+15+25+25+15 add up to 100. The creation date goes
        /// through the style formatter without a minimum-value check.
        /// </summary>
        private void IAMUserGroupsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S57", "Name"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S58", "Path"), 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S59", "Group ID"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S60", "ARN"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S61", "Date Created"), 15),
            };

            var groups = _aws.GetIAMGroups();

            // Rows are plain strings, so the string overload wraps each value in a
            // BasicColumnEntry.
            var data = groups.Select(u => new string[] { u.GroupName, u.Path, u.GroupId, u.ARN, _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(u.CreationDate) }).ToList();

            AddHorizontalDataTable(doc, columnDefs, data, IL8NHelper._getstring(category, "S53", "No Data"));            
        }

        /// <summary>
        /// One row per IAM user; widths 20+10+20+20+15+15 add up to 100.
        /// </summary>
        private void IAMUsersSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S62", "Username"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S58", "Path"), 10),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S63", "User ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S60", "ARN"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S61", "Date Created"), 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S64", "Last Login"), 15),
            };

            var users = _aws.GetIAMUsers();

            // The last-login cell takes its text from ReplaceDateMinValueWithNever and its color
            // from IsDateMoreThan30DaysOld. A login 31 days before the run date shows in red and
            // one 10 days before shows in the default color. A login that never happened shows
            // "<never>" in red, because the minimum date counts as old. An unparseable LastLogin
            // stops the whole report through the catch in GenerateAssessmentDocument.
            var values = users.Select(u => new BasicColumnEntry[]
            { 
                new BasicColumnEntry(u.UserName), 
                new BasicColumnEntry(u.Path), 
                new BasicColumnEntry(u.UserID), 
                new BasicColumnEntry(u.ARN),
                new BasicColumnEntry(_reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(u.CreationDate)), 
                new BasicColumnEntry(ReplaceDateMinValueWithNever(u.LastLogin), false, IsDateMoreThan30DaysOld(u.LastLogin) ? "red" : "") 
            }).ToList();

            AddHorizontalDataTable(doc, columnDefs, values, IL8NHelper._getstring(category, "S53", "No Data"));           
        }


        /// <summary>
        /// Summaries table for IAM roles; widths add up to 100. The fifth header is empty, so the
        /// Details heading sits over two cells: identifiers in the fourth column, and dates and
        /// region in the fifth.
        /// </summary>
        private void IAMRolesSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S57", "Name"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S58", "Path"), 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S108", "Description"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>("", 20),
            };

            // The array order must match columnDefs: three unlabelled single values for name, path
            // and description, then two labelled lists. A role with an empty Description gets a
            // description cell with no paragraphs.
            var roleContentSelector = new List<KeyValuePair<string, Func<IAMRole, string>>>[]
            {
                new List<KeyValuePair<string, Func<IAMRole, string>>> { new KeyValuePair<string, Func<IAMRole, string>>(null, r => r.RoleName) },
                new List<KeyValuePair<string, Func<IAMRole, string>>> { new KeyValuePair<string, Func<IAMRole, string>>(null, r => r.Path) },
                new List<KeyValuePair<string, Func<IAMRole, string>>> { new KeyValuePair<string, Func<IAMRole, string>>(null, r => r.Description) },
                new List<KeyValuePair<string, Func<IAMRole, string>>>
                {
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S160", "Role ID"), r => r.RoleId),
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S60", "ARN"), r => r.ARN),
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S161", "Max Session Duration"), r => r.GetMaxSessionDurationFormatted()),
                },
                new List<KeyValuePair<string, Func<IAMRole, string>>>
                {
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"), r => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(r.CreateDate)),
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S162", "Last Used Date"), r => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(r.LastUsedDate)),
                    new KeyValuePair<string, Func<IAMRole, string>>(IL8NHelper._getstring(category, "S163", "Last Used Region"), r => r.LastUsedRegion),
                }            
            };

            var roles = _aws.GetIAMRoles();

            AddSummariesTable(doc, columnDefs, roleContentSelector, roles, IL8NHelper._getstring(category, "S53", "No Data"), 1);

        }

        /// <summary>
        /// Summaries table for managed policies; widths 20+10+23+22+25 add up to 100. The last
        /// column lists the users, groups and roles each policy is attached to.
        /// </summary>
        private void IAMPoliciesSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S57", "Name"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S58", "Path"), 10),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S108", "Description"), 23),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 22),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S154", "Attached Entities"), 25),
            };

            // Attached entities are joined as Path, Name and " (ID)", with ", " between them, so a
            // user with path "/" and name "ops" shows as "/ops (ID)". An empty attachment list
            // joins to "", which hides that label entirely.
            var roleContentSelector = new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>>[]
            {
                new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>> { new KeyValuePair<string, Func<IAMManagedPolicy, string>>(null, p => p.PolicyName) },
                new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>> { new KeyValuePair<string, Func<IAMManagedPolicy, string>>(null, p => p.Path) },
                new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>> { new KeyValuePair<string, Func<IAMManagedPolicy, string>>(null, p => p.Description) },
                new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>>
                {
                    new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S155", "Policy ID"), p => p.PolicyId),
                    new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"), p => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(p.CreateDate)),
                    new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S156", "Last Updated Date"), p => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(p.UpdatedDate)),
                },
                new List<KeyValuePair<string, Func<IAMManagedPolicy, string>>>
                {
                    new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S157", "Users"), p => string.Join(", ", p.AttachedUsers.Select(x => x.Path+x.UserName+" ("+x.UserID + ")"))),
                    new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S158", "Groups"), p => string.Join(", ", p.AttachedGroups.Select(x => x.Path+x.GroupName+" ("+x.GroupId + ")"))),
                    new KeyValuePair<string, Func<IAMManagedPolicy, string>>(IL8NHelper._getstring(category, "S159", "Roles"), p => string.Join(", ", p.AttachedRoles.Select(x => x.Path+x.RoleName+" ("+x.RoleId + ")"))),
                }           
            };

            var policies = _aws.GetIAMPolicies();

            AddSummariesTable(doc, columnDefs, roleContentSelector, policies, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }

        /// <summary>
        /// One row per identity provider in four equal columns. An unset ValidUntil becomes an
        /// empty cell, while Created always goes through the style formatter.
        /// </summary>
        private void IAMIdentityProvidersSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S60", "ARN"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S72", "Type"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S233", "Valid Until"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S234", "Created"), 25),
            };

            var providers = _aws.GetIAMIdentityProviders();

            var data = providers.Select(i => new string[] { i.ARN, i.Type, ReplaceDateMinValueWithEmpty(i.ValidUntil), _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(i.Created) }).ToList();

            AddHorizontalDataTable(doc, columnDefs, data, IL8NHelper._getstring(category, "S53", "No Data"), 1);            
        }

        #endregion

        #region Virtual Private Cloud (VPC)

        /// <summary>
        /// Summaries table for VPCs: five equal columns. The Details heading spans three cells
        /// (flags, DHCP/owner, CIDR blocks), and State sits in the last column without a label.
        /// </summary>
        private void VPCsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S199", "VPC ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 20),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<EC2VPC, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2VPC, string>>> { new KeyValuePair<string, Func<EC2VPC, string>>(null, v => v.VPCId) },
                new List<KeyValuePair<string, Func<EC2VPC, string>>>
                {
                    new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S200", "Is Default"), v => GetYesNoFromBool(v.IsDefault)),
                    new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S201", "Tenancy"), v => v.Tenancy)
                },
                new List<KeyValuePair<string, Func<EC2VPC, string>>>
                {
                    new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S202", "DHCP Options ID"), v => v.DHCPOptionsId),
                    new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S203", "Owner ID"), v => v.OwnerId)
                },
                new List<KeyValuePair<string, Func<EC2VPC, string>>>
                {
                    new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S204", "CIDR Blocks (IPv4)"), v => v.IPv4CIDRBlocks),
                    new KeyValuePair<string, Func<EC2VPC, string>>(IL8NHelper._getstring(category, "S205", "CIDR Blocks (IPv6)"), v => v.IPv6CIDRBlocks)
                },
                new List<KeyValuePair<string, Func<EC2VPC, string>>> { new KeyValuePair<string, Func<EC2VPC, string>>(null, v => v.State) },
            };

            var vpcs = _aws.GetEC2VPCs();

            AddSummariesTable(doc, columnDefs, roleContentSelector, vpcs, IL8NHelper._getstring(category, "S53", "No Data"), 1);            
        }

        /// <summary>
        /// Summaries table for NAT gateways, with the same five-column layout as the VPC table.
        /// </summary>
        private void VPCNATGatewaysSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S235", "NAT Gateway ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S68", "Status"), 20),
            };

            // The last column stacks State, the formatted creation date and Deleted. An unset
            // deletion date becomes "" and drops out together with its label.
            var roleContentSelector = new List<KeyValuePair<string, Func<EC2NatGateway, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2NatGateway, string>>> { new KeyValuePair<string, Func<EC2NatGateway, string>>(null, n => n.NatGatewayId) },
                new List<KeyValuePair<string, Func<EC2NatGateway, string>>>
                {
                    new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S85", "Elastic IP"), n => n.ElasticIp),
                    new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S80", "Private IP"), n => n.PrivateIp)
                },
                new List<KeyValuePair<string, Func<EC2NatGateway, string>>>
                {
                    new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S206", "Connectivity Type"), n => n.ConnectivityType),
                    new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S93", "Network Interface ID"), n => n.NetworkInterfaceId)
                },
                new List<KeyValuePair<string, Func<EC2NatGateway, string>>>
                {
                    new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S199", "VPC ID"), n => n.VPCId),
                    new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S75", "Subnet ID"), n => n.SubnetId),
                },
                new List<KeyValuePair<string, Func<EC2NatGateway, string>>>
                {
                    new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S82", "State"), n => n.State),
                    new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"), n => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(n.Created)),
                    new KeyValuePair<string, Func<EC2NatGateway, string>>(IL8NHelper._getstring(category, "S207", "Deleted"), n => ReplaceDateMinValueWithEmpty(n.Deleted)),
                },
            };

            var gateways = _aws.GetEC2NatGateways();

            AddSummariesTable(doc, columnDefs, roleContentSelector, gateways, IL8NHelper._getstring(category, "S53", "No Data"), 1);            
        }

        /// <summary>
        /// Summaries table for subnets. The Yes/No flags and the available-address count always
        /// produce text, so their labels always appear, while empty ARNs or IPv6 blocks are left
        /// out.
        /// </summary>
        private void VPCSubnetsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S75", "Subnet ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S68", "Status"), 20),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<EC2Subnet, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2Subnet, string>>> { new KeyValuePair<string, Func<EC2Subnet, string>>(null, s => s.SubnetId) },
                new List<KeyValuePair<string, Func<EC2Subnet, string>>>
                {
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S208", "Subnet ARN"), s => s.SubnetARN),
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S199", "VPC ID"), s => s.VPCId),
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S115", "Outpost ARN"), s => s.OutpostARN)
                },
                new List<KeyValuePair<string, Func<EC2Subnet, string>>>
                {
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S213", "CIDR Block (IPv4)"), s => s.IPv4CIDRBlock),
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S214", "CIDR Block (IPv6)"), s => s.IPv6CIDRBlock),
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S209", "Map Public IP on Launch"), s => GetYesNoFromBool(s.MapPublicIpOnLaunch)),
                },
                new List<KeyValuePair<string, Func<EC2Subnet, string>>>
                {
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S123", "Availability Zone"), s => s.AvailabilityZone),
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S210", "Is AZ Default"), s => GetYesNoFromBool(s.IsDefaultForAZ)),
                },
                new List<KeyValuePair<string, Func<EC2Subnet, string>>>
                {
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S82", "State"), s => s.State),
                    new KeyValuePair<string, Func<EC2Subnet, string>>(IL8NHelper._getstring(category, "S211", "Available IPv4 Addresses"), s => s.AvailableIPv4Count.ToString()),
                }
            };

            var subnets = _aws.GetEC2Subnets();

            AddSummariesTable(doc, columnDefs, roleContentSelector, subnets, IL8NHelper._getstring(category, "S53", "No Data"), 1);            
        }

        /// <summary>
        /// One row per internet gateway, with id, VPC, owner and state as stored.
        /// </summary>
        private void VPCInternetGatewaysSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S212", "Internet Gateway ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S199", "VPC ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S203", "Owner ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 20),
            };

            var gateways = _aws.GetEC2InternetGateways();

            var values = gateways.Select(g => new string[] { g.InternetGatewayId, g.VpcId, g.OwnerId, g.State }).ToList();

            AddHorizontalDataTable(doc, columnDefs, values, IL8NHelper._getstring(category, "S53", "No Data"), 1); 
        }

        /// <summary>
        /// Summaries table for VPN connections. The Gateways column shows whichever of the VPN,
        /// transit and customer gateway ids are non-empty. The Network CIDRs column shows up to
        /// four local and remote ranges.
        /// </summary>
        private void VPCVPNConnectionsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S236", "VPN Connection ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S227", "Gateways"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S215", "Network CIDRs"), 20),           
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<EC2VpnConnection, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2VpnConnection, string>>> { new KeyValuePair<string, Func<EC2VpnConnection, string>>(null, v => v.VpnConnectionId) },
                new List<KeyValuePair<string, Func<EC2VpnConnection, string>>>
                {
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S219", "Category"), v => v.Category),
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S72", "Type"), v => v.Type),
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S220", "Tunnel IP Version"), v => v.TunnelInsideIpVersion)
                },
                new List<KeyValuePair<string, Func<EC2VpnConnection, string>>>
                {
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S82", "State"), v => v.State),
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S221", "Acceleration Enabled"), v => GetYesNoFromBool(v.EnableAcceleration)),
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S222", "Static Routes Only"), v => GetYesNoFromBool(v.StaticRoutesOnly)),
                },
                new List<KeyValuePair<string, Func<EC2VpnConnection, string>>>
                {
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S216", "VPN Gateway ID"), v => v.VpnGatewayId),
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S217", "Transit Gateway ID"), v => v.TransitGatewayId),
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S218", "Customer Gateway ID"), v => v.CustomerGatewayId)
                },
                new List<KeyValuePair<string, Func<EC2VpnConnection, string>>>
                {
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S223", "Local (IPv4)"), v => v.LocalIPv4NetworkCIDR),
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S224", "Local (IPv6)"), v => v.LocalIPv6NetworkCIDR),
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S225", "Remote (IPv4)"), v => v.RemoteIPv4NetworkCIDR),
                    new KeyValuePair<string, Func<EC2VpnConnection, string>>(IL8NHelper._getstring(category, "S226", "Remote (IPv6)"), v => v.RemoteIPv6NetworkCIDR)
                }
            };

            var connections = _aws.GetEC2VpnConnections();

            AddSummariesTable(doc, columnDefs, roleContentSelector, connections, IL8NHelper._getstring(category, "S53", "No Data"), 1);            
        }

        /// <summary>
        /// Summaries table for peering connections; widths 20 plus five times 16 add up to 100.
        /// Each middle column shows one attribute twice, labelled Requester and Accepter, so the
        /// two sides read one above the other.
        /// </summary>
        private void VPCPeeringConnectionsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S228", "Peering Connection ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S76", "VPC ID"), 16),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S229", "CIDR"), 16),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S51", "Region"), 16),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S113", "Owner ID"), 16),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S52", "Status"), 16),
            };

            // The status column starts with an unlabelled status, followed by Expires only when
            // the expiration is not the minimum date.
            var roleContentSelector = new List<KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>> { new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(null, v => v.PeeringConnectionId) },
                new List<KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>>
                {
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S230", "Requester"), v => v.RequesterVpcId),
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S231", "Accepter"), v => v.AccepterVpcId)
                },                
                new List<KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>>
                {
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S230", "Requester"), v => v.RequesterCIDR),
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S231", "Accepter"), v => v.AccepterCIDR)
                },
                new List<KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>>
                {
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S230", "Requester"), v => v.RequesterRegion),
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S231", "Accepter"), v => v.AccepterRegion)
                },
                new List<KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>>
                {
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S230", "Requester"), v => v.RequesterOwnerId),
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S231", "Accepter"), v => v.AccepterOwnerId)
                },
                new List<KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>>
                {
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(null, v => v.Status),
                    new KeyValuePair<string, Func<EC2VpcPeeringConnection, string>>(IL8NHelper._getstring(category, "S232", "Expires"), v => ReplaceDateMinValueWithEmpty(v.Expiration)),
                }                
            };

            var peeringConnections = _aws.GetEC2VpcPeeringConnections();


            AddSummariesTable(doc, columnDefs, roleContentSelector, peeringConnections, IL8NHelper._getstring(category, "S53", "No Data"), 1);            
        }

        #endregion

        #region EC2

        /// <summary>
        /// Summaries table for EC2 instances; widths 20+10+18+17+20+15 add up to 100. The private
        /// and public columns each show only the address and DNS name that are present.
        /// </summary>
        private void EC2InstancesSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S65", "Instance ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S72", "Type"), 10),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S67", "Private Address"), 18),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S237", "Public Address"), 17),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S66", "Summary"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S68", "Status"), 15),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<EC2Instance, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2Instance, string>>> { new KeyValuePair<string, Func<EC2Instance, string>>(null, i => i.InstanceId) },
                new List<KeyValuePair<string, Func<EC2Instance, string>>> { new KeyValuePair<string, Func<EC2Instance, string>>(null, i => i.InstanceType) },
                new List<KeyValuePair<string, Func<EC2Instance, string>>>
                {
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S80", "Private IP"), i => i.PrivateIPAddress),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S79", "Private DNS Name"), i => i.PrivateDNSName)
                },
                new List<KeyValuePair<string, Func<EC2Instance, string>>>
                {
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S78", "Public IP"), i => i.PublicIPAddress),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S77", "Public DNS Name"), i => i.PublicDNSName)
                },
                new List<KeyValuePair<string, Func<EC2Instance, string>>>
                {
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S69", "Architecture"), i => i.Architecture),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S70", "Image ID"), i => i.ImageId),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S71", "Life Cycle"), i => i.InstanceLifeCycle),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S73", "Key Name"), i => i.KeyName),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S74", "Security Groups"), i => i.SecurityGroupNames),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S75", "Subnet ID"), i => i.SubnetId),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S76", "VPC ID"), i => i.VPCId),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S81", "IPv6 Address"), i => i.IPV6Address),
                },
                new List<KeyValuePair<string, Func<EC2Instance, string>>>
                {
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S82", "State"), i => i.State),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S83", "Monitoring"), i =>  i.MonitoringStatus),
                    new KeyValuePair<string, Func<EC2Instance, string>>(IL8NHelper._getstring(category, "S84", "Launch Time"), i => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(i.LaunchTime)),
                },
            };

            var instances = _aws.GetEC2Instances();

            AddSummariesTable(doc, columnDefs, roleContentSelector, instances, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }

        /// <summary>
        /// Summaries table for Elastic IPs: five unlabelled single-value columns, then two Details
        /// cells, the last with an empty header. Widths across the seven columns add up to 100.
        /// </summary>
        private void EC2ElasticIPsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S85", "Elastic IP"), 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S87", "Scope"), 10),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S88", "Public IP Pool"), 10),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S89", "Private IP"), 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S92", "Network Border Group"), 11),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 19),
                    new KeyValuePair<string, int>("", 20),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<EC2Address, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2Address, string>>> { new KeyValuePair<string, Func<EC2Address, string>>(null, i => i.PublicIP) },
                new List<KeyValuePair<string, Func<EC2Address, string>>> { new KeyValuePair<string, Func<EC2Address, string>>(null, i => i.Scope) },
                new List<KeyValuePair<string, Func<EC2Address, string>>> { new KeyValuePair<string, Func<EC2Address, string>>(null, i => i.PublicIPv4Pool) },
                new List<KeyValuePair<string, Func<EC2Address, string>>> { new KeyValuePair<string, Func<EC2Address, string>>(null, i => i.PrivateIP) },
                new List<KeyValuePair<string, Func<EC2Address, string>>> { new KeyValuePair<string, Func<EC2Address, string>>(null, i => i.NetworkBorderGroup) },
                new List<KeyValuePair<string, Func<EC2Address, string>>>
                {
                    new KeyValuePair<string, Func<EC2Address, string>>(IL8NHelper._getstring(category, "S90", "Customer Owned IP"), i => i.CustomerOwnedIP),
                    new KeyValuePair<string, Func<EC2Address, string>>(IL8NHelper._getstring(category, "S91", "Customer Owned IP Pool"), i => i.CustomerOwnedIPv4Pool),
                    new KeyValuePair<string, Func<EC2Address, string>>(IL8NHelper._getstring(category, "S93", "Network Interface ID"), i => i.NetworkInterfaceId),
                    new KeyValuePair<string, Func<EC2Address, string>>(IL8NHelper._getstring(category, "S94", "Network Interface Owner ID"), i => i.NetworkInterfaceOwnerId),
                },
                new List<KeyValuePair<string, Func<EC2Address, string>>>
                {
                    new KeyValuePair<string, Func<EC2Address, string>>(IL8NHelper._getstring(category, "S95", "Associated Instance ID"), i => i.InstanceId),
                    new KeyValuePair<string, Func<EC2Address, string>>(IL8NHelper._getstring(category, "S96", "Allocation ID"), i => i.AllocationId),
                    new KeyValuePair<string, Func<EC2Address, string>>(IL8NHelper._getstring(category, "S97", "Association ID"), i => i.AssociationId),
                },
            };

            var addresses = _aws.GetEC2Addresses();

            AddSummariesTable(doc, columnDefs, roleContentSelector, addresses, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }

        /// <summary>
        /// One row per key pair in five equal columns; the creation time goes through the style
        /// formatter.
        /// </summary>
        private void EC2KeypairsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S73", "Key Name"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S98", "Key Pair ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S99", "Fingerprint"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S100", "Creation Time"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S101", "Type"), 20),
            };

            var keypairs = _aws.GetEC2KeyPairs();

            var data = keypairs.Select(kp => new string[] { kp.KeyName, kp.KeyPairId, kp.FingerPrint, _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(kp.CreateTime), kp.Type }).ToList();

            AddHorizontalDataTable(doc, columnDefs, data, IL8NHelper._getstring(category, "S53", "No Data"));            
        }

        /// <summary>
        /// One row per placement group; PartitionCount goes into the string row as stored. Widths
        /// add up to 100.
        /// </summary>
        private void EC2PlacementGroupsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S102", "Group Name"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S103", "Group ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S104", "Group ARN"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S105", "Strategy"), 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S106", "Partition Count"), 10),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 10),
            };

            var groups = _aws.GetEC2PlacementGroups();

            var data = groups.Select(g => new string[] { g.GroupName, g.GroupId, g.GroupARN, g.Strategy, g.PartitionCount, g.State }).ToList();

            AddHorizontalDataTable(doc, columnDefs, data, IL8NHelper._getstring(category, "S53", "No Data"));
        }

        /// <summary>
        /// Summaries table for EBS snapshots. Volume size gets a " GiB" suffix. The restore expiry
        /// date is dropped when unset. The KMS key id is replaced by "" for unencrypted snapshots,
        /// so its label appears only for encrypted ones.
        /// </summary>
        private void EC2SnapshotsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S107", "Snapshot ID"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S108", "Description"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>("", 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S109", "Encryption"), 15),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<EC2Snapshot, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2Snapshot, string>>> { new KeyValuePair<string, Func<EC2Snapshot, string>>(null, s => s.ShapshotId) },
                new List<KeyValuePair<string, Func<EC2Snapshot, string>>> { new KeyValuePair<string, Func<EC2Snapshot, string>>(null, s => s.Description) },
                new List<KeyValuePair<string, Func<EC2Snapshot, string>>>
                {
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S82", "State"), s => s.State),
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S110", "Start Time"), s => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(s.StartTime)),
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S111", "Volume ID"), s => s.VolumeId),
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S112", "Volume Size"), s => s.VolumeSize+" GiB"),
                },
                new List<KeyValuePair<string, Func<EC2Snapshot, string>>>
                {
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S113", "Owner ID"), s => s.OwnerId),
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S114", "Owner Alias"), s => s.OwnerAlias),
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S115", "Outpost ARN"), s => s.OutpostARN),
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S116", "Archived"), s => GetYesNoFromBool(s.IsArchived)),
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S117", "Re-archives On"), s => ReplaceDateMinValueWithEmpty(s.RestoreExpiryTime)),
                },
                new List<KeyValuePair<string, Func<EC2Snapshot, string>>>
                {
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S118", "Encrypted"), s => GetYesNoFromBool(s.Encrypted)),
                    new KeyValuePair<string, Func<EC2Snapshot, string>>(IL8NHelper._getstring(category, "S119", "KMS Key ID"), s => s.Encrypted ? s.KMSKeyId : ""),
                },
            };

            var snapshots = _aws.GetEC2Snapshots();

            AddSummariesTable(doc, columnDefs, roleContentSelector, snapshots, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }

        /// <summary>
        /// Summaries table for dedicated hosts, with a wide 55 percent Details column between id
        /// and status.
        /// </summary>
        private void EC2DedicatedHostsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S120", "ID"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 55),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S68", "Status"), 20),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<EC2DedicatedHost, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2DedicatedHost, string>>> { new KeyValuePair<string, Func<EC2DedicatedHost, string>>(null, h => h.HostId) },
                new List<KeyValuePair<string, Func<EC2DedicatedHost, string>>>
                {
                    new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S121", "Instance Type"), h => h.InstanceType),
                    new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S122", "Reservation ID"), h => h.HostReservationId),
                    new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S123", "Availability Zone"), h => h.AvailabilityZone),
                    new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S113", "Owner ID"), h => h.OwnerId),
                    new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S115", "Outpost ARN"), h => h.OutpostARN),
                },             
                new List<KeyValuePair<string, Func<EC2DedicatedHost, string>>>
                {
                    new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S82", "State"), h => h.State),
                    new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S124", "Allocation Time"), h => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(h.AllocationTime)),
                    new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S125", "Auto-Placement"), h => h.AutoPlacement),
                    new KeyValuePair<string, Func<EC2DedicatedHost, string>>(IL8NHelper._getstring(category, "S126", "Host Recovery"), h => h.HostRecovery),
                },
            };

            var hosts = _aws.GetEC2DedicatedHosts();

            AddSummariesTable(doc, columnDefs, roleContentSelector, hosts, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }

        /// <summary>
        /// Summaries table for load balancers. The final column shows State without a label, under
        /// the State header.
        /// </summary>
        private void EC2LoadBalancersSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S127", "Name"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 15),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>[]
            {
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>> { new KeyValuePair<string, Func<EBSLoadBalancer, string>>(null, b => b.LoadBalancerName) },
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>
                {
                    new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S101", "Type"), s => s.Type),
                    new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S128", "DNS Name"), s => s.DNSName)
                },
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>
                {
                    new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S60", "ARN"), s => s.LoadBalancerARN),
                    new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S100", "Creation Time"), s => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(s.CreatedTime))
                },
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>
                {
                    new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S129", "Availability Zones"), s => s.AvailabilityZones),
                    new KeyValuePair<string, Func<EBSLoadBalancer, string>>(IL8NHelper._getstring(category, "S130", "VPC ID"), s => s.VPCId)
                },
                new List<KeyValuePair<string, Func<EBSLoadBalancer, string>>>
                {
                    new KeyValuePair<string, Func<EBSLoadBalancer, string>>(null, s => s.State)
                },
            };

            var balancers = _aws.GetEBSLoadBalancers();

            AddSummariesTable(doc, columnDefs, roleContentSelector, balancers, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }

        /// <summary>
        /// One row per security group; widths 20+20+20+15+13+12 add up to 100. The last cell joins
        /// both rule counts into one string, for example "Inbound: 3 Outbound: 2" with the English
        /// defaults.
        /// </summary>
        private void EC2SecurityGroupsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S102", "Group Name"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S103", "Group ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S108", "Description"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S130", "VPC ID"), 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S113", "Owner ID"), 13),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S131", "Rule Count"), 12),
            };

            var groups = _aws.GetEC2SecurityGroups();

            var data = groups.Select(g => new string[]
            { 
                g.GroupName, 
                g.GroupId, 
                g.Description, 
                g.VPCId, 
                g.OwnerId, 
                IL8NHelper._getstring(category, "S132", "Inbound: ")+g.InboundRuleCount                + " "+IL8NHelper._getstring(category, "S133", "Outbound: ")+g.OutbondRuleCount
            }).ToList();

            AddHorizontalDataTable(doc, columnDefs, data, IL8NHelper._getstring(category, "S53", "No Data"));
        }

        /// <summary>
        /// Summaries table for volumes. Size, IOPS and throughput are converted with ToString and
        /// given suffixes, so they are never empty and show even at zero, for example "0 MiB/s".
        /// </summary>
        private void EC2VolumesSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S134", "Volume ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S135", "Volume Type"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>("", 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S82", "State"), 20),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<EC2Volume, string>>>[]
            {
                new List<KeyValuePair<string, Func<EC2Volume, string>>> { new KeyValuePair<string, Func<EC2Volume, string>>(null, v => v.VolumeId) },
                new List<KeyValuePair<string, Func<EC2Volume, string>>> { new KeyValuePair<string, Func<EC2Volume, string>>(null, v => v.VolumeType) },
                new List<KeyValuePair<string, Func<EC2Volume, string>>>
                {
                    new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S136", "Size"), v => v.Size.ToString()+" GiB"),
                    new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S137", "IOPS"), v => v.Iops.ToString()),
                    new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S138", "Throughput"), v => v.Throughput.ToString()+" MiB/s")
                },
                new List<KeyValuePair<string, Func<EC2Volume, string>>>
                {
                    new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S123", "Availability Zone"), v => v.AvailabilityZone),
                    new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S107", "Snapshot ID"), v => v.SnapshotId),
                    new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S139", "Attached Instance IDs"), v => v.AttachmentsByInstanceId),
                    new KeyValuePair<string, Func<EC2Volume, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"), v => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(v.Created)),
                },
                new List<KeyValuePair<string, Func<EC2Volume, string>>>
                {
                    new KeyValuePair<string, Func<EC2Volume, string>>(null, v => v.State)
                },
            };

            var volumes = _aws.GetEC2Volumes();

            AddSummariesTable(doc, columnDefs, roleContentSelector, volumes, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }
        #endregion

        #region RDS

        /// <summary>
        /// Summaries table for RDS instances, with the engine shown as "Engine (Version)" and three
        /// Details cells. When MultiAZ is set, the localized "Multi-AZ" text is appended directly
        /// after the availability zone text, with no separator. Values converted with ToString are
        /// never empty and always appear.
        /// </summary>
        private void RDSDBInstancesSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S141", "Instance Identifier"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S143", "Engine"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 15),
                    new KeyValuePair<string, int>("", 15),
                    new KeyValuePair<string, int>("", 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S142", "Status"), 15),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<RDSDatabase, string>>>[]
            {
                new List<KeyValuePair<string, Func<RDSDatabase, string>>> { new KeyValuePair<string, Func<RDSDatabase, string>>(null, d => d.InstanceIdentifier) },
                new List<KeyValuePair<string, Func<RDSDatabase, string>>> { new KeyValuePair<string, Func<RDSDatabase, string>>(null, d => d.Engine+" ("+d.EngineVersion+")") },
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>
                {
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S184", "Cluster Identifier"), d => d.ClusterIdentifier),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S123", "Availability Zone"), d => d.AvailabilityZone + (d.MultiAZ ? IL8NHelper._getstring(category, "S185", "Multi-AZ") : "")),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S186", "Region"), d => d.Region),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S187", "Associated Roles"), d => d.AssociatedRoles),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S153", "Creation Date"), d => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(d.Created))
                },
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>
                {
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S148", "Instance Port"), d => d.InstancePort),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S188", "Preferred Maintenance Window"), d => d.PreferedMaintenenceWindow),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S189", "Security Groups"), d => d.SecurityGroups),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S190", "Subnet Group"), d => d.DBSubnetGroupName),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S191", "Option Group"), d => d.OptionGroup),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S192", "Promotion Tier"), d => d.PromotionTier.ToString()),
                },
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>
                {
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S144", "Allocated Storage"), d => d.AllocatedStorage.ToString()+" GiB"),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S193", "Max Allocated Storage"), d => d.MaxAllocatedStorage.ToString()),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S178", "Storage Type"), d => d.StorageType),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S137", "IOPS"), d => d.Iops.ToString()),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S194", "Character Set"), d => d.CharacterSetName),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S118", "Encrypted"), d => GetYesNoFromBool(d.Encrypted))
                },
                new List<KeyValuePair<string, Func<RDSDatabase, string>>>
                {
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S196", "Instance Status"), d => d.InstanceStatus),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S197", "Activity Stream Status"), d => d.ActivityStreamStatus),
                    new KeyValuePair<string, Func<RDSDatabase, string>>(IL8NHelper._getstring(category, "S195", "Pending Changes"), d => d.PendingChanges.ToString()),
                },
            };

            var databases = _aws.GetRDSDataBases();

            AddSummariesTable(doc, columnDefs, roleContentSelector, databases, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }

        /// <summary>
        /// Summaries table for RDS reserved instances. StartTime is shown as stored rather than
        /// through the style's date formatter, and the duration comes from GetDurationFormatted.
        /// </summary>
        private void RDSReservedInstancesSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S164", "Reserved Instance ID"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S165", "Product Description"), 30),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S68", "Status"), 25),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<RDSReservedInstance, string>>>[]
            {
                new List<KeyValuePair<string, Func<RDSReservedInstance, string>>> { new KeyValuePair<string, Func<RDSReservedInstance, string>>(null, r => r.ReservedInstanceId) },
                new List<KeyValuePair<string, Func<RDSReservedInstance, string>>> { new KeyValuePair<string, Func<RDSReservedInstance, string>>(null, r => r.ProductDescription) },
                new List<KeyValuePair<string, Func<RDSReservedInstance, string>>>
                {
                    new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S166", "Instance Class"), r => r.DBInstanceClass),
                    new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S167", "Instance Count"), r => r.DBInstanceCount.ToString()),
                    new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S168", "Offering Type"), r => r.OfferingType),
                    new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S169", "Multi-AZ"), r => GetYesNoFromBool(r.MultiAZ))
                },
                new List<KeyValuePair<string, Func<RDSReservedInstance, string>>>
                {
                    new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S82", "State"), r => r.State),
                    new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S170", "Start Time"), r => r.StartTime),
                    new KeyValuePair<string, Func<RDSReservedInstance, string>>(IL8NHelper._getstring(category, "S171", "Duration"), r => r.GetDurationFormatted())
                },
            };

            var instances = _aws.GetRDSReservedInstances();

            AddSummariesTable(doc, columnDefs, roleContentSelector, instances, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }

        /// <summary>
        /// Summaries table for RDS snapshots. The last transaction time is dropped when it holds
        /// the minimum date, while both creation times always go through the style formatter.
        /// </summary>
        private void RDSSnapshotsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S172", "Snapshot ARN"), 30),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>("", 25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S173", "Instance Details"), 25),
            };

            var roleContentSelector = new List<KeyValuePair<string, Func<RDSDBSnapshot, string>>>[]
            {
                new List<KeyValuePair<string, Func<RDSDBSnapshot, string>>> { new KeyValuePair<string, Func<RDSDBSnapshot, string>>(null, s => s.SnapshotARN) },
                new List<KeyValuePair<string, Func<RDSDBSnapshot, string>>>
                {
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S174", "Instance Identifier"), s => s.DBInstanceIdentifier),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S175", "Snapshot Type"), s => s.SnapshotType),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S68", "Status"), s => s.Status),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S176", "VPC ID"), s => s.VPCId)
                },
                new List<KeyValuePair<string, Func<RDSDBSnapshot, string>>>
                {
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S177", "Snapshot Creation Time"), s => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(s.SnapshotCreateTime)),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S144", "Allocated Storage"), s => s.AllocatedStorage.ToString()+" GiB"),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S178", "Storage Type"), s => s.StorageType),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S118", "Encrypted"), s => GetYesNoFromBool(s.Encrypted)),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S179", "Timezone"), s => s.Timezone)
                },
                new List<KeyValuePair<string, Func<RDSDBSnapshot, string>>>
                {
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S180", "Instance Creation Time"), s => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(s.InstanceCreateTime)),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S143", "Engine"), s => s.Engine),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S181", "Port"), s => s.Port.ToString()),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S123", "Availability Zone"), s => s.AvailabilityZone),
                    new KeyValuePair<string, Func<RDSDBSnapshot, string>>(IL8NHelper._getstring(category, "S183", "Latest Transaction"), s => ReplaceDateMinValueWithEmpty(s.LastDBTransactionTime))
                },
            };

            var snapshots = _aws.GetRDSDBSnapshots();

            AddSummariesTable(doc, columnDefs, roleContentSelector, snapshots, IL8NHelper._getstring(category, "S53", "No Data"), 1);
        }
        #endregion

        #region S3

        /// <summary>
        /// Three-row key/value table of storage, object count and average size, with a 20/80 split;
        /// the values are shown as the summary strings hold them.
        /// </summary>
        private void S3SummarySection(WordDocument doc)
        {
            S3Summary summary = _aws.GetS3Summary();

            AddVerticalDataTable(doc, new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S238", "Total Storage"), summary.TotalBucketSize),
                new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S239", "Object Count"), summary.ObjectCount),
                new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S240", "Avg. Object Size"), summary.AvgObjectSize)
            }, 20);
        }

        /// <summary>
        /// Summaries table for S3 buckets; widths add up to 100. The Tags column is built from the
        /// data: one labelled entry per tag key found on any bucket, produced by
        /// GetS3BucketsTagEntries. Rows are sorted by bucket name, and verticalLinePlacement is 0,
        /// unlike the other summaries tables.
        /// </summary>
        private void S3BucketsSection(WordDocument doc)
        {
            KeyValuePair<string, int>[] columnDefs = new KeyValuePair<string, int>[]
            {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S152", "Bucket Name"), 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S241", "Versioning"), 15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S242", "Public Access"), 18),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S109", "Encryption"), 17),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S86", "Details"), 20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S243", "Tags"), 15),
            };

            // Fetched before the selectors are built, because the tag column's entries are derived
            // from this list.
            var buckets = _aws.GetS3Buckets();

            var roleContentSelector = new List<KeyValuePair<string, Func<S3Bucket, string>>>[]
            {
                new List<KeyValuePair<string, Func<S3Bucket, string>>> { new KeyValuePair<string, Func<S3Bucket, string>>(null, x => x.BucketName) },
                new List<KeyValuePair<string, Func<S3Bucket, string>>>
                {
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S244", "Versioning Status"), x => x.VersioningStatus),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S245", "MFA Delete Enabled"), x => GetYesNoFromBool(x.MFADeleteEnabled)),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S246", "Object Lock"), x => x.ObjLock),
                },
                new List<KeyValuePair<string, Func<S3Bucket, string>>>
                {
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S247", "Is Public"), x => GetYesNoFromBool(x.IsPublic)),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S248", "Block Public Policy"), x => GetYesNoFromBool(x.BlockPublicPolicy)),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S249", "Block Public ACLs"), x => GetYesNoFromBool(x.BlockPublicAcls)),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S250", "Ignore Public ACLs"), x => GetYesNoFromBool(x.IgnorePublicAcls)),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S251", "Restrict Public Buckets"), x => GetYesNoFromBool(x.RestictPublicBuckets)),
                },
                new List<KeyValuePair<string, Func<S3Bucket, string>>>
                {
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S252", "Bucket Key Enabled"), x => GetYesNoFromBool(x.BucketKeyEnabled)),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S253", "Encryption Algorithm"), x => x.EncryptionAlgorithm)
                },
                new List<KeyValuePair<string, Func<S3Bucket, string>>>
                {
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S60", "ARN"), x => x.ARN),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S140", "Creation Date"), x => _reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(x.CreationDate)),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S51", "Region"), x => x.Region),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S254", "Payer"), x => x.Payer),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S255", "Server Access Logging"), x => GetEnabledDisabledFromBool(x.ServerAccessLogging)),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S256", "Static Website Hosting"), x => GetEnabledDisabledFromBool(x.StaticWebsiteHosting)),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S257", "Transfer Acceleration"), x => x.TransferAccelerate),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S258", "Object Count"), x => x.ObjectCount.ToString()),
                    new KeyValuePair<string, Func<S3Bucket, string>>(IL8NHelper._getstring(category, "S259", "Bucket Size"), x => GetBestBucketSizeString(x.BucketSizeBytes)),
                },
                GetS3BucketsTagEntries(buckets),
            };


            // OrderBy only orders the rows; the tag entries were already built from the unsorted
            // list.
            AddSummariesTable(doc, columnDefs, roleContentSelector, buckets.OrderBy(x => x.BucketName), IL8NHelper._getstring(category, "S53", "No Data"), 0);
        }

        /// <summary>
        /// Formats a byte count in decimal units (powers of 1000, not 1024) with strictly-greater
        /// thresholds. For example, 1000 gives "1000 B" because it is not above 1000, while 1500
        /// gives "1.50 KB" and 2,500,000,000 gives "2.50 GB" under en-US. Values at or below 1000
        /// use plain ToString with no fixed decimals. N2 follows the thread culture set for the
        /// report, so de-DE would print "1,50 KB".
        /// </summary>
        private string GetBestBucketSizeString(double sizeInBytes)
        {
            double val = sizeInBytes;
            string strSize = " B";

            // The integer product 1000*1000*1000 fits in an int, and the final 1000.0 makes the
            // expression a double, so the terabyte threshold of 10^12 does not overflow.
            if (sizeInBytes > (1000 * 1000 * 1000 * 1000.0))
            {
                val = sizeInBytes / (1000 * 1000 * 1000 * 1000.0);
                strSize = " TB";
            }
            else if (sizeInBytes > (1000 * 1000 * 1000.0))
            {
                val = sizeInBytes / (1000 * 1000 * 1000.0);
                strSize = " GB";
            }
            else if (sizeInBytes > (1000 * 1000.0))
            {
                val = sizeInBytes / (1000 * 1000.0);
                strSize = " MB";
            }
            else if (sizeInBytes > 1000.0)
            {
                val = sizeInBytes / 1000.0;
                strSize = " KB";
            }

            // Only the byte case skips the two-decimal format.
            if (strSize == " B")
            {
                return val.ToString() + strSize;
            }

            return val.ToString("N2") + strSize;
        }

        /// <summary>
        /// Collects the distinct tag keys across all buckets into a HashSet, so a key used by
        /// several buckets appears once. Each key becomes a (key, selector) pair whose lambda calls
        /// GetTagValue for that key on the row's bucket. HashSet enumeration order is unspecified,
        /// so tags in a cell are not sorted. When no bucket has tags, the list is empty and the
        /// Tags cells have no paragraphs.
        /// </summary>
        private List<KeyValuePair<string, Func<S3Bucket, string>>> GetS3BucketsTagEntries(List<S3Bucket> buckets)
        {
            HashSet<string> allTags = new HashSet<string>();

            foreach (S3Bucket b in buckets)
            {
                // Each bucket's Tags must be non-null for this loop.
                foreach (string tag in b.Tags.Keys)
                {
                    allTags.Add(tag);
                }
            }

            // The tag key serves as the label, so for a bucket whose GetTagValue returns empty,
            // that key is left out of the bucket's cell.
            return allTags.Select(tag => new KeyValuePair<string, Func<S3Bucket, string>>(tag, bucket => bucket.GetTagValue(tag))).ToList();
        }
        #endregion


        #endregion

        /// <summary>
        /// One node of the section tree. Title and Render are fixed when GetReportSections creates
        /// the node. BookmarkId and SectionNumber start null, are filled by TableOfContents, and
        /// are then read by AddSectionTitle and AddSubSectionTitle.
        /// </summary>
        private class ReportSection
        {
            public string Title { get; set; }

            /// <summary>
            /// Writes this section's body into the document; null for parents that only group
            /// subsections.
            /// </summary>
            public Action<WordDocument> Render { get; set; }

            /// <summary>
            /// Id shared by the table-of-contents link and the bookmark placed after the heading.
            /// </summary>
            public string BookmarkId { get; set; }

            /// <summary>
            /// "n" for top-level sections and "n.m" for subsections, for example "5.2" for NAT
            /// Gateways.
            /// </summary>
            public string SectionNumber { get; set; }

            public ReportSection(string title, Action<WordDocument> render)
            {
                this.Title = title;
                this.Render = render;
            }
        }



        /// <summary>
        /// Text and formatting for one cell of AddHorizontalDataTable. The defaults are no bold and
        /// an empty color, which is what every plain string row gets.
        /// </summary>
        private class BasicColumnEntry
        {
            public string Text {  get; set; }

            public bool Bold { get; set; }

            /// <summary>
            /// Color name passed to CreateParagraph. The IAM users section sets "red"; every other
            /// caller leaves "".
            /// </summary>
            public string Color { get; set; }

            public BasicColumnEntry(string text, bool bold = false, string color = "")
            {
                Text = text;
                Bold = bold;
                Color = color;
            }
        }
    }
}
