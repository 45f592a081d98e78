/*
 * Builds a Word document for an Exchange risk assessment and writes it to a stream, a byte array
 * or a file. GenerateDocument is the single entry point behind both wrappers: it sets up the page
 * and culture, then appends each section in a fixed order, from cover and discovery tasks through
 * risk score, issues, summary table, mailbox chart, distribution lists and mobile devices. The
 * report style and three mailbox dictionaries are static, so each run replaces them, and the
 * section builders read them afterwards. Issue lists are built once from the assessment data plus
 * optional survey issues and shared by the risk-score and issues sections. When earlier data is
 * given, the same steps run on it to draw "Previous" charts beside the current ones.
 */
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word;

using NetworkAssessment.style;

using NetworkAssessment.Exchange2.Data;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using NetworkAssessment.Reports.Util;

using NetworkAssessment.Util;
using NetworkAssessment.Survey.Model;
using System.Drawing;
using System.Drawing.Imaging;

using System.Threading;
using System.Globalization;

namespace NetworkAssessment.Exchange2.Reports
{
    /// <summary>
    /// Holds only static members, so every report run shares and overwrites the same style and
    /// dictionary state.
    /// </summary>
    public class ExchangeRiskReport2
    {

        /// <summary>
        /// Category passed to every IL8N lookup in this class, so each localized string is resolved
        /// under this one name together with its "S" key.
        /// </summary>
        static string _category = "Exchange Risk Report";
        static IL8N.IL8NHelper _il8nHelper = new IL8N.IL8NHelper();

        public static int id = 1;
        /// <summary>
        /// Dark gray built from RGB 89, 89, 89.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89)); 

        public static String _defaultFontName = "Calibri";

        public static int _spacesBetweenSections = 4;

        /// <summary>
        /// Assigned at the start of GenerateDocument and used by later steps of the same run; it
        /// stays set to the last style passed in after the run.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Filled by ExchangeReportLogic2.GetQuotaDictionaries during GenerateDocument;
        /// MailboxSizeChart reads it and its quota partner later, so they must be populated before
        /// that chart is drawn.
        /// </summary>
        private static Dictionary<String, long> mailboxSizeDictionary = new Dictionary<string,long>();
        private static Dictionary<String, long> mailboxQuotaDictionary = new Dictionary<string,long>();
        /// <summary>
        /// Per-user sorted property maps filled together with the size and quota dictionaries in
        /// the same call.
        /// </summary>
        private static Dictionary<string, SortedDictionary<string, string>> usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();

        /// <summary>
        /// 18-point font in the default face, built once when the class is first used.
        /// </summary>
        public static System.Drawing.Font chartFont = new System.Drawing.Font(_defaultFontName, 18);

        /// <summary>
        /// Renders the report into memory and returns the bytes written; because GenerateDocument
        /// catches its own exceptions, a failed run returns whatever reached the stream, which is
        /// an empty array if the failure came before Save.
        /// </summary>
        public static byte[] GenerateDocumentBytes(IReportStyle reportStyle, ExchangeAssessment2 data, List<IssueDetail> surveyIssues,
            Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues,
            Survey.Model.Survey oldIssueExceptionWorksheet )
        {
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(reportStyle, outStream, data, surveyIssues, issueExceptionWorksheet, oldData, oldSurveyIssues, oldIssueExceptionWorksheet);
            return outStream.ToArray();
        }

        /// <summary>
        /// Writes the report to a file; FileMode.Create replaces any existing file, and the file is
        /// still created even when generation fails before anything is saved.
        /// </summary>
        public static void GenerateFile(string fileName, IReportStyle reportStyle, ExchangeAssessment2 data, List<IssueDetail> surveyIssues,
            Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues,
            Survey.Model.Survey oldIssueExceptionWorksheet )
        {
            // The using block closes the file stream once GenerateDocument returns, including when
            // nothing was written.
            using (FileStream outStream = new FileStream(fileName, System.IO.FileMode.Create))
            {
                GenerateDocument(reportStyle, outStream, data, surveyIssues, issueExceptionWorksheet, oldData, oldSurveyIssues, oldIssueExceptionWorksheet);
            }
        }


