/*
 * Builds the dark web infographic report as a Word document from AssessmentData, in one of two
 * layouts. GenerateAssessmentDocumentBytes picks the path. Style 0 runs
 * GenerateAssessmentDocument, which puts tables, images and localized text together by hand. Any
 * other value runs GenerateAssessmentDocumentNew, which fills an InfographicContent model and
 * hands it to a renderer. Both paths switch the thread culture to the data's culture, write a
 * single notice paragraph when the data has no dark web tables, split users into compromised and
 * addressed lists, and save into the caller's stream, logging exceptions to the console instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.Reports.Util.Infographics.Renderer;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using Newtonsoft.Json;
using Color = Independentsoft.Office.Word.Color;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{   
    /// <summary>
    /// Holds only constants, so every call builds a fresh WordDocument and one instance can serve
    /// any number of reports.
    /// </summary>
    public class DarkWebInfographicReport
    {
        /// <summary>
        /// Used as the category key for every IL8NHelper._getstring lookup in this class; the
        /// string keys S1 to S15 are resolved under it, with the English text passed as the third
        /// argument.
        /// </summary>
        public const string category = "Dark Web Infographic Report";

        /// <summary>
        /// Font names applied to paragraphs in the hand-built layout and passed to the
        /// InfographicStyle setters in the rendered layout; the heading name is used with its
        /// "(Headings)" suffix as it stands.
        /// </summary>
        private const string FONT_SANS_VARIABLE = "Sans variable";
        private const string FONT_FRANKLIN_GOTHIC_BOOK = "Franklin Gothic Book";
        private const string FONT_FRANKLIN_GOTHIC_DEMI_COND = "Franklin Gothic Demi Cond (Headings)";

        /// <summary>
        /// The hand-built layout sizes its text as offsets from NORMAL_FONT_SIZE: + 10 = 40 for the
        /// title and the two counts, + 2 = 32 for the accounts heading, - 6 = 24 for body text, -
        /// 10 = 20 for reference text and user names, - 12 = 18 for count captions.
        /// </summary>
        private const int NORMAL_FONT_SIZE = 30;
        private const int BIG_FONT_SIZE = 45;

        /// <summary>
        /// Caps how many user names the account column lists; any users past it are summed into a
        /// "+ N more" line.
        /// </summary>
        private const int NODE_HEIGHT = 15;

        /// <summary>
        /// HIDE_NODE_LINES feeds the hideNodeLines argument of the rounded-rectangle renderer in
        /// GenerateAssessmentDocumentNew.
        /// </summary>
        public const bool HIDE_NODE_LINES = true;
        public const bool HIDE_BORDER_LINES = true;

        /// <summary>
        /// Returns the finished document as bytes. infographicStyle 0 selects the hand-built
        /// layout. Every other value goes to GenerateAssessmentDocumentNew, which only fills
        /// content for styles 0 and 1, so from here only style 1 produces a rendered report there.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, int infographicStyle)
        {
            // Collects whatever the chosen generator saves. Both generators swallow exceptions, so
            // a failure before Save leaves the stream empty and the caller gets a zero-length
            // array, not an exception.
            var stream = new MemoryStream();

            if (infographicStyle == 0)
            {
                GenerateAssessmentDocument(theme, reportStyle, data, stream);
            }
            else
            {
                GenerateAssessmentDocumentNew(theme, reportStyle, data, stream, infographicStyle);
            }

            // ToArray copies the whole buffer whatever position Save left the stream at.
            return stream.ToArray();
        }

        /// <summary>
        /// Hand-built layout, added to doc.Body in this order: a header row with title and logo, a
        /// risk row with a high or low image, the chart beside a shaded "why is this important"
        /// panel, then the accounts table with counts, a graphic and a capped list of names.
        /// Reordering the doc.Body.Add calls reorders the output.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, Stream outStream)
        {
            // Captured before the culture switch and assigned back at the end of the method; in
            // between, culture-sensitive formatting on this thread follows the report's culture.
            var prevCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                // A null or empty data.culture falls back to en-US. An unknown culture name makes
                // the CultureInfo constructor throw; the catch below logs it and no document is
                // saved.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Run on both the passed style and the one carried in data, each with false,
                // before any content is built.
                reportStyle.SetRunDateAd(data, false);
                data.reportStyle.SetRunDateAd(data, false);

                var util = new OfficeWordAPIUtil(theme);
                var doc = new WordDocument();
                // WordprocessingML measures margins in twentieths of a point, so 720 gives half an
                // inch on each side. The page size comes from the report style's portrait size.
                PageMargins pm = new PageMargins();
                pm.Top = 720;
                pm.Left = 720;
                pm.Right = 720;
                pm.Bottom = 720;
                var datesn = new Section {PageMargins = pm, PageSize = reportStyle.GetPortraitPageSize()};
                doc.Body.Section = datesn;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);
                var sansv = FONT_SANS_VARIABLE;
                var franklinbook = FONT_FRANKLIN_GOTHIC_BOOK;

                // With no dark web tables the document holds only this notice paragraph; it is
                // saved and the method returns early, skipping the whole report body.
                if (!data.HasDwidOrIdAgentTable())
                {
                    OfficeWordAPIUtil.AddParagraph(doc,
                        "You do not have any Dark Web data. Please run a Dark Web Scan and regenerate this report.", HorizontalAlignmentType.Left, false, true);
                    doc.Save(outStream);
                    return;
                }

                //Getting Compromised Users
                List<string> compromisedUsers = new List<string>();
                List<string> addressedUsers = new List<string>();

                // Fills both lists through ref. Their counts choose the risk image and give the
                // two totals, and their contents become the name list below.
                data.GetDarkWebCompromisedUsersAndAddressedUsers(ref compromisedUsers, ref addressedUsers);

                //Page 1 Header
                Table table2 = OfficeWordAPIUtil.BasicTable();

                Cell SummaryCell = new Cell();

                Cell LogoCell = new Cell();
                Paragraph logoparagraph = new Paragraph();
                Run logorun = new Run();

                // The logo is added only when the style supplies non-empty image bytes. Otherwise
                // the right cell holds an empty run and the two-column header keeps its shape.
                if (reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length != 0)
                {
                    DrawingObject logoPic = Graphics.GetPicture(reportStyle.HeaderImage, 192, 48);
                    logorun.Add(logoPic);
                }

                logoparagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                logoparagraph.Add(logorun);

                // Bold title at 40 (NORMAL_FONT_SIZE + 10), left aligned in black, then switched
                // to the sans font.
                Paragraph summaryparagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S1", "DARK WEB ID SCAN SUMMARY"), HorizontalAlignmentType.Left, true, false, false, "black", NORMAL_FONT_SIZE + 10);
                OfficeWordAPIUtil.ChangeParagraphFont(summaryparagraph, sansv);

                SummaryCell.Add(summaryparagraph);

                LogoCell.Add(logoparagraph);

                Row Page1HeaderRow = new Row();
                Page1HeaderRow.Add(SummaryCell);
                
                // The header, risk and chart rows all split 64/36 percent between left and right
                // cells, so their columns line up down the page.
                SummaryCell.Width = new Width(TableWidthUnit.Percent, 64);
                LogoCell.Width = new Width(TableWidthUnit.Percent, 36);
                Page1HeaderRow.Add(LogoCell);                

                // Row index 0 makes the header the table's first row; the empty paragraph after
                // the table spaces it from the next one.
                OfficeWordAPIUtil.AddRowToTable(table2, Page1HeaderRow, 0);
                doc.Body.Add(table2); OfficeWordAPIUtil.AddEmptyPara(doc);

                string RiskRow = IL8NHelper._getstring(category, "S3", "Compromised Domain Report");

                // Splits the S3 caption into its first character and the remainder.
                string firstchar = RiskRow.ToCharArray()[0].ToString() ?? "";
                string rest = RiskRow.Substring(1);

                string ReportofDomainCompromise = IL8NHelper._getstring(category, "S4", "The presence of compromised account credentials represents a huge risk to the operations of your business. The longer a credential remains compromised, the higher the chance that sensitive information has been leaked to a threat.");

                //Any remaining compromised account calls for the high risk infographic
                bool ifHighInfoGraphic = compromisedUsers.Count > 0;

                Table table11 = OfficeWordAPIUtil.BasicTable();

                Cell ReportDomainCell = new Cell();

                Cell HighLevel = new Cell();
                Paragraph HighLevelParagraph = new Paragraph();
                Run HighLevelRun = new Run();
                // Both risk images are embedded at the same 245 by 119 size, so only the picture
                // changes between the high and low case.
                if (ifHighInfoGraphic)
                {
                    var bytes = OfficeWordAPIUtil.ImageToByte(Properties.Resources.dwihigh);
                    DrawingObject logoPic = Graphics.GetPicture(bytes, 245, 119);
                    HighLevelRun.Add(logoPic);
                }
                else
                {
                    var bytes = OfficeWordAPIUtil.ImageToByte(Properties.Resources.dwilow);
                    DrawingObject logoPic = Graphics.GetPicture(bytes, 245, 119);
                    HighLevelRun.Add(logoPic);
                }

                HighLevelParagraph.Add(HighLevelRun);

                HighLevelParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;

                // The explanatory risk text goes in the wider left cell at 24 (NORMAL_FONT_SIZE -
                // 6), in the sans font.
                Paragraph RiskParagraph = OfficeWordAPIUtil.CreateParagraph(ReportofDomainCompromise, HorizontalAlignmentType.Left, false, false, false, "black", NORMAL_FONT_SIZE - 6);
                OfficeWordAPIUtil.ChangeParagraphFont(RiskParagraph, sansv);

                ReportDomainCell.Add(RiskParagraph);

                HighLevel.Add(HighLevelParagraph);

                Row tabrow11 = new Row();
                tabrow11.Add(ReportDomainCell);

                ReportDomainCell.Width = new Width(TableWidthUnit.Percent, 64);
                HighLevel.Width = new Width(TableWidthUnit.Percent, 36);
                tabrow11.Add(HighLevel);
                
                OfficeWordAPIUtil.AddRowToTable(table11, tabrow11, 0);
                doc.Body.Add(table11);

                Table table3 = OfficeWordAPIUtil.BasicTable();

                Cell OverviewLeftCell = new Cell();
                Paragraph overviewparagraph3 = new Paragraph();
                Run run2 = new Run();               

                //chart

                    var imgbyte = OfficeWordAPIUtil.ImageToByte(Properties.Resources.dwichartenglish);
                    // The chart comes from the embedded resources and is the same for every
                    // culture; only the text around it is localized.
                    DrawingObject pic = Graphics.GetPicture(imgbyte, 389, 301);                

                run2.Add(pic);

                overviewparagraph3.Add(run2);
                OverviewLeftCell.Add(overviewparagraph3);

                Cell OverviewRightCell = new Cell();
                // Clear shading with background E8505B gives the panel a solid fill. This is the
                // same colour as RGB 232, 80, 91, used for the reference section in the rendered
                // layout.
                OverviewRightCell.Shading = new Shading(ShadingPattern.Clear);
                OverviewRightCell.Shading.BackgroundColor = new Color("E8505B");

                string why = IL8NHelper._getstring(category, "S5", "Why is this important?");               
                string BDRReport1 = IL8NHelper._getstring(category, "S6", "According to a recent Data Breach Investigations report for ");
                string verizonblue = IL8NHelper._getstring(category, "S7", "SMBs by Verizon");
                // The marker "1" is emitted as a superscript run between S7 and S8, so the
                // localized S6, S7 and S8 strings must read as one sentence when joined in that
                // order.
                string refno = "1";
                string BDRReport2 = IL8NHelper._getstring(category, "S8", ", 61% of breaches from a pool of 29,207 incidents analyzed involved credential data including credentials to access external cloud assets.");

                string BDRReport3 = IL8NHelper._getstring(category, "S9", "With COVID driving more businesses to adopt digital practices, phishing and ransomware attacks also rose in frequency in 2021.");

                string BDRReport4 = IL8NHelper._getstring(category, "S10", "Most breaches yield a financial impact causing operational hardship.");

                string buttonRef = IL8NHelper._getstring(category, "S11", "Reference Link: ");

                Paragraph whyimportant = OfficeWordAPIUtil.CreateParagraph(why, HorizontalAlignmentType.Left, true, false, false, "white", NORMAL_FONT_SIZE - 6);
                OfficeWordAPIUtil.ChangeParagraphFont(whyimportant, franklinbook);
                OverviewRightCell.Add(whyimportant);

                // Empty paragraphs serve as vertical spacing inside the shaded cell; each is
                // created in white at the size of the text next to it.
                OverviewRightCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "white", NORMAL_FONT_SIZE - 6));
                Paragraph BDRParagraph1 = OfficeWordAPIUtil.CreateParagraph(BDRReport1, HorizontalAlignmentType.Left, false, false, false, "white", NORMAL_FONT_SIZE - 10);
                // Runs appended after CreateParagraph set size 20 and white themselves, matching
                // the NORMAL_FONT_SIZE - 10 of the paragraph they join; the S7 run is also set not
                // bold.
                Run runverizon = new Run(verizonblue);
                runverizon.Bold = ExtendedBoolean.False;
                runverizon.FontSize = 20;
                runverizon.Color = new RunContentColor(OfficeWordAPIUtil.WhiteTextColor);
                BDRParagraph1.Add(runverizon);

                Run runref = new Run(refno);
                runref.FontSize = 20;
                runref.VerticalAlignment = VerticalAlignment.Superscript;
                runref.Color = new RunContentColor(OfficeWordAPIUtil.WhiteTextColor);
                BDRParagraph1.Add(runref);
                Run runternimated = new Run(BDRReport2);
                runternimated.FontSize = 20;
                runternimated.Color = new RunContentColor(OfficeWordAPIUtil.WhiteTextColor);
                BDRParagraph1.Add(runternimated);
                OfficeWordAPIUtil.ChangeParagraphFont(BDRParagraph1, franklinbook);
                OverviewRightCell.Add(BDRParagraph1);

                OverviewRightCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "white", NORMAL_FONT_SIZE - 10));             

                Paragraph BDRParagraph2 = OfficeWordAPIUtil.CreateParagraph(BDRReport3, HorizontalAlignmentType.Left, false, false, false, "white", NORMAL_FONT_SIZE - 10);
                OfficeWordAPIUtil.ChangeParagraphFont(BDRParagraph2, franklinbook);
                OverviewRightCell.Add(BDRParagraph2);
                OverviewRightCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "white", NORMAL_FONT_SIZE - 10));

                Paragraph BDRParagraph4 = OfficeWordAPIUtil.CreateParagraph(BDRReport4, HorizontalAlignmentType.Left, false, false, false, "white", NORMAL_FONT_SIZE - 10);
                OfficeWordAPIUtil.ChangeParagraphFont(BDRParagraph4, franklinbook);
                OverviewRightCell.Add(BDRParagraph4);
                OverviewRightCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "white", NORMAL_FONT_SIZE - 10));
                OverviewRightCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "white", NORMAL_FONT_SIZE - 10));

                Row tabrow3 = new Row();
                tabrow3.Add(OverviewLeftCell);

                OverviewLeftCell.Width = new Width(TableWidthUnit.Percent, 64);
                OverviewRightCell.Width = new Width(TableWidthUnit.Percent, 36);

                tabrow3.Add(OverviewRightCell);
                // Rows whose cells carry their own background shading are added with the NoShading
                // variant, here and for the accounts table.
                OfficeWordAPIUtil.AddRowToTableNoShading(table3, tabrow3, 0); 
                doc.Body.Add(table3);

                //Page 5 (RISK REGISTRY)
                Paragraph page5Title = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "YOUR COMPROMISED ACCOUNTS"), HorizontalAlignmentType.Left, true, false, false, "black", NORMAL_FONT_SIZE + 2);
                OfficeWordAPIUtil.ChangeParagraphFont(page5Title, sansv);
                doc.Body.Add(page5Title);

                Table table22 = OfficeWordAPIUtil.BasicTable();

                Cell cell221 = new Cell();
                Cell cell222 = new Cell();
                Cell cell223 = new Cell();
                Paragraph paragraph221 = new Paragraph();
                Run run221 = new Run();

                // The accounts section is one three-column row: counts in the 20 percent left
                // cell, this graphic right-aligned in the 40 percent middle cell, and the user
                // list on an F4F4F4 background in the 40 percent right cell.
                var PixBytes = OfficeWordAPIUtil.ImageToByte(Properties.Resources.dwiwebgraphic);
                DrawingObject Pix = Graphics.GetPicture(PixBytes, 274, 232);

                run221.Add(Pix);

                paragraph221.Add(run221);
                paragraph221.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                cell222.Add(paragraph221);

                // Counts are turned into text with ToString under the culture set at the top of
                // the method.
                string numberremainingcompromised = compromisedUsers.Count.ToString() ?? "";
                string remainingcompromised = IL8NHelper._getstring(category, "S13", "Remaining Compromised Accounts");
                Paragraph paragraph222 = OfficeWordAPIUtil.CreateParagraph(numberremainingcompromised, HorizontalAlignmentType.Left, true, false, false, "red", NORMAL_FONT_SIZE + 10);
                Paragraph paragraph223 = OfficeWordAPIUtil.CreateParagraph(remainingcompromised, HorizontalAlignmentType.Left, false, false, false, "red", NORMAL_FONT_SIZE - 12);
                OfficeWordAPIUtil.ChangeParagraphFont(paragraph222, franklinbook);
                OfficeWordAPIUtil.ChangeParagraphFont(paragraph223, franklinbook);
                cell221.Add(paragraph222);
                cell221.Add(paragraph223);
                cell221.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "red", NORMAL_FONT_SIZE - 12));
                cell221.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "red", NORMAL_FONT_SIZE - 12));
                cell221.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "red", NORMAL_FONT_SIZE - 12));

                string numberacccompromisesresolved = addressedUsers.Count.ToString() ?? "";
                string acccompromisesresolved = IL8NHelper._getstring(category, "S14", "Account Compromises Resolved");
                // The resolved count and its caption use the "dwmaroon" colour name, which is
                // paired with the purple icon in the list; remaining compromised users use red
                // with the red icon.
                Paragraph paragraph224 = OfficeWordAPIUtil.CreateParagraph(numberacccompromisesresolved, HorizontalAlignmentType.Left, true, false, false, "dwmaroon", NORMAL_FONT_SIZE + 10);
                Paragraph paragraph225 = OfficeWordAPIUtil.CreateParagraph(acccompromisesresolved, HorizontalAlignmentType.Left, false, false, false, "dwmaroon", NORMAL_FONT_SIZE - 12);
                OfficeWordAPIUtil.ChangeParagraphFont(paragraph224, franklinbook);
                OfficeWordAPIUtil.ChangeParagraphFont(paragraph225, franklinbook);
                cell221.Add(paragraph224);
                cell221.Add(paragraph225);

                cell223.Shading = new Shading(ShadingPattern.Clear);
                cell223.Shading.BackgroundColor = new Color("F4F4F4");

                // morenumber counts the users left out of the list. Example: 12 compromised and 8
                // addressed give totaluser 20, so morenumber is 20 - 15 = 5. All 12 compromised
                // names are listed, then 3 addressed ones, then "+ 5 more". At 15 users or fewer
                // morenumber stays 0 and no footer is added.
                int totaluser = compromisedUsers.Count + addressedUsers.Count;
                int userinlist = 0;
                int morenumber = 0;

                if (totaluser > NODE_HEIGHT)
                {
                    morenumber = totaluser - NODE_HEIGHT;
                }

                // Compromised users fill the list first and userinlist carries across both loops,
                // so when the cap is hit it is the addressed users that are cut off.
                foreach (string users in compromisedUsers)
                {
                    if (userinlist >= NODE_HEIGHT)
                        break;

                    // Names are right aligned, and the trailing space separates each name from the
                    // icon run appended after it.
                    Paragraph temp3 = OfficeWordAPIUtil.CreateParagraph(users + " ", HorizontalAlignmentType.Right, false, false, false, "red", NORMAL_FONT_SIZE - 10);
                    OfficeWordAPIUtil.ChangeParagraphFont(temp3, franklinbook);
                    temp3.Add(OfficeWordAPIUtil.DarkWebRedIconRun());
                    cell223.Add(temp3);

                    userinlist++;
                }

                foreach (string users in addressedUsers)
                {
                    if (userinlist >= NODE_HEIGHT)
                        break;

                    Paragraph temp3 = OfficeWordAPIUtil.CreateParagraph(users + " ", HorizontalAlignmentType.Right, false, false, false, "dwmaroon", NORMAL_FONT_SIZE - 10);
                    OfficeWordAPIUtil.ChangeParagraphFont(temp3, franklinbook);
                    temp3.Add(OfficeWordAPIUtil.DarkWebPurpleIconRun());
                    cell223.Add(temp3);

                    userinlist++;
                }

                // The "+ N more" line comes after an empty spacer paragraph, with the number
                // placed before the localized S15 word.
                if (morenumber != 0)
                {
                    cell223.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false, "black", NORMAL_FONT_SIZE - 6));
                    Paragraph p = OfficeWordAPIUtil.CreateParagraph("+ " + morenumber.ToString() + " " + IL8NHelper._getstring(category, "S15", "more"), HorizontalAlignmentType.Right, false, false, false, "black", NORMAL_FONT_SIZE - 6);
                    OfficeWordAPIUtil.ChangeParagraphFont(p, franklinbook);
                    cell223.Add(p);
                }

                // The three widths sum to 100 percent of the table.
                cell221.Width = new Width(TableWidthUnit.Percent, 20);
                cell222.Width = new Width(TableWidthUnit.Percent, 40);
                cell223.Width = new Width(TableWidthUnit.Percent, 40);

                Row tabrow22 = new Row();
                tabrow22.Add(cell221); tabrow22.Add(cell222); tabrow22.Add(cell223);
                OfficeWordAPIUtil.AddRowToTableNoShading(table22, tabrow22, 0);
                doc.Body.Add(table22);

                // Saving is the last step, so if any earlier step throws, nothing is written to
                // outStream.
                doc.Save(outStream);

            }
            catch (Exception e)
            {
                // Exceptions are written to the console and not rethrown. Callers can tell a
                // failed report from a finished one only by what reached the stream.
                Console.WriteLine(e.ToString());
            }

            // Puts back the culture captured at entry once the try/catch has completed.
            Thread.CurrentThread.CurrentCulture = prevCulture;
        }

        /// <summary>
        /// Rendered layout: builds a style and an InfographicContent model, then lets a renderer
        /// produce the WordDocument. Style 0 uses a RoundedRectStyleRenderer with a hand-set style
        /// and includes the chart image. Style 1 uses a FUDStyleRenderer with its default style, an
        /// image in the reference section and a result caption. Any other value keeps the default
        /// InfographicStyle and saves an empty WordDocument.
        /// </summary>
        public void GenerateAssessmentDocumentNew(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, Stream outStream, int infographicStyle)
        {
            var prevCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                var util = new OfficeWordAPIUtil(theme);

                // The empty-data notice gets the same margins, page size and styles as in the
                // hand-built layout, since no renderer runs for it.
                if (!data.HasDwidOrIdAgentTable())
                {
                    var emptyDoc = new WordDocument();
                    PageMargins pm = new PageMargins();
                    pm.Top = 720;
                    pm.Left = 720;
                    pm.Right = 720;
                    pm.Bottom = 720;
                    var section = new Section { PageMargins = pm, PageSize = reportStyle.GetPortraitPageSize() };
                    emptyDoc.Body.Section = section;
                    emptyDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                    OfficeWordAPIUtil.CreateListStyle(emptyDoc);
                    OfficeWordAPIUtil.AddParagraph(emptyDoc,
                        "You do not have any Dark Web data. Please run a Dark Web Scan and regenerate this report.", HorizontalAlignmentType.Left, false, true);
                    emptyDoc.Save(outStream);
                    return;
                }

                // The two accent colours given to every block format: pure red first, then the
                // purple 114, 96, 215.
                var InfoColor1 = System.Drawing.Color.Red;
                var InfoColor2 = System.Drawing.Color.FromArgb(114, 96, 215);

                // Infographic style
                var infographicsStyle = new InfographicStyle();
                // Style 0 sets each text role itself: header and title in the Demi Cond heading
                // font, body text in Franklin Gothic Book, risk text in the sans font, and the
                // reference section in the same 232, 80, 91 red and white as the hand-built panel.
                if (infographicStyle == 0)
                {
                    infographicsStyle = new InfographicStyle();
                    infographicsStyle.SetHeaderStyle(System.Drawing.Color.FromArgb(68, 84, 106), FONT_FRANKLIN_GOTHIC_DEMI_COND);
                    infographicsStyle.SetTitleStyle(System.Drawing.Color.FromArgb(192, 0, 0), FONT_FRANKLIN_GOTHIC_DEMI_COND);
                    infographicsStyle.SetTextStyle(System.Drawing.Color.FromArgb(38, 38, 38), FONT_FRANKLIN_GOTHIC_BOOK);
                    infographicsStyle.SetRiskTextStyle(System.Drawing.Color.FromArgb(68, 84, 106), FONT_SANS_VARIABLE);
                    infographicsStyle.SetReferenceSectionStyleSingleFont(System.Drawing.Color.FromArgb(232, 80, 91), System.Drawing.Color.White, FONT_FRANKLIN_GOTHIC_BOOK);
                    infographicsStyle.BackgroundColor = System.Drawing.Color.FromArgb(255, 232, 232);
                    // Two block formats; the second uses the light grey 244, 244, 244, the same as
                    // the F4F4F4 list cell of the hand-built layout.
                    infographicsStyle.BlockFormatData = new List<InfographicStyle.BlockFormat>
                    {
                        new InfographicStyle.BlockFormat
                        {
                            ForeColor = System.Drawing.Color.Black,
                            AccentColors = new [] {InfoColor1, InfoColor2}
                        },
                        new InfographicStyle.BlockFormat
                        {
                            ForeColor = System.Drawing.Color.Black,
                            BackColor = System.Drawing.Color.FromArgb(244, 244, 244),
                            AccentColors = new [] {InfoColor1, InfoColor2}
                        }
                    };
                }
                else if (infographicStyle == 1)
                {
                    // Style 1 starts from the renderer's default style with two empty arguments.
                    // It overrides only the second header accent colour and the block formats, the
                    // first of which adds a white back colour and a width override of 200.
                    infographicsStyle = FUDStyleRenderer.GetDefaultStyle("", "");
                    infographicsStyle.HeaderTextAccentColor2 = InfoColor1;
                    infographicsStyle.BlockFormatData = new List<InfographicStyle.BlockFormat>
                    {
                        new InfographicStyle.BlockFormat
                        {
                            ForeColor = System.Drawing.Color.Black,
                            BackColor = System.Drawing.Color.White,
                            AccentColors = new [] {InfoColor1, InfoColor2},
                            WidthOverride = 200,
                        },
                        new InfographicStyle.BlockFormat
                        {
                            ForeColor = System.Drawing.Color.Black,
                            BackColor = System.Drawing.Color.FromArgb(244, 244, 244),
                            AccentColors = new [] {InfoColor1, InfoColor2}
                        },
                    };
                }

                // Content
                //Getting Compromised Users
                List<string> compromisedUsers = new List<string>();
                List<string> addressedUsers = new List<string>();

                // The same ref-filled lists as the hand-built layout; every count, the risk score
                // and the list block below come from them.
                data.GetDarkWebCompromisedUsersAndAddressedUsers(ref compromisedUsers, ref addressedUsers);

                var infographicContent = new InfographicContent();
                infographicContent.HeaderTitle = IL8NHelper._getstring(category, "S1", "DARK WEB MONITORING");
                infographicContent.MainText.Add(IL8NHelper._getstring(category, "S4", "The presence of compromised account credentials represents a huge risk to the operations of your business. The longer a credential remains compromised, the higher the chance that sensitive information has been leaked to a threat."));
                // The risk score is binary: 100 when any compromised user remains, 0 when none do,
                // which mirrors the high/low image choice in the hand-built layout.
                infographicContent.RiskScore = compromisedUsers.Count > 0 ? 100 : 0;

                var secRef = new InfographicReferenceSection();
                secRef.Title = IL8NHelper._getstring(category, "S5", "Why is this important?");
                // These three AddText calls rebuild the sentence of the hand-built panel from S6,
                // S7 and S8; the flags on S6 and S7 are the only formatting hints, and the
                // superscript "1" marker has no counterpart here.
                secRef.AddText(IL8NHelper._getstring(category, "S6", "According to a recent Data Breach Investigations report for "), false, false);
                secRef.AddText(IL8NHelper._getstring(category, "S7", "SMBs by Verizon"), false, true);
                secRef.AddText(IL8NHelper._getstring(category, "S8", ", 61% of breaches from a pool of 29,207 incidents analyzed involved credential data including credentials to access external cloud assets."));
                // Style 0 adds the two closing paragraphs with empty strings between them as
                // spacers; style 1 replaces them with an image.
                if (infographicStyle == 0)
                {
                    secRef.AddText("");
                    secRef.AddText(IL8NHelper._getstring(category, "S9", "With COVID driving more businesses to adopt digital practices, phishing and ransomware attacks also rose in frequency in 2021."));
                    secRef.AddText("");
                    secRef.AddText(IL8NHelper._getstring(category, "S10", "Most breaches yield a financial impact causing operational hardship."));
                }
                else if (infographicStyle == 1)
                {
                    secRef.Image = Properties.Resources.infographics_hacker_thief;
                }
                infographicContent.ReferenceSection = secRef;

                // Only style 1 sets AssessmentResultCaption; in style 0 the S12 text appears only
                // as the data block's title.
                if (infographicStyle == 1)
                {
                    infographicContent.AssessmentResultCaption = IL8NHelper._getstring(category, "S12", "YOUR COMPROMISED ACCOUNTS");
                }


                // Blocks: Building chart
                var imgBlock = new SimpleGraphicBlock(Properties.Resources.dwichartenglish);

                // Each localized caption is paired with its count as a key/value entry, and the
                // web graphic is placed at image position 0.
                var dwiPage5Block = new DataWithImageBlock(IL8NHelper._getstring(category, "S12", "YOUR COMPROMISED ACCOUNTS"), 
                    new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S13", "Remaining Compromised Accounts"), compromisedUsers.Count.ToString()),
                        new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S14", "Account Compromises Resolved"), addressedUsers.Count.ToString()),                        
                    },
                    Properties.Resources.dwiwebgraphic, blockImagePosition: 0);

                // Compromised users get icon 0, the red one, and addressed users icon 1, the
                // purple one; the two sequences are merged with Union, compromised first. This
                // block gets the full list with no cap applied, plus S15 as its footer caption.
                var listBlock = new ListWithIconBlock("",
                    compromisedUsers.Select(s => new ListWithIconBlock.ListItem() { Text = s, IconIndex = 0})
                        .Union(
                            addressedUsers.Select(s => new ListWithIconBlock.ListItem() { Text = s, IconIndex = 1})
                            ).ToList(),
                    new List<System.Drawing.Image>
                    {
                        Properties.Resources.dwiredicon, Properties.Resources.dwipurpleicon
                    }, iconWidth: 8, footerCaption: IL8NHelper._getstring(category, "S15", "more"), addExtraLineBreaksFirst: 1);

                // Blocks are added in the order chart (style 0 only), accounts data, user list.
                if (infographicStyle == 0)
                    infographicContent.Blocks.Add(imgBlock);

                infographicContent.Blocks.Add(dwiPage5Block);
                infographicContent.Blocks.Add(listBlock);

                // Placeholder replaced by the renderer for styles 0 and 1; for any other value
                // this blank document is the one saved.
                var doc = new WordDocument();

                if (infographicStyle == 0)
                {
                    doc = new RoundedRectStyleRenderer(hideNodeLines: HIDE_NODE_LINES, hideBorderLines: false).Render(infographicContent, infographicsStyle, reportStyle);
                }
                else if (infographicStyle == 1)
                {
                    // The FUD renderer keeps its watermark and uses the limited-content bottom-row
                    // layout with three columns in the first row and a MapBlocks header
                    // background.
                    doc = new FUDStyleRenderer(removeWatermark: false, layout: FUDStyleRenderer.RendererLayout.LimitedContentBottomRow, 
                        linkActionContient: false, columnCountFirstRow: 3, headerBackground: FUDStyleRenderer.HeaderBackground.MapBlocks).Render(infographicContent, infographicsStyle, reportStyle);
                }

                // As in the hand-built path, saving comes last, so a failure while rendering
                // leaves the stream untouched.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Logged and swallowed as in GenerateAssessmentDocument, so
                // GenerateAssessmentDocumentBytes returns whatever reached the stream.
                Console.WriteLine(e.ToString());
            }

            // Puts back the culture captured at entry once the try/catch has completed.
            Thread.CurrentThread.CurrentCulture = prevCulture;
        }
    }
}
