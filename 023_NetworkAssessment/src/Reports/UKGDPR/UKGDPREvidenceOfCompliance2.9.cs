/*
 * Writes chapter 15 of a UK GDPR evidence-of-compliance Word report into an open WordDocument:
 * application list, outbound web filtering, endpoint security, corporate and endpoint backup,
 * logging, clock synchronisation and vulnerability scans. Each subsection places a bookmark, a
 * numbered title and a bordered box of ISO 27001 controls, then adds text and tables built by
 * ComplianceHelper and other report helpers. For each ISO 27001 issue type it runs
 * isISO27001IssueMitigated, turns the saved categories and topics into CCWResolved entries with
 * MakeCCWResolvedList, and asks GDPRCCWHelper.GDPR_Resovled whether to show compensating controls.
 * When that check is true, table rows matching an entry are recoloured with the "ccw" colour and
 * given an asterisk, and the resolved mitigations are listed under a "Compensating Control"
 * heading with a footnote. Everything is appended to doc.Body in call order, so moving a block
 * moves it in the report.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Table = Independentsoft.Office.Word.Tables.Table;
using OutBoundSecurityReport2Variables = NetworkAssessment.Reports.SecurityAssessmentReports.OutBoundSecurityReport2.OutBoundSecurityReport2Variables;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Appends the whole chapter and ends it with a page break. The survey list, scan lists and
        /// savedServices go both to the table builders and to every issue check, so the tables and
        /// the compensating-control decisions come from the same inputs. When internalScanList or
        /// externalScanList is null or empty, the matching scan subsection is left out entirely.
        /// Nothing is returned; the only output is what is added to doc.
        /// </summary>
        public static void OperationsSecurity(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList,string[] savedServices)
        {
            // The bookmark is placed before the heading so that it marks the start of the chapter.
            // Bookmark names are plain strings, so anything that refers to them must use exactly
            // the same spelling.
            OfficeWordAPIUtil.AddBookmark("OperationsSecurity", doc, null, null);
            // The chapter number "15 - " and the subsection numbers 15.1 to 15.8 below are literal
            // text, so renumbering the chapter means changing each of these strings. Every visible
            // string is fetched through IL8NHelper with a key and an English text, using the
            // member category.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "15 - " + IL8NHelper._getstring(category, "S132", "OPERATIONS SECURITY"), "Heading 1");
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S356", "Our organisation will establish and implement procedures, controls, and monitoring to ensure correct and secure operations of information processing facilities."));
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("ApplicationList", doc, null, null);
            AddLightBlueTitle(doc, "15.1 - " + IL8NHelper._getstring(category, "S134", "APPLICATION LIST"));

            // CreateBorderParagraph takes a list, so several control references can share one box,
            // as in 15.3 where three controls are listed together.
            List<string> iSO27001IssueDetail = new List<string> { IL8NHelper._getstring(category, "S133", "ISO 27001 (12.2.1):  Controls against malware") };
            doc.Body.Add(CreateBorderParagraph(iSO27001IssueDetail));

            AddPara(doc, IL8NHelper._getstring(category, "S135", "As part of the review, we document applications in use in the environment and ensure that all applications are authorised."));
            AddEmptyPara(doc);

            // The explanation is assembled from three pieces so that only the middle word gets the
            // highlight. The pieces are joined with no added spaces, so each localised string must
            // carry its own leading or trailing space.
            var footPara = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S136", "This section contains a listing of major applications with corresponding version numbers and the number of computers the application was detected on. Applications that appear on more than three computers are "), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
            var frun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S362", "highlighted"), true, false, false);
            // The run ends up with a dark gray highlight, matching the gray shading that the
            // sentence says marks applications found on more than three computers.
            frun.HighlightColor = HighlightColor.None;
            frun.HighlightColor = HighlightColor.DarkGray;
            var frun2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S363", " in gray for easy recognition."), false, false, false);
            footPara.Add(frun);
            footPara.Add(frun2);
            doc.Body.Add(footPara);
            // Superscript " *" marker. It is appended after the text of every table cell that a
            // compensating control covers, in every subsection of this method, and ties the cell
            // to the footnote added below the mitigations.
            Independentsoft.Office.Word.Run PeriodRun = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            PeriodRun.VerticalAlignment = VerticalAlignment.Superscript;

            // AddMajorAppsSection writes the application table straight into doc, which is passed
            // by ref, so no table is returned or added here. This subsection has no
            // compensating-control check.
            ComplianceHelper.AddMajorAppsSection(ref doc, ad, false, Survey.Model.Survey.InFormModule.GDPR, null, false, false);
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("OutboundWebFiltering", doc, null, null);                    
            AddLightBlueTitle(doc, "15.2 - " + IL8NHelper._getstring(category, "S138", "OUTBOUND WEB FILTERING"));

            List<string> iSO270011SSue = new List<string> { IL8NHelper._getstring(category, "S400", "ISO 27001-2013 (13.1.1) - Network controls") };
            doc.Body.Add(CreateBorderParagraph(iSO270011SSue));
            AddEmptyPara(doc);
           

            // A new OutBoundSecurityReport2Variables is passed in with the GDPR module. The
            // returned table is added to the body and also kept in outboundResTable, so its rows
            // can be recoloured once the unrestricted-web-access check is known.
            OutBoundSecurityReport2Variables obsr2v = new OutBoundSecurityReport2Variables();
            Table outboundResTable = ComplianceHelper.AddUserControlsSectionReportModernization(doc, sa, _reportStyle, Survey.Model.Survey.InFormModule.GDPR, obsr2v);
            doc.Body.Add(outboundResTable);            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            #region Inject
            // Each issue check follows the same pattern: an ISO27001IssueDetail with one
            // IssueType, plus two empty lists that isISO27001IssueMitigated receives together with
            // the surveys, scans and services. The same lists are then given to
            // MakeCCWResolvedList with the type name, and the entries it builds are what the
            // tables and mitigation paragraphs use. The string passed first equals
            // detail.IssueType.ToString() here, so both must change together when an issue type is
            // added or renamed.
            NetworkAssessment.Util.ISO27001IssueDetail detail = new NetworkAssessment.Util.ISO27001IssueDetail();
            detail.IssueType = Issue.ISO27001IssueDetailType.ISO27001UnrestrictedWebAccess;
            List<string> savedCategoryList = new List<string>();
            List<string> savedTopicList = new List<string>();
            var resultUWAF = isISO27001IssueMitigated("ISO27001UnrestrictedWebAccess", ref detail, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList, savedTopicList, null);
            List<CCWResolved> ccwListUnrestrictedWebAccessFile = MakeCCWResolvedList(savedCategoryList, savedTopicList, surveys, detail.IssueType.ToString(), false);
            var iSO27001UnrestrictedWebAccess_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListUnrestrictedWebAccessFile);


            // The block runs in a fixed order: heading, then recolouring of the outbound table
            // already in the body, then one paragraph per resolved entry, then the footnote. If
            // the flag is false the table keeps the colours it was built with and no heading
            // appears.
            if (iSO27001UnrestrictedWebAccess_CCW_Check)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Every row, the header row included, is read through three casts: first cell,
                // then that cell's first paragraph, then that paragraph's first run. A row whose
                // first cell does not start this way throws InvalidCastException, so any change to
                // the table builder must keep this layout.
                foreach (Independentsoft.Office.Word.Tables.Row row in outboundResTable.Content)
                {                    
                        Independentsoft.Office.Word.Tables.Cell curCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        Independentsoft.Office.Word.Paragraph cellParagraph = (Independentsoft.Office.Word.Paragraph)curCell.Content[0];
                        Independentsoft.Office.Word.Run cellRun = (Independentsoft.Office.Word.Run)cellParagraph.Content[0];
                        // Only Text elements of the run are compared. Other run content is passed
                        // over, and a run holding several Text elements is checked once per
                        // element.
                        foreach (var item in cellRun.GetContentElements())
                        {
                            var itemclassname = item.GetType().ToString();
                            if (item is Independentsoft.Office.Word.Text)
                            {
                                Text txt = (Independentsoft.Office.Word.Text)item;
                                string cellText = txt.Value;
                                if (iSO27001UnrestrictedWebAccess_CCW_Check)
                                {
                                    // Here a row matches when the cell text is exactly equal to
                                    // the whole issueText. The endpoint and security-center tables
                                    // below compare only the part of issueText before the first
                                    // '/'.
                                    bool foundCCWRequiredItem = ccwListUnrestrictedWebAccessFile.Any(x => x.issueText == cellText);
                                    if (foundCCWRequiredItem)
                                    {

                                        // The first cell's paragraph is replaced rather than
                                        // edited. The new paragraph holds a fresh run with the
                                        // same text, then the asterisk marker, and the whole
                                        // paragraph is recoloured "ccw". Cells 2 and 3 of the row
                                        // are recoloured too, so the row needs at least four
                                        // cells; cell 1 keeps its colour.
                                        Independentsoft.Office.Word.Paragraph iSO27001UnrestrictedWebAccess_ccwPara = new Independentsoft.Office.Word.Paragraph();
                                        Independentsoft.Office.Word.Run equipInventoryResults1CCWText = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);
                                        iSO27001UnrestrictedWebAccess_ccwPara.Add(equipInventoryResults1CCWText);
                                        iSO27001UnrestrictedWebAccess_ccwPara.Add(PeriodRun);
                                        OfficeWordAPIUtil.ChangeParagraphTextColor(iSO27001UnrestrictedWebAccess_ccwPara,new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                        curCell.Content[0] = iSO27001UnrestrictedWebAccess_ccwPara;
                                        OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[2], "ccw");
                                        OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[3], "ccw");
                                    }
                                }
                            }
                        }
                    
                }
                
                // Each resolved entry prints as one paragraph: issueText, a colon and a space,
                // then the mitigation, both in black. With issueText "A" and mitigation "B" the
                // line reads "A: B". Entries whose resolved flag is false print nothing here,
                // although they may still have matched a row above.
                foreach (var ccw in ccwListUnrestrictedWebAccessFile)
                {
                    if (ccw.resolved == true)
                    {
                        // The paragraph is created with empty text and filled by the two runs.
                        // Each run is coloured black explicitly so that the mitigation text stays
                        // black even next to "ccw"-coloured table text.
                        Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                        var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                        ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                        ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        ccwParagraph.Add(ccwNameRun);
                        ccwParagraph.Add(ccwTextRun);
                        doc.Body.Add(ccwParagraph);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Every footnote in this method uses number 1, matching the single "*" marker. The
                // localised title names the issue the mitigations above it belong to.
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S437", "Unrestricted Web Access From DPE")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            #endregion

            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("EndpointSecurity", doc, null, null);
            AddLightBlueTitle(doc, "15.3 - " + IL8NHelper._getstring(category, "S141", "ENDPOINT SECURITY"));

            List<string> iSO27001IssueDetail1 = new List<string> {
                IL8NHelper._getstring(category, "S401", "ISO 27001 (12.2.2) Protection against Malicious Software"),
                IL8NHelper._getstring(category, "S402", "ISO 27001 (12.2.4) Ensure That Anti-Virus and Anti-Malware Programs Can Detect, Remove and Protect Against All Types of Malicious Software"),
                IL8NHelper._getstring(category, "S403", "ISO 27001 (12.2.6) Ensure That All Anti-Virus and Anti-Malware Mechanisms Are Kept Current, Perform Scans and Generate Logs as Required")
            };
            // The box lists all three malware controls at once, because one set of security-center
            // tables below covers all of them.
            doc.Body.Add(CreateBorderParagraph(iSO27001IssueDetail1));
            AddEmptyPara(doc);
            // The sentence interleaves plain runs with two logo runs. Each logo is followed by its
            // caption, created with different formatting flags from the surrounding text, so the
            // legend matches the icons used in the tables.
            var footPara1 = new Independentsoft.Office.Word.Paragraph();
            footPara1.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S142", "This section contains a list of Antivirus and Antispyware as detected through "), false, false, false));
            footPara1.Add(OfficeWordAPIUtil.SecurityCenter_Logo());
            footPara1.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S143", "Security Center"), false, true, true));
            footPara1.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S144", " and/or "), false, false, false));
            footPara1.Add(OfficeWordAPIUtil.InstalledServices_Logo());
            footPara1.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S145", "Installed Services"), false, true, true));
            footPara1.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S146", " for major vendors. This list is categorized by domain or workgroup membership."), false, false, false));
            doc.Body.Add(footPara1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var footPara2 = new Independentsoft.Office.Word.Paragraph();
            footPara2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S147", "The \"Name\" column contains the name of the Antivirus and Antispyware product. "), false, false, false));
            // "None" is shown in red with a trailing space, as it appears in the table, and the
            // next string supplies the rest of the sentence.
            footPara2.Add(OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S157", "None") + " ", false, false, false, "red"));
            footPara2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S148", " indicates the machine returned information but no product was found. "), false, false, false));
            footPara2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S14800", "An <empty> field indicates that information was not obtainable."), false, false, false));
            doc.Body.Add(footPara2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Independentsoft.Office.Word.Paragraph foot2Para = new Independentsoft.Office.Word.Paragraph();
            foot2Para.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S378", "In the \"On\" and \"Current\" fields, "), false, false, false));
            // The check-mark and X-mark runs are the same symbols the table uses, so the legend
            // shows readers exactly what to look for in the "On" and "Current" columns.
            foot2Para.Add(OfficeWordAPIUtil.Check_MarkRunDefaultText());
            foot2Para.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S379", " means \"Yes\" and "), false, false, false));
            foot2Para.Add(OfficeWordAPIUtil.X_MarkRunDefaultText());
            foot2Para.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S380", " means \"No.\" An <empty> field indicates that a status was not available."), false, false, false));
            doc.Body.Add(foot2Para);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            List<Table> SecurityCenterTableList;
            // ReportModernizationEnabled chooses the builder. Both return the list of tables that
            // the recolouring loop below walks with fixed column indexes (0, 1, 2, 3, 5 and 6), so
            // both builders must produce that column order and at least seven cells per row.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                SecurityCenterTableList = ComplianceHelper.AddSecurityAndBackupSectionReportModernization(doc, ad, Survey.Model.Survey.InFormModule.GDPR, savedServices, false);               
            }
            else
            {
                SecurityCenterTableList = ComplianceHelper.AddSecurityAndBackupSection(doc, ad, Survey.Model.Survey.InFormModule.GDPR, savedServices);
            }
            #region ISO27001AntiSpywareNotEnabled
            // Five issue checks are run one after another before any table is touched, so a single
            // pass over the rows can apply all five results. Each check has its own detail object
            // and its own pair of saved lists, and none of them depends on another.
            NetworkAssessment.Util.ISO27001IssueDetail detail1 = new NetworkAssessment.Util.ISO27001IssueDetail();
            detail1.IssueType = Issue.ISO27001IssueDetailType.ISO27001AntiSpywareNotEnabled;
            List<string> savedCategoryList1 = new List<string>();
            List<string> savedTopicList1 = new List<string>();
            var iSO27001AntiSpywareNotEnabled = isISO27001IssueMitigated("ISO27001AntiSpywareNotEnabled", ref detail1, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList1, savedTopicList1, null);
            List<CCWResolved> ccwListecurityCenterFile = MakeCCWResolvedList(savedCategoryList1, savedTopicList1, surveys, detail1.IssueType.ToString(), false);
            var ISO27001AntiSpywareNotEnabled_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenterFile);
            #endregion

            #region ISO27001AntiSpywareNoteUpToDate

            NetworkAssessment.Util.ISO27001IssueDetail detail2 = new NetworkAssessment.Util.ISO27001IssueDetail();
            detail2.IssueType = Issue.ISO27001IssueDetailType.ISO27001AntiSpywareNoteUpToDate;
            List<string> savedCategoryList2 = new List<string>();
            List<string> savedTopicList2 = new List<string>();
            var iSO27001AntiSpywareNoteUpToDate = isISO27001IssueMitigated("ISO27001AntiSpywareNoteUpToDate", ref detail2, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList2, savedTopicList2, null);
            List<CCWResolved> ccwListecurityCenter2File = MakeCCWResolvedList(savedCategoryList2, savedTopicList2, surveys, detail2.IssueType.ToString(), false);
            var ISO27001AntiSpywareNoteUpToDate_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenter2File);

            #endregion

            #region ISO27001AntiVirusNotEnabled

            NetworkAssessment.Util.ISO27001IssueDetail detail3 = new NetworkAssessment.Util.ISO27001IssueDetail();
            detail3.IssueType = Issue.ISO27001IssueDetailType.ISO27001AntiVirusNotEnabled;
            List<string> savedCategoryList3 = new List<string>();
            List<string> savedTopicList3 = new List<string>();
            var iSO27001AntiVirusNotEnabled = isISO27001IssueMitigated("ISO27001AntiVirusNotEnabled", ref detail3, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList3, savedTopicList3, null);
            List<CCWResolved> ccwListecurityCenter3File = MakeCCWResolvedList(savedCategoryList3, savedTopicList3, surveys, detail3.IssueType.ToString(), false);
            var ISO27001AntiVirusNotEnabled_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenter3File);

            #endregion

            #region ISO27001AntiVirusNotUpToDate

            NetworkAssessment.Util.ISO27001IssueDetail detail4 = new NetworkAssessment.Util.ISO27001IssueDetail();
            detail4.IssueType = Issue.ISO27001IssueDetailType.ISO27001AntiVirusNotUpToDate;
            List<string> savedCategoryList4 = new List<string>();
            List<string> savedTopicList4 = new List<string>();
            var iSO27001AntiVirusNotUpToDate = isISO27001IssueMitigated("ISO27001AntiVirusNotUpToDate", ref detail4, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList4, savedTopicList4, null);
            List<CCWResolved> ccwListecurityCenter4File = MakeCCWResolvedList(savedCategoryList4, savedTopicList4, surveys, detail4.IssueType.ToString(), false);
            var ISO27001AntiVirusNotUpToDate_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenter4File);

            #endregion

            #region ISO27001AntiVirusNotInstalled

            NetworkAssessment.Util.ISO27001IssueDetail detail5 = new NetworkAssessment.Util.ISO27001IssueDetail();
            detail5.IssueType = Issue.ISO27001IssueDetailType.ISO27001AntiVirusNotInstalled;
            List<string> savedCategoryList5 = new List<string>();
            List<string> savedTopicList5 = new List<string>();
            var iSO27001AntiVirusNotInstalled = isISO27001IssueMitigated("ISO27001AntiVirusNotInstalled", ref detail5, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList5, savedTopicList5, null);
            List<CCWResolved> ccwListecurityCenter5File = MakeCCWResolvedList(savedCategoryList5, savedTopicList5, surveys, detail5.IssueType.ToString(), false);
            var ISO27001AntiVirusNotInstalled_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenter5File);

            #endregion

            // The tables are rewritten when at least one of the five checks is true. Inside the
            // loop each check is still tested on its own, so only the columns of issues that
            // passed are coloured.
            if (ISO27001AntiSpywareNotEnabled_CCW_Check || ISO27001AntiSpywareNoteUpToDate_CCW_Check || ISO27001AntiVirusNotEnabled_CCW_Check || ISO27001AntiVirusNotUpToDate_CCW_Check || ISO27001AntiVirusNotInstalled_CCW_Check)
            {
                // Every table from the list is walked, for example one per domain or workgroup,
                // and each row goes through the same three-cast path as the outbound table, so
                // every row must start with a paragraph whose first element is a run.
                foreach (Table table in SecurityCenterTableList)
                {
                    foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
                    {

                        Independentsoft.Office.Word.Tables.Cell curCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        Independentsoft.Office.Word.Paragraph cellParagraph = (Independentsoft.Office.Word.Paragraph)curCell.Content[0];
                        Independentsoft.Office.Word.Run cellRun = (Independentsoft.Office.Word.Run)cellParagraph.Content[0];
                        foreach (var item in cellRun.GetContentElements())
                        {
                            var itemclassname = item.GetType().ToString();
                            // colorTextOff is reset for each text element and becomes true once
                            // any of the five issues matches it. Only then is the first cell
                            // replaced, so a computer that matches no issue keeps its original
                            // name cell.
                            bool colorTextOff = false;
                            if (item is Independentsoft.Office.Word.Text)
                            {
                                Text txt = (Independentsoft.Office.Word.Text)item;
                                string cellText = txt.Value;
                                // A replacement paragraph is built for every text element, but it
                                // is placed in the cell only when colorTextOff ends up true.
                                Independentsoft.Office.Word.Paragraph ccwPara = new Independentsoft.Office.Word.Paragraph();
                                Independentsoft.Office.Word.Run chechmarkRun = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);
                                ccwPara.Add(chechmarkRun);
                                ccwPara.Add(PeriodRun);
                                // Each issue type colours one status column: anti-spyware off
                                // colours 5, anti-spyware not current 6, anti-virus off 2,
                                // anti-virus not current 3 and anti-virus not installed 1. A row
                                // can match several issues and get several coloured columns.
                                if (ISO27001AntiSpywareNotEnabled_CCW_Check)
                                {
                                   
                                    // The name is the part of issueText before the first '/',
                                    // trimmed: "PC-01 / detail" gives "PC-01", which must equal
                                    // the cell text exactly. An issueText with no '/' is compared
                                    // whole.
                                    if (ccwListecurityCenterFile.Any(x =>  x.issueText.Split('/')[0].Trim() == cellText))
                                    {
                                        OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[5], "ccw");
                                        colorTextOff = true;
                                    }
                                }
                                if (ISO27001AntiSpywareNoteUpToDate_CCW_Check)
                                {
                                   
                                    if (ccwListecurityCenter2File.Any(x =>x.issueText.Split('/')[0].Trim() == cellText))
                                    {
                                        OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[6], "ccw");
                                        colorTextOff = true;
                                    }
                                }
                                if (ISO27001AntiVirusNotEnabled_CCW_Check)
                                {
                                    
                                    if (ccwListecurityCenter3File.Any(x => x.issueText.Split('/')[0].Trim() == cellText))
                                    {
                                        OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[2], "ccw");
                                        colorTextOff = true;
                                    }
                                }
                                if (ISO27001AntiVirusNotUpToDate_CCW_Check)
                                {
                                    
                                    if (ccwListecurityCenter4File.Any(x => x.issueText.Split('/')[0].Trim() == cellText))
                                    {
                                        OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[3], "ccw");
                                        colorTextOff = true;
                                    }
                                }
                                if (ISO27001AntiVirusNotInstalled_CCW_Check)
                                {
                                    
                                    if (ccwListecurityCenter5File.Any(x => x.issueText.Split('/')[0].Trim() == cellText))
                                    {
                                        OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[1], "ccw");
                                        colorTextOff = true;
                                    }
                                }
                                // One replacement of the first cell covers all matches, so the
                                // asterisk appears once per row however many columns were
                                // coloured.
                                if(colorTextOff == true)
                                {
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(ccwPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    curCell.Content[0] = ccwPara;
                                }
                               
                            }
                        }
                    }
                }
                
                // One "Compensating Control" heading serves all five issue types. The per-issue
                // lists follow in this order: anti-spyware off, anti-spyware not current,
                // anti-virus not installed, anti-virus off, anti-virus not up to date.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Each issue whose check passed gets its own list of resolved mitigations,
                // followed by its own footnote title, so the reader can tell which column each
                // group of mitigations explains.
                if (ISO27001AntiSpywareNotEnabled_CCW_Check)
                {
                    foreach (var ccw in ccwListecurityCenterFile)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                            var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            ccwParagraph.Add(ccwNameRun);
                            ccwParagraph.Add(ccwTextRun);
                            doc.Body.Add(ccwParagraph);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S438", "Anti-Spyware Not Turned On")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                if (ISO27001AntiSpywareNoteUpToDate_CCW_Check)
                {
                    foreach (var ccw in ccwListecurityCenter2File)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                            var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            ccwParagraph.Add(ccwNameRun);
                            ccwParagraph.Add(ccwTextRun);
                            doc.Body.Add(ccwParagraph);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S439", "Anti-Spyware Definitions Not Current")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                if (ISO27001AntiVirusNotInstalled_CCW_Check)
                {
                    foreach (var ccw in ccwListecurityCenter5File)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                            var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            ccwParagraph.Add(ccwNameRun);
                            ccwParagraph.Add(ccwTextRun);
                            doc.Body.Add(ccwParagraph);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S469", "Anti-Virus Not Installed")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                if (ISO27001AntiVirusNotEnabled_CCW_Check)
                {
                    foreach (var ccw in ccwListecurityCenter3File)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                            var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            ccwParagraph.Add(ccwNameRun);
                            ccwParagraph.Add(ccwTextRun);
                            doc.Body.Add(ccwParagraph);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S440", "Anti-Virus Not Turned On")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                if (ISO27001AntiVirusNotUpToDate_CCW_Check)
                {
                    foreach (var ccw in ccwListecurityCenter4File)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                            var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            ccwParagraph.Add(ccwNameRun);
                            ccwParagraph.Add(ccwTextRun);
                            doc.Body.Add(ccwParagraph);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S441", "Anti-Virus Not Up To Date")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
                
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("CorporateBackup", doc, null, null);
            AddLightBlueTitle(doc, "15.4 - " + IL8NHelper._getstring(category, "S158", "CORPORATE BACKUP "));

            List<string> iSO270011IssueDetail = new List<string> { IL8NHelper._getstring(category, "S159", "ISO 27001 (12.3.1): Information Backup") };
            doc.Body.Add(CreateBorderParagraph(iSO270011IssueDetail));

            // The ISO 27001 questionnaire is found by title; FirstOrDefault yields null when no
            // survey has that title.
            var survey = SurveyHelper.GetSurveysWithTitle( surveys, GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE).FirstOrDefault();
            var skipBackupSection = true;
            // Both [0] indexes require that the survey contain category "ISO27001_A12" and that it
            // have at least one topic, or an exception is thrown before anything else is written.
            NetworkAssessment.Survey.Model.Category backupCategory = SurveyHelper.GetCategoryWithId(survey, "ISO27001_A12")[0];
            var topic = backupCategory.Topics[0];
            // Despite its name, skipBackupSection stays true only when the first topic's response
            // is exactly "Yes", a case-sensitive comparison, and true selects the branch that
            // prints backup details. Any other answer, including null, leads to the
            // lack-of-backup-policy path.
            if (topic.Response != "Yes")
            {
                skipBackupSection = false;
            }
            #region Inject
            if (skipBackupSection)
            {
                // The follow-up topics of "ISO27001_A12.1.1" become a name-to-response map.
                // Dictionary.Add throws ArgumentException if two follow-ups share a name.
                var topicList = SurveyHelper.GetTopicWithId(survey, "ISO27001_A12.1.1")[0];
                var followTopicList = SurveyHelper.GetFollowupTopics(topicList);
                Dictionary<string, string> backupTopics = new Dictionary<string, string>();
                foreach (var topic_ in followTopicList)
                {
                    backupTopics.Add(topic_.Name, topic_.Response);
                }
                // Values are read by position: 0 is the solution name, 1 the last successful
                // backup, 2 the last restore test. With one follow-up answered "X", the output is
                // the name line with "X" followed by the two labels with nothing after them.
                string BackupName = "";
                if (backupTopics.Count > 0)
                {
                    BackupName = backupTopics.ElementAt(0).Value;
                }
                // A blank or whitespace name, or no follow-ups at all, gives the red "no
                // additional details" sentence instead, and in that case the backup and restore
                // dates are not printed even if they were answered.
                if (!String.IsNullOrWhiteSpace(BackupName))
                {
                    AddPara(doc, IL8NHelper._getstring(category, "S161", "Name of backup solution:") + " " + BackupName);
                    AddEmptyPara(doc);
                    string SuccessBackup = "";
                    if (backupTopics.Count > 1)
                    {
                        SuccessBackup = backupTopics.ElementAt(1).Value;
                    }
                    AddPara(doc, IL8NHelper._getstring(category, "S162", "Last successful backup:") + " " + SuccessBackup);
                    AddEmptyPara(doc);
                    string RestoreTest = "";
                    if (backupTopics.Count > 2)
                    {
                        RestoreTest = backupTopics.ElementAt(2).Value;
                    }
                    AddPara(doc, IL8NHelper._getstring(category, "S163", "Last successful restore test:") + " " + RestoreTest);
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph noBackup1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S164", "Although our organisation has a corporate backup solution in use, no additional details are available."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red");
                    doc.Body.Add(noBackup1);
                }

            }
            else
            {
                // The lack-of-backup-policy check runs only on this branch, so its compensating
                // controls can appear only when the questionnaire did not answer "Yes".
                NetworkAssessment.Util.ISO27001IssueDetail detail51 = new NetworkAssessment.Util.ISO27001IssueDetail();
                detail51.IssueType = Issue.ISO27001IssueDetailType.ISO27001LackOfBackupPolicy;
                List<string> savedCategoryList55 = new List<string>();
                List<string> savedTopicList55 = new List<string>();
                var result45 = isISO27001IssueMitigated("ISO27001LackOfBackupPolicy", ref detail51, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList55, savedTopicList55, null);
                List<CCWResolved> ccwList555 = MakeCCWResolvedList(savedCategoryList55, savedTopicList55, surveys, detail51.IssueType.ToString(), false);
                var result85 = GDPRCCWHelper.GDPR_Resovled(ccwList555);

                // When mitigations apply, the "no corporate backup" sentence is drawn in the "ccw"
                // colour instead of red and is followed by the mitigation list and footnote.
                // Unlike the other lists, each line holds only the mitigation text, with no
                // issueText prefix.
                if (result85)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S160", "Our organisation does not employ a corporate backup solution."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "ccw",true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (var ccw in ccwList555)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                            var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            ccwParagraph.Add(ccwTextRun);
                            doc.Body.Add(ccwParagraph);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S442", "Lack Of Backup Policy")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                }
                else {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S160", "Our organisation does not employ a corporate backup solution."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red", true);
                }
                
            }
            #endregion
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("EndpointBackup", doc, null, null);
            AddLightBlueTitle(doc, "15.5 - " + IL8NHelper._getstring(category, "S165", "ENDPOINT BACKUP"));

            List<string> iSO270011IssueDetail1 = new List<string> { IL8NHelper._getstring(category, "S166", "ISO 27001 (12.3.1):  Information Backup") };
            doc.Body.Add(CreateBorderParagraph(iSO270011IssueDetail1));
            AddPara(doc, IL8NHelper._getstring(category, "S167", "In conjunction with corporate backup solutions, the following is a review of systems in the environment with endpoint backup solutions installed."));

            // The backup-only builder returns its tables for recolouring. Each row needs at least
            // three cells, since columns 0 to 2 are coloured below.
            List<Independentsoft.Office.Word.Tables.Table> SecurityCenterTableList1 = ComplianceHelper.AddSecurityAndBackupSectionNameBackupOnly(doc, ad, null, false, Survey.Model.Survey.InFormModule.GDPR, savedServices);
            #region ISO27001LocalEndpoint
            // This check runs after the tables are built but before they are walked. It uses its
            // own saved lists, like every other check in this method.
            NetworkAssessment.Util.ISO27001IssueDetail detail10 = new NetworkAssessment.Util.ISO27001IssueDetail();
            detail10.IssueType = Issue.ISO27001IssueDetailType.ISO27001LocalEndpoint;
            List<string> savedCategoryList10 = new List<string>();
            List<string> savedTopicList10 = new List<string>();
            var iSO27001LocalEndpoint = isISO27001IssueMitigated("ISO27001LocalEndpoint", ref detail10, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList10, savedTopicList10, null);
            List<CCWResolved> ccwListecurityCenter10File = MakeCCWResolvedList(savedCategoryList10, savedTopicList10, surveys, detail10.IssueType.ToString(), false);
            var ISO27001LocalEndpoint_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenter10File);
            #endregion
            foreach (Independentsoft.Office.Word.Tables.Table table in SecurityCenterTableList1)
            {
                Independentsoft.Office.Word.Tables.Table curTable = table;
                foreach (Independentsoft.Office.Word.Tables.Row row in curTable.Content)
                {
                    Independentsoft.Office.Word.Tables.Cell curCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                    Independentsoft.Office.Word.Paragraph cellParagraph = (Independentsoft.Office.Word.Paragraph)curCell.Content[0];
                    Independentsoft.Office.Word.Run cellRun = (Independentsoft.Office.Word.Run)cellParagraph.Content[0];
                    foreach (var item in cellRun.GetContentElements())
                    {
                        var itemclassname = item.GetType().ToString();
                        if (item is Independentsoft.Office.Word.Text)
                        {
                            Text txt = (Independentsoft.Office.Word.Text)item;
                            string cellText = txt.Value;
                            // A row whose name matches a resolved entry gets the asterisk and the
                            // "ccw" colour in its first three cells. If a resolved and an
                            // unresolved entry share the name, this branch wins because it is
                            // tested first.
                            if (ISO27001LocalEndpoint_CCW_Check && ccwListecurityCenter10File.Any(x => (x.issueText.Split('/')[0].Trim() == cellText && x.resolved == true)))
                            {
                                Independentsoft.Office.Word.Paragraph ccwPara = new Independentsoft.Office.Word.Paragraph();
                                Independentsoft.Office.Word.Run equipInventoryResults1CCWText = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);
                                ccwPara.Add(equipInventoryResults1CCWText);
                                ccwPara.Add(PeriodRun);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(ccwPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                curCell.Content[0] = ccwPara;
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[1], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[2], "ccw");
                            }
                            else if (ISO27001LocalEndpoint_CCW_Check && ccwListecurityCenter10File.Any(x => x.issueText.Split('/')[0].Trim() == cellText && x.resolved == false))
                            {
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[0], "red");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[1], "red");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[2], "red");
                            }
                        }
                    }
                }
                // One empty paragraph is appended to the end of the body per table, after that
                // table's rows have been processed.
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // The mitigation list is written once after all tables, with only resolved entries
            // shown and the footnote naming the missing backup endpoint.
            if (ISO27001LocalEndpoint_CCW_Check)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                foreach (var ccw in ccwListecurityCenter10File)
                {
                    if (ccw.resolved == true)
                    {
                        Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                        var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                        ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                        ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        ccwParagraph.Add(ccwNameRun);
                        ccwParagraph.Add(ccwTextRun);
                        doc.Body.Add(ccwParagraph);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S443", "Missing Backup Endpoint")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("LoggingAndMonitoring", doc, null, null);
            AddLightBlueTitle(doc, "15.6 - " + IL8NHelper._getstring(category, "S168", "LOGGING AND MONITORING"));

            List<string> iSO270011IssueDetail2 = new List<string> { IL8NHelper._getstring(category, "S169", "ISO 27001 (12.4.1):  Event logging") };
            doc.Body.Add(CreateBorderParagraph(iSO270011IssueDetail2));

            // The sentence is built from three runs so that only the report name "Login History"
            // is underlined; the runs join without added spaces, so the localised strings carry
            // their own spacing.
            Independentsoft.Office.Word.Paragraph logH1 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run logHr1 = new Run(IL8NHelper._getstring(category, "S170", "Our organisation employs system specific means for logging significant events, including login events. Events such as failed and successful logins are recorded and can be found in the "));
            Independentsoft.Office.Word.Run logHr2 = new Run(IL8NHelper._getstring(category, "S17000", "Login History"));
            UnderlineOn(logHr2);
            Independentsoft.Office.Word.Run logHr3 = new Run(IL8NHelper._getstring(category, "S17001", " reports."));
            logH1.Add(logHr1);
            logH1.Add(logHr2);
            logH1.Add(logHr3);

            doc.Body.Add(logH1);

            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("ClockSynchronisation", doc, null, null);
            AddLightBlueTitle(doc, "15.7 - " + IL8NHelper._getstring(category, "S171", "CLOCK SYNCHRONISATION"));

            List<string> iSO270011IssueDetail3 = new List<string> { IL8NHelper._getstring(category, "S172", "ISO 27001 (12.4.4):  Clock synchronisation") };
            doc.Body.Add(CreateBorderParagraph(iSO270011IssueDetail3));
            AddPara(doc, IL8NHelper._getstring(category, "S173", "The following time servers were detected in the environment and used for clock synchronisation to ensure events times are accurate."));
            AddEmptyPara(doc);

            // The time-server table is written straight into doc through the ref parameter, with
            // no compensating-control check for this subsection.
            ComplianceHelper.AddTimeServersSection(ref doc, ad, Survey.Model.Survey.InFormModule.GDPR, null, false, false);
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("TechnicalVulnerabilityManagement", doc, null, null);
            AddLightBlueTitle(doc, "15.8 - " + IL8NHelper._getstring(category, "S174", "TECHNICAL VULNERABILITY MANAGEMENT"));
            List<string> iSO270011IssueDetail4 = new List<string> { IL8NHelper._getstring(category, "S175", "ISO 27001 (12.6.1):  Management of technical vulnerabilities") };
            doc.Body.Add(CreateBorderParagraph(iSO270011IssueDetail4));
            #region Inject
            // The internal scan part, including its two issue checks, runs only when
            // internalScanList has at least one scan; otherwise no heading, table or mitigation
            // for internal scans appears.
            if (internalScanList != null && internalScanList.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S235", "Internal Vulnerability Scan"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Independentsoft.Office.Word.Paragraph scanReview = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run scanReviewRun = new Run(IL8NHelper._getstring(category, "S236", "As part of our routine procedure to ensure protection from internal threats, we have conducted an internal vulnerability scan. The following external IP addresses were scanned and accessed. IP addresses with one or more medium or high priority vulnerabilities are marked "));
                Independentsoft.Office.Word.Run redR = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S190", "RED"), false, false, false, "red");
                scanReview.Add(scanReviewRun);
                scanReview.Add(redR);
                scanReview.Add(periodRun);
                doc.Body.Add(scanReview);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Serialising and deserialising through Json.NET gives a separate list with new
                // OpenVas7Scan objects. The copy is taken before RemoveCompensatedNvts runs on the
                // original list, so the detailed NVT table gets the scans as they were at this
                // point.
                List<OpenVas7Scan> internalScanList1 = JsonConvert.DeserializeObject<List<OpenVas7Scan>>(JsonConvert.SerializeObject(internalScanList));
                // The summary table is built from the result of RemoveCompensatedNvts (true on
                // this internal path, false on the external one). It is added to the body and kept
                // so that its host rows can be recoloured once the two checks are known.
                Table internalScansummaryTable = NetworkAssessment.Reports.SecurityAssessmentReports.VulnerbilityScanDetailReport2.AddSummaryHostsTableReportModernization(doc, ComplianceHelper.RemoveCompensatedNvts(internalScanList,surveys,true, Survey.Model.Survey.InFormModule.GDPR), true);
                doc.Body.Add(internalScansummaryTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The medium and high NVT table is written directly into doc from the copied list,
                // not from the filtered one used for the summary.
                ComplianceHelper.AddHighOrMediumNvtTablereportModernization(doc, internalScanList1, true, surveys, null, Survey.Model.Survey.InFormModule.GDPR);
                #region ISO27001InternalVulMedium
                // Two separate checks, medium and critical, each with their own lists. Either one
                // passing is enough to recolour the summary table, but each prints only its own
                // mitigations.
                NetworkAssessment.Util.ISO27001IssueDetail detail20 = new NetworkAssessment.Util.ISO27001IssueDetail();
                detail20.IssueType = Issue.ISO27001IssueDetailType.ISO27001InternalVulMedium;
                List<string> savedCategoryList20 = new List<string>();
                List<string> savedTopicList20 = new List<string>();
                var iSO27001InternalVulMedium = isISO27001IssueMitigated("ISO27001InternalVulMedium", ref detail20, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList20, savedTopicList20, null);
                List<CCWResolved> ccwListecurityCenter20File = MakeCCWResolvedList(savedCategoryList20, savedTopicList20, surveys, detail20.IssueType.ToString(), false);
                var ISO27001InternalVulMedium_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenter20File);
                #endregion

                #region ISO27001InternalVulCritical
                NetworkAssessment.Util.ISO27001IssueDetail detail21 = new NetworkAssessment.Util.ISO27001IssueDetail();
                detail21.IssueType = Issue.ISO27001IssueDetailType.ISO27001InternalVulCritical;
                List<string> savedCategoryList21 = new List<string>();
                List<string> savedTopicList21 = new List<string>();
                var iSO27001InternalVulCritical = isISO27001IssueMitigated("ISO27001InternalVulCritical", ref detail21, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList21, savedTopicList21, null);
                List<CCWResolved> ccwListecurityCenter21File = MakeCCWResolvedList(savedCategoryList21, savedTopicList21, surveys, detail21.IssueType.ToString(), false);
                var ISO27001InternalVulCritical_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenter21File);
                #endregion                

                if (ISO27001InternalVulMedium_CCW_Check == true || ISO27001InternalVulCritical_CCW_Check == true)
                {
                    List<string> ccwListecurityCenter20FileCvssList = ccwListecurityCenter20File.Select(x => x.issueText.Split('/')[3]).ToList();
                    List<string> ccwListecurityCenter21FileCvssList = ccwListecurityCenter21File.Select(x => x.issueText.Split('/')[3]).ToList();
                    foreach (Independentsoft.Office.Word.Tables.Row row in internalScansummaryTable.Content)
                    {
                        #region
                        Independentsoft.Office.Word.Tables.Cell curCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        Independentsoft.Office.Word.Paragraph cellParagraph = (Independentsoft.Office.Word.Paragraph)curCell.Content[0];
                        Independentsoft.Office.Word.Run cellRun = (Independentsoft.Office.Word.Run)cellParagraph.Content[0];
                        foreach (var item in cellRun.GetContentElements())
                        {
                            var itemclassname = item.GetType().ToString();
                            if (item is Independentsoft.Office.Word.Text)
                            {
                                Text txt = (Independentsoft.Office.Word.Text)item;
                                string cellText = txt.Value;
                                var cellTextElements = cellText.Split(' ').ToList();
                                // The test is Contains on each kept value, not equality, so a row
                                // matches whenever its first token appears anywhere inside one of
                                // those values. Entries from both lists count, whatever their
                                // resolved flag.
                                if (ccwListecurityCenter20FileCvssList.Any(x => x.Contains(cellTextElements.ElementAt(0))) || ccwListecurityCenter21FileCvssList.Any(x => x.Contains(cellTextElements.ElementAt(0)))) 
                                {
                                    // A matched host row gets the asterisk and "ccw" colour in the
                                    // first cell and in cells 1 to 5, so each summary row needs at
                                    // least six cells.
                                    Independentsoft.Office.Word.Paragraph ccwPara = new Independentsoft.Office.Word.Paragraph();
                                    Independentsoft.Office.Word.Run equipInventoryResults1CCWText = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);
                                    ccwPara.Add(equipInventoryResults1CCWText);
                                    ccwPara.Add(PeriodRun);
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(ccwPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    curCell.Content[0] = ccwPara;
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[1], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[2], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[3], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[4], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[5], "ccw");
                                }
                            }
                        }
                        #endregion
                    }

                    // A single heading covers both severities; medium mitigations come before
                    // critical ones, each with its own footnote title.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    if (ISO27001InternalVulMedium_CCW_Check == true)
                    {
                        foreach (var ccw in ccwListecurityCenter20File)
                        {
                            if (ccw.resolved == true)
                            {
                                Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                                var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                                ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                                ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                ccwParagraph.Add(ccwNameRun);
                                ccwParagraph.Add(ccwTextRun);
                                doc.Body.Add(ccwParagraph);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S444", "Medium Internal Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    if (ISO27001InternalVulCritical_CCW_Check == true)
                    {
                        foreach (var ccw in ccwListecurityCenter21File)
                        {
                            if (ccw.resolved == true)
                            {
                                Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                                var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                                ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                                ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                ccwParagraph.Add(ccwNameRun);
                                ccwParagraph.Add(ccwTextRun);
                                doc.Body.Add(ccwParagraph);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc); 
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S445", "Critical Internal Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    // One more empty paragraph closes the internal scan part before the external
                    // scan heading or the page break.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }                
            }
            #endregion
            #region Inject
            // The external part mirrors the internal one, with one difference: the host to match
            // is taken from the text after "IP: " in each issueText rather than from a
            // '/'-separated part.
            if (externalScanList != null && externalScanList.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S237", "External Vulnerability Scan"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Independentsoft.Office.Word.Paragraph scanReview1 = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run scanReviewRun1 = new Run(IL8NHelper._getstring(category, "S238", "As part of our routine procedure to ensure protection from external threats, we have conducted an external vulnerability scan. The following external IP addresses were scanned and accessed. IP addresses with one or more medium or high priority vulnerabilities are marked "));
                Independentsoft.Office.Word.Run redR1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S190", "RED"), false, false, false, "red");
                scanReview1.Add(scanReviewRun1);
                scanReview1.Add(redR1);
                scanReview1.Add(periodRun);
                doc.Body.Add(scanReview1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Same Json.NET copy as in the internal part, taken before RemoveCompensatedNvts
                // is called on the original external list.
                List<OpenVas7Scan> externalScanList1 = JsonConvert.DeserializeObject<List<OpenVas7Scan>>(JsonConvert.SerializeObject(externalScanList));
                Table externalScansummaryTable = NetworkAssessment.Reports.SecurityAssessmentReports.VulnerbilityScanDetailReport2.AddSummaryHostsTableReportModernization(doc, ComplianceHelper.RemoveCompensatedNvts(externalScanList, surveys, false, Survey.Model.Survey.InFormModule.GDPR), true);
                doc.Body.Add(externalScansummaryTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ComplianceHelper.AddHighOrMediumNvtTablereportModernization(doc, externalScanList1, false, surveys, null, Survey.Model.Survey.InFormModule.GDPR);
                #region ISO27001ExternalVulMedium
                NetworkAssessment.Util.ISO27001IssueDetail detail30 = new NetworkAssessment.Util.ISO27001IssueDetail();
                detail30.IssueType = Issue.ISO27001IssueDetailType.ISO27001ExternalVulMedium;
                List<string> savedCategoryList30 = new List<string>();
                List<string> savedTopicList30 = new List<string>();
                var iSO27001ExternalVulMedium = isISO27001IssueMitigated("ISO27001ExternalVulMedium", ref detail30, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList30, savedTopicList30, null);
                List<CCWResolved> ccwListecurityCenter30File = MakeCCWResolvedList(savedCategoryList30, savedTopicList30, surveys, detail30.IssueType.ToString(), false);
                var ISO27001ExternalVulMedium_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenter30File);
                #endregion


                #region ISO27001ExternalVulCritical
                NetworkAssessment.Util.ISO27001IssueDetail detail31 = new NetworkAssessment.Util.ISO27001IssueDetail();
                detail31.IssueType = Issue.ISO27001IssueDetailType.ISO27001ExternalVulCritical;
                List<string> savedCategoryList31 = new List<string>();
                List<string> savedTopicList31 = new List<string>();
                var iSO27001ExternalVulCritical = isISO27001IssueMitigated("ISO27001ExternalVulCritical", ref detail31, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, savedCategoryList31, savedTopicList31, null);
                List<CCWResolved> ccwListecurityCenter31File = MakeCCWResolvedList(savedCategoryList31, savedTopicList31, surveys, detail31.IssueType.ToString(), false);
                var ISO27001ExternalVulCritical_CCW_Check = GDPRCCWHelper.GDPR_Resovled(ccwListecurityCenter31File);
                #endregion

                if (ISO27001ExternalVulMedium_CCW_Check == true || ISO27001ExternalVulCritical_CCW_Check == true)
                {
                    Func<CCWResolved, string> ipSelector = ccw =>
                    {
                        int index = ccw.issueText.IndexOf("IP: ");
                        string result = ccw.issueText.Substring(index + "IP: ".Length);
                        return result;
                    };
                    // Both lists hold the extracted text for every entry, resolved or not, and are
                    // matched against the first space-separated token of each summary row with
                    // Contains, as in the internal part.
                    List<string> ccwListecurityCenter30FileCvssList = ccwListecurityCenter30File.Select(ipSelector).ToList();
                    List<string> ccwListecurityCenter31FileCvssList = ccwListecurityCenter31File.Select(ipSelector).ToList();
                    foreach (Independentsoft.Office.Word.Tables.Row row in externalScansummaryTable.Content)
                    {
                        #region
                        Independentsoft.Office.Word.Tables.Cell curCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        Independentsoft.Office.Word.Paragraph cellParagraph = (Independentsoft.Office.Word.Paragraph)curCell.Content[0];
                        Independentsoft.Office.Word.Run cellRun = (Independentsoft.Office.Word.Run)cellParagraph.Content[0];
                        foreach (var item in cellRun.GetContentElements())
                        {
                            var itemclassname = item.GetType().ToString();
                            if (item is Independentsoft.Office.Word.Text)
                            {
                                Text txt = (Independentsoft.Office.Word.Text)item;
                                string cellText = txt.Value;
                                var cellTextElements = cellText.Split(' ').ToList() ;

                                if (ccwListecurityCenter30FileCvssList.Any(x => x.Contains(cellTextElements.ElementAt(0))) || ccwListecurityCenter31FileCvssList.Any(x => x.Contains(cellTextElements.ElementAt(0))))
                                {
                                    Independentsoft.Office.Word.Paragraph ccwPara = new Independentsoft.Office.Word.Paragraph();
                                    Independentsoft.Office.Word.Run equipInventoryResults1CCWText = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);
                                    ccwPara.Add(equipInventoryResults1CCWText);
                                    ccwPara.Add(PeriodRun);
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(ccwPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    // Content holds block elements, so the new paragraph is stored
                                    // as IBlockElement in place of the cell's first paragraph,
                                    // then cells 1 to 5 are coloured, which needs six cells per
                                    // row.
                                    curCell.Content[0] = (IBlockElement)ccwPara;
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[1], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[2], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[3], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[4], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[5], "ccw");
                                }
                            }
                        }
                        #endregion
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Medium external mitigations are printed before critical ones, each listing
                    // only resolved entries and ending with its own footnote title.
                    if (ISO27001ExternalVulMedium_CCW_Check == true)
                    {
                        foreach (var ccw in ccwListecurityCenter30File)
                        {
                            if (ccw.resolved == true)
                            {
                                Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                                var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                                ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                                ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                ccwParagraph.Add(ccwNameRun);
                                ccwParagraph.Add(ccwTextRun);
                                doc.Body.Add(ccwParagraph);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S446", "Medium External Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    if (ISO27001ExternalVulCritical_CCW_Check == true)
                    {
                        foreach (var ccw in ccwListecurityCenter31File)
                        {
                            if (ccw.resolved == true)
                            {
                                Independentsoft.Office.Word.Paragraph ccwParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, "black");
                                var ccwNameRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                                ccwNameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                var ccwTextRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                                ccwTextRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                ccwParagraph.Add(ccwNameRun);
                                ccwParagraph.Add(ccwTextRun);
                                doc.Body.Add(ccwParagraph);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S447", "Critical External Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
            #endregion
            // The page break closes the chapter, so whatever the caller appends next starts on a
            // new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

    }
}