        /// <summary>
        /// Builds the whole document in section order and saves it to outStream; any exception is
        /// written to the console and swallowed, so the caller gets no error and the stream may be
        /// empty.
        /// </summary>
        public static void GenerateDocument(IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data,
                List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues,
            Survey.Model.Survey oldIssueExceptionWorksheet )
        {

            // Saved first so the thread culture can be put back after the run, whether the try
            // block finished or failed.
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;

            // Padding and portrait orientation are set on the shared style before the headers,
            // footers and cover are drawn from it.
            _reportStyle.HeaderPadding = 80;
            _reportStyle.IsLandscape = false;

            
            try
            {
                // The culture drives how numbers and other values are formatted in the report; an
                // empty or null data.Culture falls back to en-US.
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                //print layout
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;

                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                StandardStyles.CreateStyles(doc);

                // ReportName is set before SetHeadersAndFooters and AddCoverTable, which are
                // called on the same style after it.
                _reportStyle.ReportName = new List<string>() { IL8N.IL8NHelper._getstring(_category, "S1", "Exchange Assessment"),
                    IL8N.IL8NHelper._getstring(_category, "S2", "Risk Report") };



                _reportStyle.SetHeadersAndFooters(doc, 
                    IL8N.IL8NHelper._getstring(_category, "S2", "Risk Report"),
                    IL8N.IL8NHelper._getstring(_category, "S3", "EXCHANGE ASSESSMENT"));


                _reportStyle.AddCoverTable(doc);

                OfficeApiUtil.AddPageBreak(doc);

                // Fresh dictionaries each run, so values left from an earlier report do not leak
                // into this one before GetQuotaDictionaries fills them.
                mailboxSizeDictionary = new Dictionary<string, long>();
                mailboxQuotaDictionary = new Dictionary<string, long>();
                usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();

                Dictionary<string, string> sharepointSiteUrlDictionary = new Dictionary<string, string>();

                // Fills the three static dictionaries and the local SharePoint URL map from the
                // assessment data through ref arguments.
                ExchangeReportLogic2.GetQuotaDictionaries(data, ref mailboxSizeDictionary, ref mailboxQuotaDictionary, ref usersDictionary, ref sharepointSiteUrlDictionary);

                DiscoveryTasks(doc);

                OfficeApiUtil.AddEmptyParagraph(doc, 5);


                // Passing null as the old list means no previous issue is matched when detecting
                // current issues.
                List<IssueDetail> issuesList = GetIssueDetails(data, issueExceptionWorksheet, null );

                // Survey issues are appended after the detected Exchange issues, so both feed the
                // score and summary together.
                if (surveyIssues != null)
                {
                    issuesList.AddRange(surveyIssues);
                }

                // Stays null when there is no earlier assessment; RiskScore and IssuesSummary test
                // for null to decide whether to draw the "Previous" parts.
                List<IssueDetail> oldIssuesList = null;
                if( oldData != null )
                {
                    oldIssuesList = GetIssueDetails(oldData, oldIssueExceptionWorksheet, null);

                    if (oldSurveyIssues != null)
                    {
                        oldIssuesList.AddRange(oldSurveyIssues);
                    }

                }

                // RiskScore runs before IssuesSummary, which sorts issuesList in place; the score
                // is therefore computed on the list in its original order.
                RiskScore(doc, issuesList, oldIssuesList );

                OfficeApiUtil.AddPageBreak(doc);

                IssuesSummary(doc, issuesList, oldIssuesList );

                OfficeApiUtil.AddPageBreak(doc);

                // The summary table reads the same data but not the static dictionaries.
                ExchangeSummary(doc, data);

                // The mailbox size chart and its page break appear only when GetQuotaDictionaries
                // found at least one mailbox size.
                if (mailboxSizeDictionary.Count > 0)
                {
                    OfficeApiUtil.AddPageBreak(doc);
                    MailboxSizeChart(doc, data);
                }
                

                OfficeApiUtil.AddPageBreak(doc);
                DistributionLists(doc, data );

                OfficeApiUtil.AddPageBreak(doc);

                MobileDeviceUsers(doc, data);
                // Save is the last step inside the try, so an exception in any section means
                // nothing is written to outStream.
                doc.Save(outStream);

            }
            catch (Exception e)
            {
                // Errors are only logged to the console; the caller cannot tell the report failed.
                Console.WriteLine(e);
            }

            // Restores the culture saved at the start, since the try block changed it on the
            // current thread.
            Thread.CurrentThread.CurrentCulture = oldCulture;

        }

        /// <summary>
        /// Adds the mobile device section: counts devices by OS and by OS type, and writes "None
        /// Detected" when both maps are empty, otherwise hands both maps to the pie-chart builder.
        /// </summary>
        public static void MobileDeviceUsers(WordDocument doc, ExchangeAssessment2 data)
        {
            Dictionary<String, int> osCountDictionary = MobileDeviceReport2.GetMobileDeviceOsCounts(data);
            Dictionary<String, int> osTypeCountDictionary = MobileDeviceReport2.GetMobileDeviceOsTypeCounts(data);

            // The pie charts are drawn if either map has entries, even when the other is empty.
            if( osCountDictionary.Count == 0 && osTypeCountDictionary.Count == 0 )
            {
                OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S5", "None Detected"),
                    HorizontalAlignmentType.Left, _defaultFontName, 20, false, true);

            }
            else
                MobileDeviceReport2.MobileDeviceUsersPieCharts(doc, data, osCountDictionary, osTypeCountDictionary);
        }



        /// <summary>
        /// Adds a fixed table of the discovery tasks performed, with a header row followed by one
        /// marked row per task; nothing here depends on the assessment data.
        /// </summary>
        public static void DiscoveryTasks(WordDocument doc)
        {
            OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S6", "Discovery Tasks"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S7", "The following discovery tasks were performed" ) + ":", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);


            // Column widths 7, 38 and 55 add up to 100, giving a narrow mark column and wider task
            // and description columns.
            Table table = new Table(StandardBorderStyle.Table_Grid_Accent_1);


            //just used to created different width of cells
            int[] checkedColumnWidths = { 7, 38, 55 };

            // Cell margins are in DXA, twentieths of a point, so 80 gives 4 points on each side.
            table.CellLeftMargin = new Width(TableWidthUnit.DXA, 80);
            table.CellRightMargin = new Width(TableWidthUnit.DXA, 80);

            // Header row is centered; the task rows below are left-aligned with the same widths so
            // the columns line up.
            OfficeApiUtil.AddRowToTable(table, new string[] { "", IL8N.IL8NHelper._getstring(_category, "S8", "TASK"), IL8N.IL8NHelper._getstring(_category, "S9", "DESCRIPTION") }, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new string[] { "!!checkmark-True!!", IL8N.IL8NHelper._getstring(_category, "S10","Exchange Properties"), IL8N.IL8NHelper._getstring(_category, "S11", "Document Exchange Server properties") + ". " }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[] { "!!checkmark-True!!", IL8N.IL8NHelper._getstring(_category, "S12", "Mailbox Properties"), IL8N.IL8NHelper._getstring(_category, "S13", "Document all mailbox properties") + ". "  }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[] { "!!checkmark-True!!", IL8N.IL8NHelper._getstring(_category, "S14", "User Properties"), IL8N.IL8NHelper._getstring(_category, "S15", "Document all user properties") + ". " }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[] { "!!checkmark-True!!", IL8N.IL8NHelper._getstring(_category, "S16", "Mailbox Permissions"), IL8N.IL8NHelper._getstring(_category, "S17", "Discover mailbox permissions by mailbox and by Active Directory user") + ". " }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[] { "!!checkmark-True!!", IL8N.IL8NHelper._getstring(_category, "S18", "Retention Policies"), IL8N.IL8NHelper._getstring(_category, "S19", "Document all mailbox retention policies and associated mailboxes") + ". " }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[] { "!!checkmark-True!!", IL8N.IL8NHelper._getstring(_category, "S20", "Distribution Lists"), IL8N.IL8NHelper._getstring(_category, "S21", "Record distribution lists along with their members and associated groups") + ". " }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[] { "!!checkmark-True!!", IL8N.IL8NHelper._getstring(_category, "S22", "Public Folders"), IL8N.IL8NHelper._getstring(_category, "S23", "Record public folders along with their members and associated groups") }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[] { "!!checkmark-True!!", IL8N.IL8NHelper._getstring(_category, "S24", "Mobile Devices"), IL8N.IL8NHelper._getstring(_category, "S25", "Discover and document mobile device users and devices") }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[] { "!!checkmark-True!!", IL8N.IL8NHelper._getstring(_category, "S26", "Analyze Mailbox Sizes and Quotas"), IL8N.IL8NHelper._getstring(_category, "S27", "Compare mailbox usage to allocated quotas. ") }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, checkedColumnWidths, ShadingPattern.Clear);

            doc.Body.Add(table);
        }


        /// <summary>
        /// Scores the data on three checks and caps the sum at maxScore: any empty distribution
        /// list adds 1, any mailbox without a quota adds 1, and a high utilization count at 90 adds
        /// 2, or else a count at 75 adds 1.
        /// </summary>
        public static int CalculateRiskScore( ExchangeAssessment2 data, int maxScore )
        {
            int result = 0;
            

            int emptyDistributionGroupScore = 0;
            int emptyDistributionGroupCount = data.GetEmptyDistributionListCount();
            if (emptyDistributionGroupCount > 0 )
            {
                emptyDistributionGroupScore = 1;
            }


            int noQuotaScore = 0;
            if( data.GetMailboxWithoutQuotaCount() > 0 )
            {
                noQuotaScore = 1;
            }


            // The 90 check runs first so a hit there gives 2 and skips the 75 check; the two are
            // never added together.
            int largeMailboxsScore = 0;
            if (data.GetHighMailboxUtilizationCount( 90 ) > 0 )
            {
                largeMailboxsScore = 2;
            }
            else if( data.GetHighMailboxUtilizationCount( 75 ) > 0 )
            {
                largeMailboxsScore = 1;
            }



            // Raw sum runs from 0 to 4; for example an empty list, a missing quota and a hit at 90
            // give 1 + 1 + 2 = 4, which becomes 3 if maxScore is 3.
            result = emptyDistributionGroupScore + largeMailboxsScore + noQuotaScore;
            result = Math.Min(result, maxScore);
            return result;

        }

        /// <summary>
        /// Returns one ExchangeIssueDetail for each issue type that Issue.HasIssue reports for the
        /// data, carrying any mitigation note from the exception worksheet and the matching old
        /// issue, if any.
        /// </summary>
        public static List<IssueDetail> GetIssueDetails(ExchangeAssessment2 data, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList )
        {
            List<IssueDetail> issueList = new List<IssueDetail>();

            Dictionary<string, string> issueExceptionDictionary = new Dictionary<string, string>();

            // Mitigation notes come only from the survey category named "Exchange Assessment", and
            // only from topics with at least one tag and a non-empty note.
            if (null != issueExceptionWorksheet)
                {
                    foreach (Category category in issueExceptionWorksheet.Categories)
                    {
                        if (category.Name == "Exchange Assessment")
                        {

                            foreach (Topic topic in category.Topics)
                            {
                        if (topic.Tags.Count() > 0 && !string.IsNullOrEmpty(topic.GetNote()))
                        {
                            // The first tag is the key and is later compared to an issue type's
                            // enum name, so a topic tagged with another text never matches an
                            // issue.
                            string key = topic.Tags[0];

                            // When two topics share a first tag, the note of the first one seen is
                            // kept.
                            if( !issueExceptionDictionary.ContainsKey(key ))
                            {
                                issueExceptionDictionary.Add(key, topic.GetNote());

                            }

                        }
                            }
                        }
                    }
                }


            

            // Old issues are indexed by type so each current type can find its predecessor; the
            // first old entry of a type wins over later ones.
            Dictionary<Issue.ExchangeIssueType, ExchangeIssueDetail> oldIssueMap = new Dictionary<Issue.ExchangeIssueType,ExchangeIssueDetail>();

            if( null != oldIssueList )
            {
                foreach( ExchangeIssueDetail detail in oldIssueList )
                {
                    if (!oldIssueMap.ContainsKey(detail.IssueType))
                        oldIssueMap.Add(detail.IssueType, detail);
            }
            }



            // Walks every value of the issue-type enum, so each type is tested exactly once per
            // call.
            foreach (Issue.ExchangeIssueType issueType in Enum.GetValues(typeof(Issue.ExchangeIssueType)))
            {
                ExchangeIssueDetail issueDetail = new ExchangeIssueDetail();


                issueDetail.IssueType = issueType;




                // A matching note is stored as MitigationReason; IssuesSummary later leaves such
                // issues out of the score total.
                if (issueExceptionDictionary.ContainsKey(issueDetail.IssueType.ToString()))
                {
                    issueDetail.MitigationReason = issueExceptionDictionary[issueDetail.IssueType.ToString()];
                }

                ExchangeIssueDetail oldIssue = null;
                
                if (oldIssueMap.ContainsKey(issueDetail.IssueType))
                    oldIssue = oldIssueMap[issueDetail.IssueType];

                

                // HasIssue takes the detail by ref and decides both whether the issue is present
                // and, presumably through that ref, what it contains; only details it accepts are
                // returned.
                if (Issue.HasIssue(ref issueDetail, data, oldIssue ))
                {
                    issueList.Add(issueDetail);
                }
              }

            return issueList;
        }

        /// <summary>
        /// Encodes the bitmap as JPEG into a memory stream and returns the stream's buffer; the
        /// bitmap is disposed here, so the caller must not use it afterwards.
        /// </summary>
        public static byte[] BmpToBytes(Bitmap bmp)
        {
            MemoryStream stream = new MemoryStream();
            bmp.Save(stream, ImageFormat.Jpeg);

            byte[] data = stream.GetBuffer();

            bmp.Dispose();

            stream.Close();

            return data;
        }

        /// <summary>
        /// Adds the risk score section: a meter image for the current issues and, when old issues
        /// are given, a "Current" label plus a second "Previous" meter, followed by a fixed
        /// advisory sentence.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList )
        {
            OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S28", "Risk Score"), "Heading11", _defaultFontName);

            OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S59", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues" ) + ". ", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

            OfficeApiUtil.AddEmptyParagraph(doc);

            

            // The meter is drawn from Issue.CalculateRiskScore over the issue list, not from this
            // class's CalculateRiskScore over raw data.
            int riskScore = Issue.CalculateRiskScore( issueList );

            Bitmap meter = null;

            string meterText = "";


            // The meter image and the advisory text are set only for a score of zero or more.
            if (riskScore >= 0)
            {
                meter = RiskMeterBmp.GetMeterImage(riskScore);
                meterText = IL8N.IL8NHelper._getstring(_category, "S60", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan" ) + ".  ";
            }

            byte[] bytes = BmpToBytes(meter);

            // The meter picture is placed at 380 by 120 in the document, the same size as the
            // previous meter below.
            DrawingObject drawingObjectMeter = Graphics.GetPicture(bytes, 380, 120);

            // The "Current" label is only needed to tell the two meters apart, so it is written
            // only when a previous meter follows.
            if (oldIssueList != null)
            {
                OfficeApiUtil.AddParagraph(doc, "Current", HorizontalAlignmentType.Center, _defaultFontName, 32, true, false);
            }

            OfficeApiUtil.AddDrawingObject(doc, drawingObjectMeter);

            
            if (oldIssueList != null)
            {
                OfficeApiUtil.AddEmptyParagraph(doc);
                OfficeApiUtil.AddParagraph(doc, "Previous", HorizontalAlignmentType.Center, _defaultFontName, 32, true, false);

                int oldRiskScore = Issue.CalculateRiskScore(oldIssueList);

                Bitmap oldMeter = RiskMeterBmp.GetMeterImage( oldRiskScore );

                byte[] oldRiskBytes = BmpToBytes(oldMeter);

                DrawingObject oldDrawingObjectMeter = Graphics.GetPicture(oldRiskBytes, 380, 120);

                OfficeApiUtil.AddDrawingObject(doc, oldDrawingObjectMeter);
            }


            // meterText is written after both meters, so in a comparison it follows the "Previous"
            // meter.
            OfficeApiUtil.AddParagraph(doc, meterText, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

            OfficeApiUtil.AddEmptyParagraph(doc);



        }

        /// <summary>
        /// Adds the issues section: bar charts of the summed issue score for current and, if given,
        /// previous issues, then one paragraph per current issue in order from the comparer's
        /// highest to lowest.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList )
        {
            OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S35", "Issues Summary"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S36", "This section contains summary of issues detected during the Exchange Assessment. It is based on general best practices and may indicate existing issues or points of interest. "),
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

            OfficeApiUtil.AddEmptyParagraph(doc);


            Dictionary<string, int> itemDictionary = new Dictionary<string, int>();
                int total = 0;
                // Mitigated issues, those with a MitigationReason, add nothing to the total.
                foreach (ExchangeIssueDetail item in issueList)
                {
                    if (!string.IsNullOrEmpty(item.MitigationReason))
                        continue;

                    // Each score is multiplied by the count of additional-information runs divided
                    // by three in integer division; for example Score 5 with 6 runs adds 10, and
                    // with 7 runs also adds 10.
                    int multiple = 1;
                    if( item.AdditionalInformationRuns.Count > 0 )
                    {
                        multiple = item.AdditionalInformationRuns.Count / 3;
                    }

                    total+= (item.Score  * multiple);
                }

                // A single-entry dictionary makes GetBarChart draw one bar labeled with the total.
                itemDictionary.Add("Current", total );

                System.Drawing.Image barChart = GetBarChart(itemDictionary, 320, 100, IL8N.IL8NHelper._getstring(_category, "S62", "Overall Issue Score"));

                doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(barChart, HorizontalAlignmentType.Left));


                // The previous chart uses the same weighting as the current one so the two totals
                // can be compared.
                if (oldIssueList != null)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    Dictionary<string, int> oldValueDictionary = new Dictionary<string, int>();
                    int oldValueTotal = 0;
                    foreach (IssueDetail item in oldIssueList)
                    {
                        if (!string.IsNullOrEmpty(item.MitigationReason))
                            continue;

                        int multiple = 1;
                        if (item.AdditionalInformationRuns.Count > 0)
                        {
                            multiple = item.AdditionalInformationRuns.Count / 3;
                        }

                        oldValueTotal += (item.Score * multiple);
                    }

                    oldValueDictionary.Add("Previous", oldValueTotal);
                    
                    System.Drawing.Image oldBarChart = GetBarChart(oldValueDictionary, 320, 100, "Previous Issue Score");

                    doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(oldBarChart, HorizontalAlignmentType.Left));
                }
            
            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            // The localized "Issue" label with a colon is built once and passed to every issue
            // paragraph.
            string issueText = IL8N.IL8NHelper._getstring(_category, "S37","Issue") + ":  ";

            // Sort then Reverse gives descending order by IssueDetailComparer; this reorders the
            // caller's list in place.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            // Every issue is listed, including mitigated ones that were left out of the score
            // total.
            foreach (ExchangeIssueDetail issue in issueList)
            {
                Issue.AddIssueParagraph(doc, issue, issueText );

                OfficeApiUtil.AddEmptyParagraph(doc);

            }

        }

        /// <summary>
        /// Renders a horizontal bar chart of the labeled values into a bitmap at twice the
        /// requested size; the caller owns the returned image.
        /// </summary>
        public static System.Drawing.Image GetBarChart(Dictionary<String, int> items, int w, int h, string title, string subTitle = "", string xAxis = "", bool is3D = false)
        {

            // Brushes are assigned from this list of 16 colors in order.
            List<System.Drawing.Color> chartColorList = new List<System.Drawing.Color>() 
            { System.Drawing.Color.Green, System.Drawing.Color.Red, System.Drawing.Color.Purple, System.Drawing.Color.LightSkyBlue, System.Drawing.Color.OrangeRed, System.Drawing.Color.DarkBlue, 
                System.Drawing.Color.Orange, System.Drawing.Color.Crimson, System.Drawing.Color.Chocolate, System.Drawing.Color.Beige, System.Drawing.Color.YellowGreen, System.Drawing.Color.Violet, System.Drawing.Color.Cyan, System.Drawing.Color.IndianRed, System.Drawing.Color.LemonChiffon, System.Drawing.Color.LightSeaGreen
            };


            // Doubling gives more pixels per unit of size; 320 by 100 becomes a 640 by 200 bitmap.
            int width = w * 2;
            int height = h * 2;

            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
            chart.BackColor = System.Drawing.Color.White;
                
            chart.BarType = is3D ? MindFusion.Charting.BarType.Column3D : MindFusion.Charting.BarType.Column;
            // Horizontal bars put the values on the X axis and the labels on the Y axis, which is
            // why the value range is set on XAxisSettings below.
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Custom;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.General;
            chart.XAxisSettings.AxisLength = 600;
            chart.XAxisSettings.TitleLabel = xAxis;

            chart.DistBtwBars = 5;
            chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Automatic;
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Y;
            chart.YAxisSettings.RotationAngle = 45;

            chart.BorderType = MindFusion.Charting.WinForms.BorderType.FlatRect;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.ThousandsNatural;


            chart.XAxisSettings.TitleLabelFont = new System.Drawing.Font(_defaultFontName, 10);
            chart.XAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 10);
            chart.YAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 10);




            List<int> Data = new List<int>();
            List<string> YLabels = new List<string>();

                int maxS = 0;
            

            // Each label gets its value appended, so an entry "Current" with 42 shows as "Current
            // (42)", while maxS tracks the largest value for the axis range.
            foreach (string label in items.Keys )
            {
                    int labelData = items[label];
                YLabels.Add(label + " (" + labelData + ")");
                Data.Add(labelData);

                maxS = Math.Max(maxS, labelData);
            }

            // Both lists are reversed together so every label stays paired with its value.
            YLabels.Reverse();
            Data.Reverse();


            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
            foreach (System.Drawing.Color color in chartColorList) brushes.Add(new MindFusion.Drawing.SolidBrush(color));

            chart.ChartBrushes = brushes;


                chart.Data = Data;
                chart.YLabels = YLabels;
            // The Y axis spans one step per bar, from 0 to the number of items.
            chart.YAxisSettings.MaxValue = Data.Count;
            chart.YAxisSettings.MinValue = 0;

            chart.Size = new System.Drawing.Size(width, height);

                // The value axis runs to 10% past the largest value but never below 10; a max of
                // 42 gives 46.2, and a max of 5 gives 5.5 and is then raised to 10.
                chart.XAxisSettings.MaxValue = 1.1 * maxS;
                chart.XAxisSettings.MaxValue = Math.Max(10, chart.XAxisSettings.MaxValue);

            // Title font, text, subtitle and offset are set only for a non-empty title; subTitle
            // alone is ignored.
            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleFont = new System.Drawing.Font(_defaultFontName, 24);
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
                chart.TitleOffset = 40;
            }

            // The chart control draws into a bitmap of the full doubled size and is then disposed,
            // leaving only the bitmap.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
            chart.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, width, height));
            chart.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Adds a two-column summary table with four section header rows after the Exchange header,
        /// filled from server, user, distribution group and retention data, with all header rows
        /// shaded gray.
        /// </summary>
        public static void ExchangeSummary(WordDocument assessmentDoc, ExchangeAssessment2 data)
        {

            OfficeApiUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(_category, "S38", "Exchange Summary") + " ", "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

            // Two columns of 57 and 43, summing to 100; header cells use width 100 with GridSpan 2
            // to cover both.
            int[] checkedColumnWidths = { 57, 43 };

            Table table = new Table(StandardBorderStyle.Table_Grid_Accent_1);

            table.CellLeftMargin = new Width(TableWidthUnit.DXA, 80);
            table.CellRightMargin = new Width(TableWidthUnit.DXA, 80);


            Cell cell = OfficeApiUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S58", "Exchange"), HorizontalAlignmentType.Center,
                _defaultFontName, 20, true, false, 100, ShadingPattern.Clear);

            cell.GridSpan = 2;

            Row row = new Row();
            row.Add(cell);
            table.Add(row);


            // Starts with the first part of the edition, to which the first server's Edition is
            // appended when servers exist.
            string exchangeEdition = data.GetExchangeEditionFirstPart();

            string exchangeVersion = string.Empty;
            string officeLicense = string.Empty;

            // With servers present, version and edition come from the first server and the Office
            // 365 license stays empty; otherwise version comes from the first mailbox of the first
            // user and the license from that user's properties.
            if (data.exchangeServer.Count > 0)
            {
                exchangeVersion = ExchangeAssessment2.GetDictionaryValue(data.exchangeServer[0], "ExchangeVersion", "");

                exchangeEdition += " ";
                exchangeEdition += ExchangeAssessment2.GetDictionaryValue(data.exchangeServer[0], "Edition", "");
                
            }
            else
            {
                // Any failure while reading the user data is ignored and leaves the version and
                // license as empty strings.
                try
                {
                    if (data.users2.Count > 0)
                    {
                        ExchangeUser2 user = data.users2[0];
                        if (user.mailboxes.Count > 0)
                        {

                            exchangeVersion = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "ExchangeVersion", "");

                        }

                        officeLicense = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "Office 365 License", "");

                    }
                }
                catch (Exception)
                {

                }
            }

            OfficeApiUtil.AddRowToTable(table, new String[] { IL8N.IL8NHelper._getstring(_category, "S40", "Edition"), exchangeEdition },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, 
                _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new String[] { IL8N.IL8NHelper._getstring(_category, "S41", "Version Number"), exchangeVersion },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);

            // Indices of the header rows to shade: Exchange header 0, then Mailboxes 3, Mailbox
            // Size and Quota 8, Distribution Lists 12 and Retention Policies 15, counting every
            // row added below.
            List<int> changedRowIndices = new List<int>() { 0, 3, 8, 12, 15 };







            // The extra Office 365 License row at index 3 pushes every later header down by one,
            // giving 0, 4, 9, 13 and 16.
            if (data.exchangeVersion == "exchange365" )
            {
                changedRowIndices = new List<int>() { 0, 4, 9, 13, 16 };

                OfficeApiUtil.AddRowToTable(table, new String[] { IL8N.IL8NHelper._getstring(_category, "S42", "Office 365 License"), officeLicense },
                    new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);
            }


            cell = OfficeApiUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S43","Mailboxes"), HorizontalAlignmentType.Center,
                _defaultFontName, 20, true, false, 100, ShadingPattern.Clear);
            cell.GridSpan = 2;
            row = new Row();
            row.Add(cell);
            table.Add(row);




            long mailboxBytes = 0;
            long quotaBytes = 0;
            int mailboxesWithQuotas = 0;

            int enabled = 0;
            int disabled = 0;

            // Only users with a mailbox are counted; each adds its used and quota bytes and counts
            // as enabled or disabled.
            foreach( ExchangeUser2 user in data.users2 )
            {
            	if( !user.hasMailbox )
            		continue;
            		
            		mailboxBytes+= user.mailboxSizeBytesUsedTotal;
            		quotaBytes+= user.mailboxSizeBytesQuota;
            		if( user.mailboxEnabled )
            			enabled++;
            		else
            			disabled++;
            		
            	// Despite its name, this counts every user with a mailbox and is shown as the
            	// total mailbox count.
            	mailboxesWithQuotas++;
            }
            
            // Division by 1,000,000 gives decimal megabytes and drops the remainder; 2,500,400,000
            // bytes shows as 2500.
            long totalMb = mailboxBytes / 1000000;
            long totalQuotaMb = quotaBytes / 1000000;
            
            // Mailboxes with quotas are the total minus those without; for example 50 mailboxes
            // with 8 lacking a quota show 42.
            int notEnabled = data.GetMailboxWithoutQuotaCount();
            int haveQuotaMailboxes = mailboxesWithQuotas - notEnabled;

// Rows must be added in this order because the shaded header indices above assume these positions.
OfficeApiUtil.AddRowToTable(table, new String[] { IL8N.IL8NHelper._getstring(_category, "S44","Total Mailboxes"), "" + mailboxesWithQuotas },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new String[] { "# " + IL8N.IL8NHelper._getstring(_category, "S45","Enabled"), "" + enabled },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Right, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new String[] { "# " + IL8N.IL8NHelper._getstring(_category, "S46","Disabled"), "" + disabled },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Right, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new String[] { IL8N.IL8NHelper._getstring(_category, "S47", "Total Used Size (MB)"), "" + totalMb },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);

            cell = OfficeApiUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S48","Mailbox Size and Quota"), HorizontalAlignmentType.Center,
                _defaultFontName, 20, true, false, 100, ShadingPattern.Clear);
            cell.GridSpan = 2;
            row = new Row();
            row.Add(cell);
            table.Add(row);


            OfficeApiUtil.AddRowToTable(table, new String[] { "# " + IL8N.IL8NHelper._getstring(_category, "S49","Mailboxes with Quotas"), "" + haveQuotaMailboxes },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new String[] { IL8N.IL8NHelper._getstring(_category, "S50","Total Allocated Quota Size (MB)"), "" + totalQuotaMb },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new String[] { "# " + IL8N.IL8NHelper._getstring(_category, "S51","Mailbox without Quotas"), "" + notEnabled },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);


            cell = OfficeApiUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S20","Distribution Lists"), HorizontalAlignmentType.Center,
                _defaultFontName, 20, true, false, 100, ShadingPattern.Clear);
            cell.GridSpan = 2;
            row = new Row();
            row.Add(cell);
            table.Add(row);


            OfficeApiUtil.AddRowToTable(table, new String[] { IL8N.IL8NHelper._getstring(_category, "S53","Total Lists"), "" + data.distributionGroups.Count },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new String[] { "# " + IL8N.IL8NHelper._getstring(_category, "S54","Lists without Members or Groups"), "" + data.GetEmptyDistributionListCount() },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);




            cell = OfficeApiUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S55","Retention Policies"), HorizontalAlignmentType.Center,
                _defaultFontName, 20, true, false, 100, ShadingPattern.Clear);
            cell.GridSpan = 2;
            row = new Row();
            row.Add(cell);
            table.Add(row);


            OfficeApiUtil.AddRowToTable(table, new String[] { "# " + IL8N.IL8NHelper._getstring(_category, "S56", "Policies"), "" + data.retentionPolicies.Count },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 18, false, false, checkedColumnWidths, ShadingPattern.Clear);


            // Light gray fill for the header rows, applied after all rows exist so every index
            // refers to a real row.
            System.Drawing.Color off = System.Drawing.Color.FromArgb(213, 213, 213);
            foreach (int changedRow in changedRowIndices)
            {
                OfficeApiUtil.SetRowColor(table, changedRow, off);
            }

            // 5040 DXA equals 3.5 inches, the fixed table width.
            table.Width = new Width(TableWidthUnit.DXA, 5040);

            assessmentDoc.Body.Add(table);

        }


        /// <summary>
        /// Adds the size-versus-quota chart from the static dictionaries filled in
        /// GenerateDocument; it must run after GetQuotaDictionaries in the same run.
        /// </summary>
        public static void MailboxSizeChart(WordDocument doc, ExchangeAssessment2 data)
        {
            OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S57", "Mailbox Size versus Quota") + " ", "Heading11", _defaultFontName);

            try
            {
                // Any failure in the chart is ignored, leaving the section with only its heading.
                TrafficAndUseReport2.AddMailboxSizeVersusQuotaBarChart(doc, data, mailboxSizeDictionary, mailboxQuotaDictionary);

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Charts member counts of up to 20 distribution groups with the most members, or writes
        /// "None Detected" when there are none.
        /// </summary>
        public static void DistributionLists(WordDocument doc, ExchangeAssessment2 data)
        {
            OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S20","Distribution Lists"), "Heading11", _defaultFontName);

            try
            {
                Dictionary<string, int> distroGroupCounts = new Dictionary<string, int>();


                // The groups are walked through a non-generic dictionary enumerator, so keys and
                // values are cast here.
                System.Collections.IDictionaryEnumerator list = data.distributionGroups.GetEnumerator();

                while (list.MoveNext())
                {
                    string key = (String)list.Key;
                    ExchangeDistributionGroup2 distroGroup = (ExchangeDistributionGroup2)list.Value;
                    // Groups with an empty name are skipped.
                    if (key == "")
                        continue;


                    // Add throws on a repeated key and reading memberList can throw, and either
                    // way that group is left out while the first entry for a key is kept.
                    try
                    {
                        distroGroupCounts.Add(key, distroGroup.memberList.Count);
                    }
                    catch (Exception)
                    {
                    }
                }

                if (distroGroupCounts.Count > 0)
                {


                    // Sorting by member count ascending puts the largest groups at the end of the
                    // list.
                    List<KeyValuePair<string, int>> pairList = distroGroupCounts.ToList<KeyValuePair<string, int>>();

                    pairList.Sort((firstPair, nextPair) =>
                       {
                           return firstPair.Value.CompareTo(nextPair.Value);
                       }
                );


                    List<KeyValuePair<string, int>> finalDisplay = pairList;

                    // Keeps the last 20, which are the largest; with 35 groups this is
                    // GetRange(15, 20), still in ascending order.
                    if (pairList.Count > 20)
                    {
                        finalDisplay = pairList.GetRange(pairList.Count - 20, 20);
                    }


                    // The chart is built by the mobile device report's helper and added as an
                    // image paragraph.
                    doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(MobileDeviceReport2.GetBarChartWithRemoveNumberAndDash(finalDisplay, IL8N.IL8NHelper._getstring(_category, "S20", "Distribution Lists"),
                        "# " + IL8N.IL8NHelper._getstring(_category, "S52", "of Members/Groups"), "", true), HorizontalAlignmentType.Left));


                }
                else
                {
                    // Written when no group with a non-empty name could be counted.
                    OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S5","None Detected"),
                        HorizontalAlignmentType.Left, _defaultFontName, 20, false, true);

                }



            }
            catch (Exception e)
            {
                // Errors are logged to the console and the section may end after its heading.
                Console.WriteLine(e);
            }
        }
    }
    
}
