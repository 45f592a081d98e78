/*
 * Appends section 15, operations security, of a GDPR evidence-of-compliance Word document through
 * one static method. The method writes subsections 15.1 to 15.8 into the body in a fixed order and
 * ends with a page break. Each subsection adds a bookmark, a numbered light blue title, a bordered
 * box of ISO 27001 references and localized text, then hands table building to ComplianceHelper or
 * VulnerbilityScanDetailReport. Where compensating controls from surveyHelper.Compensating cover
 * an issue, the method walks the tables it got back and recolors matching rows with the "ccw"
 * color and an asterisk. It then adds a Compensating Control block of mitigations and a footnote.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Ionic.Zip;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using static NetworkAssessment.Survey.Model.Survey;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using OutBoundSecurityReportVariables = NetworkAssessment.Reports.SecurityAssessmentReports.OutBoundSecurityReport.OutBoundSecurityReportVariables;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance
    {
        /// <summary>
        /// All output is appended to doc.Body, so the order of calls decides where section 15
        /// lands. s3dbData feeds the application, endpoint, backup and time server parts, and
        /// securityData feeds the outbound filtering table. surveys feeds the vulnerability tables,
        /// and savedServices is passed to both security-and-backup helpers. Either scan list may be
        /// null or empty, and its part is then skipped. When both are null or empty, a placeholder
        /// scan section is written instead.
        /// </summary>
        public static void OperationsSecurity(WordDocument doc, GDPRSurveyHelper surveyHelper, AssessmentData s3dbData, SecurityAssessment securityData, List<OpenVas7Scan> internalScansList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> surveys, string[] savedServices)
        {
            //15 - OPERATIONS SECURITY
            OfficeWordAPIUtil.AddBookmark("OperationsSecurity", doc);
            // The number prefix is concatenated outside the localized string, so a translation
            // under a key such as S132 supplies only the title words; every subsection title below
            // follows the same pattern. Each IL8NHelper._getstring call takes the shared category,
            // a key and an English default text.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "15 - " + IL8NHelper._getstring(category, "S132", "OPERATIONS SECURITY"), "Heading 1");
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S356", "Our organisation will establish and implement procedures, controls, and monitoring to ensure correct and secure operations of information processing facilities."));
            AddEmptyPara(doc);


            //15.1 - APPLICATION LIST
            OfficeWordAPIUtil.AddBookmark("ApplicationList", doc);
            AddLightBlueTitle(doc, "15.1 - " + IL8NHelper._getstring(category, "S134", "APPLICATION LIST"));
            // Each subsection's ISO reference box is built the same way: a list of lines is handed
            // to CreateBorderParagraph and the result is added to the body. Here the list holds
            // one line, while 15.3 puts three lines into one box.
            List<string> webFilteringList = new List<string>();
            webFilteringList.Add(IL8NHelper._getstring(category, "S133", "ISO 27001 (12.2.1):  Controls against malware"));
            doc.Body.Add(CreateBorderParagraph(webFilteringList));
            AddPara(doc, IL8NHelper._getstring(category, "S135", "As part of the review, we document applications in use in the environment and ensure that all applications are authorised."));
            AddEmptyPara(doc);
            // The explanatory sentence is split into three pieces so that only the middle word
            // carries a light gray highlight. The paragraph starts with the first text, then the
            // highlighted run and the closing text are appended in that order. Each piece has its
            // own key (S136, S362, S363), so a translation must keep the three fragments reading
            // as one sentence.
            Paragraph blueTitlePara = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S136", "This section contains a listing of major applications with corresponding version numbers and the number of computers the application was detected on. Applications that appear on more than three computers are "), Independentsoft.Office.Word.HorizontalAlignmentType.Left);
            Run highlightRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S362", "highlighted"), true);
            highlightRun.HighlightColor = Independentsoft.Office.Word.HighlightColor.Black;
            highlightRun.HighlightColor = Independentsoft.Office.Word.HighlightColor.LightGray;
            Run addTextRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S363", " in gray for easy recognition."));
            blueTitlePara.Add(highlightRun);
            blueTitlePara.Add(addTextRun);
            doc.Body.Add(blueTitlePara);
            // One superscript " *" run is created here and used later. It is appended to every
            // issue cell paragraph that gets rewritten for a compensating control in 15.2, 15.3,
            // 15.5 and the vulnerability summaries, so the same Run object ends up in several
            // paragraphs. It pairs the marked rows with the footnote lines added through
            // CCWFootNote.
            Run sectionNoteAsterisk = OfficeWordAPIUtil.CreateRun(" *");
            sectionNoteAsterisk.VerticalAlignment = VerticalAlignment.Superscript;

            // AddMajorAppsSection receives the document by reference and adds its own content.
            // Nothing is returned, so no compensating-control recoloring follows for 15.1. The
            // false argument and the GDPR module value are passed straight through.
            ComplianceHelper.AddMajorAppsSection(ref doc, s3dbData, false, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR);
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //15.2 - OUTBOUND WEB FILTERING
            OfficeWordAPIUtil.AddBookmark("OutboundWebFiltering", doc);
            AddLightBlueTitle(doc, "15.2 - " + IL8NHelper._getstring(category, "S138", "OUTBOUND WEB FILTERING"));
            List<string> outBoundWebList = new List<string>();
            outBoundWebList.Add(IL8NHelper._getstring(category, "S400", "ISO 27001-2013 (13.1.1) - Network controls"));
            doc.Body.Add(CreateBorderParagraph(outBoundWebList));
            AddEmptyPara(doc);
            // A fresh OutBoundSecurityReportVariables instance is passed into
            // AddUserControlsSection; this method does not read it afterwards.
            OutBoundSecurityReportVariables variableToupdate = new OutBoundSecurityReportVariables();
            // The returned table is added to the body first and recolored afterwards, so the row
            // edits below act on the same table object already placed in the document.
            Independentsoft.Office.Word.Tables.Table blockingoutBoundTable = ComplianceHelper.AddUserControlsSection(doc, securityData, _reportStyle, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR, variableToupdate);
            doc.Body.Add(blockingoutBoundTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // GDPR_Issue pulls the entries for one issue name out of surveyHelper.Compensating;
            // each CCWResolved entry carries issueText, mitigation and a resolved flag.
            // GDPR_Resovled turns the list into one flag, and recoloring and the Compensating
            // Control block appear for this subsection only when that flag is true.
            List<GDPR.Util.CCWResolved> unrestrictedWebAccess = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "UNRESTRICTED WEB ACCESS FROM DPE");
            bool unrestrictedIsResolved = GDPRCCWHelper.GDPR_Resovled(unrestrictedWebAccess);
            if (unrestrictedIsResolved)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                // The heading comes after two empty paragraphs and before the note lines. The same
                // key S396 titles every compensating block in this method.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Every row, the first one included, must hold a Cell first, whose first item is a
                // Paragraph, whose first item is a Run. Otherwise the casts throw
                // InvalidCastException, and an empty cell or paragraph throws on the index. Every
                // table walk in this method assumes this same row shape.
                foreach (var row in blockingoutBoundTable.Content)
                {
                    Independentsoft.Office.Word.Tables.Cell issueCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                    Paragraph par = (Paragraph)issueCell.Content[0];
                    Run run = (Run)par.Content[0];

                    // Iterate through the elements within the cell
                    foreach (var element in run.GetContentElements())
                    {
                        if (element is Text)
                        {
                            Text cell = (Text)element;
                            string cellText = cell.Value;

                            // Matching here is whole-text equality between the cell text and
                            // issueText, and each entry's resolved flag is not checked. The
                            // endpoint and backup tables below compare only the part before the
                            // first slash and also require resolved to be true.
                            if (unrestrictedIsResolved && unrestrictedWebAccess.Any(x => x.issueText == cellText))
                            {
                                // The issue cell's first paragraph is replaced rather than
                                // restyled. A new paragraph holds the cell text plus the shared
                                // asterisk, is colored "ccw" through ChangeParagraphTextColor, and
                                // takes index 0 of the cell's content.
                                Paragraph custPara = new Paragraph();
                                Run cellRun = OfficeWordAPIUtil.CreateRun(cellText, true);
                                custPara.Add(cellRun);
                                custPara.Add(sectionNoteAsterisk);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(custPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                issueCell.Content[0] = custPara;

                                // Columns 2 and 3 of the matched row also take the "ccw" color,
                                // while column 1 keeps its color. A matched row with fewer than
                                // four cells throws on these indexes.
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[3], "ccw");
                            }
                        }
                    }
                    
                }

                // Only entries with resolved == true get a note line, written as the issue text,
                // then ": ", then the mitigation. Entries that are not resolved can still have
                // recolored a row above, because that match ignores the flag, but they are left
                // out of this list.
                foreach (var ccw in unrestrictedWebAccess)
                {
                    if (ccw.resolved == true)
                    {
                        // Each note paragraph starts with empty text and is filled with two runs,
                        // both set to black. The notes therefore stay black even though the
                        // matched table rows above use the "ccw" color.
                        Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                        Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                        cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                        resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        resolveNotePar.Add(cttle);
                        resolveNotePar.Add(resolutionNoteRun);
                        doc.Body.Add(resolveNotePar);

                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The footnote is built by CCWFootNote with the number 1 and the localized issue
                // title. Every compensating block in this method passes 1, so each block's
                // footnote carries the same number.
                doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S437", "Unrestricted Web Access From DPE")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // Two empty paragraphs close each subsection whether or not a compensating block was
            // written, which keeps the gap before the next bookmark the same.
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //15.3 - ENDPOINT SECURITY
            OfficeWordAPIUtil.AddBookmark("EndpointSecurity", doc);
            AddLightBlueTitle(doc, "15.3 - " + IL8NHelper._getstring(category, "S141", "ENDPOINT SECURITY"));
            List<string> EndpointSecurity = new List<string>();
            EndpointSecurity.Add(IL8NHelper._getstring(category, "S401", "ISO 27001 (12.2.2) Protection against Malicious Software"));
            EndpointSecurity.Add(IL8NHelper._getstring(category, "S402", "ISO 27001 (12.2.4) Ensure That Anti-Virus and Anti-Malware Programs Can Detect, Remove and Protect Against All Types of Malicious Software"));
            EndpointSecurity.Add(IL8NHelper._getstring(category, "S403", "ISO 27001 (12.2.6) Ensure That All Anti-Virus and Anti-Malware Mechanisms Are Kept Current, Perform Scans and Generate Logs as Required"));

            doc.Body.Add(CreateBorderParagraph(EndpointSecurity));
            AddEmptyPara(doc);

            // The intro paragraph interleaves text runs with two logo runs, from
            // SecurityCenter_Logo and InstalledServices_Logo, so each source name sits beside its
            // icon. The space before each localized source name is added in code, not in the
            // translation.
            Independentsoft.Office.Word.Paragraph endPointParagraph1 = new Independentsoft.Office.Word.Paragraph();
            endPointParagraph1.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S142", "This section contains a list of Antivirus and Antispyware as detected through ")));
            endPointParagraph1.Add(OfficeWordAPIUtil.SecurityCenter_Logo());
            endPointParagraph1.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S143", "Security Center"), false, true, true));
            endPointParagraph1.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S144", " and/or ")));
            endPointParagraph1.Add(OfficeWordAPIUtil.InstalledServices_Logo());
            endPointParagraph1.Add(OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S145", "Installed Services"), false, true, true));
            endPointParagraph1.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S146", " for major vendors. This list is categorized by domain or workgroup membership.")));
            doc.Body.Add(endPointParagraph1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph endPointParagraph2 = new Paragraph();
            endPointParagraph2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S147", "The \"Name\" column contains the name of the Antivirus and Antispyware product. ")));
            // The localized "None" is written in red as a sample of the table's marking for a
            // machine that answered but had no product. A trailing space is appended in code, and
            // the following fragment also starts with a space.
            endPointParagraph2.Add(OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S157", "None") + " ", false, false, false, "red"));
            endPointParagraph2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S148", " indicates the machine returned information but no product was found. ")));
            endPointParagraph2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S14800", "An <empty> field indicates that information was not obtainable.")));
            doc.Body.Add(endPointParagraph2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph endPointParagraph3 = new Paragraph();
            endPointParagraph3.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S378", "In the \"On\" and \"Current\" fields, ")));
            // Check_MarkRunDefaultText and X_MarkRunDefaultText insert mark runs between the
            // localized fragments S378, S379 and S380, so the legend shows the symbols inline
            // instead of describing them in words.
            endPointParagraph3.Add(OfficeWordAPIUtil.Check_MarkRunDefaultText());
            endPointParagraph3.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S379", " means \"Yes\" and ")));
            endPointParagraph3.Add(OfficeWordAPIUtil.X_MarkRunDefaultText());
            endPointParagraph3.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S380", " means \"No.\" An <empty> field indicates that a status was not available.")));
            doc.Body.Add(endPointParagraph3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The returned tables are not added to the body here. The list is used only by the
            // recoloring pass below, which edits each table in it.
            List<Independentsoft.Office.Word.Tables.Table> benchmarkTables = ComplianceHelper.AddSecurityAndBackupSection(doc, s3dbData, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR, savedServices);


            // Five issues are looked up, each giving a list of entries and a flag from
            // GDPR_Resovled. The row rewrite and the compensating notes below both use these same
            // five pairs.
            List<GDPR.Util.CCWResolved> unPatchedAntiSpyware = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "ANTI-SPYWARE NOT TURNED ON");
            bool antiSpyWareOnIsResolved = GDPRCCWHelper.GDPR_Resovled(unPatchedAntiSpyware);

            List<GDPR.Util.CCWResolved> antiSpywareWareOutOfDate = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "ANTI-SPYWARE DEFINITIONS NOT CURRENT");
            bool antiSpyWareOutOfDate = GDPRCCWHelper.GDPR_Resovled(antiSpywareWareOutOfDate);

            List<GDPR.Util.CCWResolved> antiVirusNotTurnedOn = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "ANTI-VIRUS NOT TURNED ON");
            bool antiVirusOnIsResolved = GDPRCCWHelper.GDPR_Resovled(antiVirusNotTurnedOn);

            List<GDPR.Util.CCWResolved> antiVirusNotUpToDate = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "ANTI-VIRUS NOT UP TO DATE");
            bool antiVirusOutOfDate = GDPRCCWHelper.GDPR_Resovled(antiVirusNotUpToDate);

            List<GDPR.Util.CCWResolved> antiVirusNotInstalled = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "ANTI-VIRUS NOT INSTALLED");
            bool antiVirusNotInstalledResolved = GDPRCCWHelper.GDPR_Resovled(antiVirusNotInstalled);
            // The table walk and the single Compensating Control heading happen when at least one
            // of the five flags is true. If none is set, the subsection shows only the tables.
            if (antiSpyWareOnIsResolved || antiSpyWareOutOfDate || antiVirusOnIsResolved || antiVirusOutOfDate || antiVirusNotInstalledResolved)
            {
                foreach (Independentsoft.Office.Word.Tables.Table targetTable in benchmarkTables)
                {
                    foreach (var row in targetTable.Content)
                    {
                        Independentsoft.Office.Word.Tables.Cell issueCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        Paragraph par = (Paragraph)issueCell.Content[0];
                        Run run = (Run)par.Content[0];

                        // Iterate through the elements within the cell
                        foreach (var element in run.GetContentElements())
                        {
                            // cellChanged is reset for every Text element, so a row's issue cell
                            // is rewritten only when this element's text matched at least one
                            // resolved entry.
                            bool cellChanged = false;
                            if (element is Text)
                            {
                                Text cell = (Text)element;
                                string cellText = cell.Value;

                                // The replacement paragraph is built for every Text element but is
                                // placed in the issue cell only when some column was recolored.
                                Paragraph custPara = new Paragraph();
                                Run cellRun = OfficeWordAPIUtil.CreateRun(cellText, true);
                                custPara.Add(cellRun);
                                custPara.Add(sectionNoteAsterisk);

                                // A row matches when the part of issueText before the first '/',
                                // trimmed, equals the cell text exactly and that entry is
                                // resolved. For example, "PC01 / Anti-Virus" gives "PC01", which
                                // matches a first cell reading "PC01" but not "pc01" or
                                // "PC01.local". An issueText with no slash is compared whole after
                                // trimming.
                                if (antiSpyWareOnIsResolved && unPatchedAntiSpyware.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    // Each issue recolors one column: anti-spyware not turned on
                                    // uses column 2, anti-spyware definitions column 6, anti-virus
                                    // not turned on column 5, anti-virus not up to date column 3
                                    // and anti-virus not installed column 1. A row that matches
                                    // the definitions issue therefore needs at least seven cells,
                                    // or the index throws.
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
                                    cellChanged = true;
                                }

                                if (antiSpyWareOutOfDate && antiSpywareWareOutOfDate.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[6], "ccw");
                                    cellChanged = true;
                                }

                                if (antiVirusOnIsResolved && antiVirusNotTurnedOn.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[5], "ccw");                                    
                                    cellChanged = true;
                                }

                                if (antiVirusOutOfDate && antiVirusNotUpToDate.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[3], "ccw");                                    
                                    cellChanged = true;
                                }

                                if (antiVirusNotInstalledResolved && antiVirusNotInstalled.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                    cellChanged = true;
                                }

                                // Several issues can match one row, and each recolors its own
                                // column. The issue cell is replaced once for this element, after
                                // all five checks have run.
                                if (cellChanged == true)
                                {
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(custPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    issueCell.Content[0] = custPara;
                                }
                            }
                        }

                    }
                }




                // One Compensating Control heading covers all five issues. The per-issue blocks
                // then follow in this order: spyware not on, spyware definitions, anti-virus not
                // installed, anti-virus not on, anti-virus not up to date. This order differs from
                // the order in which the checks above run.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Each issue whose flag is true adds its resolved notes and then its own footnote
                // between empty paragraphs. An issue whose flag is false adds nothing here.
                if (antiSpyWareOnIsResolved)
                {
                    foreach (var ccw in unPatchedAntiSpyware)
                    {
                        if (ccw.resolved == true)
                        {
                            Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            resolveNotePar.Add(cttle);
                            resolveNotePar.Add(resolutionNoteRun);
                            doc.Body.Add(resolveNotePar);

                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S438", "Anti-Spyware Not Turned On")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (antiSpyWareOutOfDate)
                {
                    foreach (var ccw in antiSpywareWareOutOfDate)
                    {
                        if (ccw.resolved == true)
                        {
                            Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            resolveNotePar.Add(cttle);
                            resolveNotePar.Add(resolutionNoteRun);
                            doc.Body.Add(resolveNotePar);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S439", "Anti-Spyware Not Up To Date")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (antiVirusNotInstalledResolved)
                {
                    foreach (var ccw in antiVirusNotInstalled)
                    {
                        if (ccw.resolved == true)
                        {
                            Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            resolveNotePar.Add(cttle);
                            resolveNotePar.Add(resolutionNoteRun);
                            doc.Body.Add(resolveNotePar);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S469", "Anti-Virus Not Installed")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (antiVirusOnIsResolved)
                {
                    foreach (var ccw in antiVirusNotTurnedOn)
                    {
                        if (ccw.resolved == true)
                        {
                            Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            resolveNotePar.Add(cttle);
                            resolveNotePar.Add(resolutionNoteRun);
                            doc.Body.Add(resolveNotePar);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S440", "Anti-Virus Not Turned On")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (antiVirusOutOfDate)
                {
                    foreach (var ccw in antiVirusNotUpToDate)
                    {
                        if (ccw.resolved == true)
                        {
                            Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            resolveNotePar.Add(cttle);
                            resolveNotePar.Add(resolutionNoteRun);
                            doc.Body.Add(resolveNotePar);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S441", "Anti-Virus Not Up To Date")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //15.4 - CORPORATE BACKUP 
            OfficeWordAPIUtil.AddBookmark("CorporateBackup", doc);
            AddLightBlueTitle(doc, "15.4 - " + IL8NHelper._getstring(category, "S158", "CORPORATE BACKUP "));
            List<string> corporateBackuplist = new List<string>();
            corporateBackuplist.Add(IL8NHelper._getstring(category, "S159", "ISO 27001 (12.3.1): Information Backup"));
            doc.Body.Add(CreateBorderParagraph(corporateBackuplist));

            // ISOComplianceQuestionnaire_12_1_1 chooses the branch. When it is true, backup
            // details come from the questionnaire output. When it is false, the section says there
            // is no corporate backup and looks for a compensating control.
            if (surveyHelper.ISOComplianceQuestionnaire_12_1_1())
            {
                // The output dictionary is read by position with ElementAt, not by key. The first
                // value is printed as the backup solution name, the second as the last successful
                // backup and the third as the last restore test. Each position is read only if the
                // dictionary has enough entries, so with two entries the restore line still
                // prints, with nothing after its label.
                Dictionary<string, string> accumulatedResults = surveyHelper.ISOComplianceQuestionnaire_12_Output();
                string hasBackupSolution = "";
                if (accumulatedResults.Count > 0)
                {
                    hasBackupSolution = accumulatedResults.ElementAt(0).Value;
                }
                // A blank or whitespace-only first value skips all three detail lines and prints a
                // red note that a backup solution exists without further details. The second and
                // third values are then not shown, even if they are present.
                if (!string.IsNullOrWhiteSpace(hasBackupSolution))
                {
                    AddPara(doc, IL8NHelper._getstring(category, "S161", "Name of backup solution:") + " " + hasBackupSolution);
                    AddEmptyPara(doc);
                    string lastSuccessfulBackup = "";
                    if (accumulatedResults.Count > 1)
                    {
                        lastSuccessfulBackup = accumulatedResults.ElementAt(1).Value;
                    }
                    AddPara(doc, IL8NHelper._getstring(category, "S162", "Last successful backup:") + " " + lastSuccessfulBackup);
                    AddEmptyPara(doc);
                    string successfulRetore = "";
                    if (accumulatedResults.Count > 2)
                    {
                        successfulRetore = accumulatedResults.ElementAt(2).Value;
                    }
                    AddPara(doc, IL8NHelper._getstring(category, "S163", "Last successful restore test:") + " " + successfulRetore);
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph backup2Paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S164", "Although our organisation has a corporate backup solution in use, no additional details are available."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, "red");
                    doc.Body.Add(backup2Paragraph);
                }
            }
            else
            {
                // With no backup solution, the "LACK OF BACKUP POLICY" entries decide the color.
                // If they are resolved, sentence S160 is written in the "ccw" color and followed
                // by the compensating block. Otherwise the same sentence is written in red with
                // nothing after it.
                List<GDPR.Util.CCWResolved> corporateBackup = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "LACK OF BACKUP POLICY");
                bool backupIsResolved = GDPRCCWHelper.GDPR_Resovled(corporateBackup);

                if (backupIsResolved == true)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S160", "Our organisation does not employ a corporate backup solution."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, "ccw", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // Unlike the other compensating blocks, these note lines show only the
                    // mitigation text, without the issue text prefix. No asterisk is used here,
                    // since there is no table row to mark.
                    foreach (var ccw in corporateBackup)
                    {
                        if (ccw.resolved == true)
                        {
                            Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            resolveNotePar.Add(resolutionNoteRun);
                            doc.Body.Add(resolveNotePar);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S442", "Lack Of Backup Policy")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S160", "Our organisation does not employ a corporate backup solution."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, "red", true);
                }
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //15.5 - ENDPOINT BACKUP
            OfficeWordAPIUtil.AddBookmark("EndpointBackup", doc);
            AddLightBlueTitle(doc, "15.5 - " + IL8NHelper._getstring(category, "S165", "ENDPOINT BACKUP"));
            List<string> endpointBackuplist = new List<string>();
            endpointBackuplist.Add(IL8NHelper._getstring(category, "S166", "ISO 27001 (12.3.1):  Information Backup"));
            doc.Body.Add(CreateBorderParagraph(endpointBackuplist));

            AddPara(doc, IL8NHelper._getstring(category, "S167", "In conjunction with corporate backup solutions, the following is a review of systems in the environment with endpoint backup solutions installed."));
            // The endpoint backup helper receives null and false along with the shared
            // savedServices. It returns a list of tables that the loop below walks.
            List<Independentsoft.Office.Word.Tables.Table> endpointbackupList = ComplianceHelper.AddSecurityAndBackupSectionNameBackupOnly(doc, s3dbData, null, false, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR, savedServices);

            // A single issue, "MISSING BACKUP ENDPOINT", applies here. Its flag gates both the
            // compensating recolor and the red recolor in the row test.
            List<GDPR.Util.CCWResolved> missingBackupEndpoint = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "MISSING BACKUP ENDPOINT");
            bool missingEndpointIsResolved = GDPRCCWHelper.GDPR_Resovled(missingBackupEndpoint);

            
            foreach (Independentsoft.Office.Word.Tables.Table endpointbackuptable in endpointbackupList)
            {
                var targetTable = endpointbackuptable;

                // Iterate through rows and cells to find the target cell
                foreach (var row in targetTable.Content)
                {
                    Independentsoft.Office.Word.Tables.Cell issueCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                    Paragraph par = (Paragraph)issueCell.Content[0];
                    Run run = (Run)par.Content[0];

                    // Iterate through the elements within the cell
                    foreach (var element in run.GetContentElements())
                    {
                        if (element is Text)
                        {
                            Text cell = (Text)element;
                            string cellText = cell.Value;

                            
                            // A row whose first cell equals the part of some resolved entry's
                            // issueText before the first '/', trimmed, gets the asterisk and the
                            // "ccw" color on columns 0 to 2.
                            if (missingEndpointIsResolved && missingBackupEndpoint.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                            {
                                Paragraph custPara = new Paragraph();
                                Run cellRun = OfficeWordAPIUtil.CreateRun(cellText, true);
                                custPara.Add(cellRun);
                                custPara.Add(sectionNoteAsterisk);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(custPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                issueCell.Content[0] = custPara;
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
                            }
                            else if (missingEndpointIsResolved && missingBackupEndpoint.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == false))
                            {
                                // When no resolved entry matches but an unresolved one does, the
                                // first three columns turn red instead; if both kinds match the
                                // same host, the "ccw" branch wins. Because this branch also
                                // requires missingEndpointIsResolved, no row is colored by this
                                // loop when that flag is false.
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "red");
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "red");
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "red");
                            }
                        }
                    }
                    
                }
                // An empty paragraph is appended to the body once per returned table, after that
                // table's rows are processed, whether or not anything changed.
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The compensating block for missing endpoint backups is written once, after all
            // tables. It lists each resolved entry's issue text and mitigation.
            if (missingEndpointIsResolved)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (var ccw in missingBackupEndpoint)
                {
                    if (ccw.resolved == true)
                    {
                        Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                        Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                        cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                        resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        resolveNotePar.Add(cttle);
                        resolveNotePar.Add(resolutionNoteRun);
                        doc.Body.Add(resolveNotePar);

                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S443", "Missing Backup Endpoint")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //15.6 - LOGGING AND MONITORING
            OfficeWordAPIUtil.AddBookmark("LoggingAndMonitoring", doc);
            AddLightBlueTitle(doc, "15.6 - " + IL8NHelper._getstring(category, "S168", "LOGGING AND MONITORING"));
            List<string> loggingAndMonitoringlist = new List<string>();
            loggingAndMonitoringlist.Add(IL8NHelper._getstring(category, "S169", "ISO 27001 (12.4.1):  Event logging"));
            doc.Body.Add(CreateBorderParagraph(loggingAndMonitoringlist));
            // The paragraph is built from three plain runs so that only the middle phrase is
            // underlined by UnderlineOn. The sentence is spread over keys S170, S17000 and S17001.
            Independentsoft.Office.Word.Paragraph rdpClientParagraph = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run rdpSecurityRun = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S170", "Our organisation employs system specific means for logging significant events, including login events. Events such as failed and successful logins are recorded and can be found in the "));
            Independentsoft.Office.Word.Run RDPSettingsRun = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S17000","Login History"));
            GDPREvidenceOfCompliance.UnderlineOn(RDPSettingsRun);
            Independentsoft.Office.Word.Run rdpSecurityRun2 = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S17001", " reports."));
            rdpClientParagraph.Add(rdpSecurityRun);
            rdpClientParagraph.Add(RDPSettingsRun);
            rdpClientParagraph.Add(rdpSecurityRun2);
            doc.Body.Add(rdpClientParagraph);
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //15.7 - CLOCK SYNCHRONISATION
            OfficeWordAPIUtil.AddBookmark("ClockSynchronisation", doc);
            AddLightBlueTitle(doc, "15.7 - " + IL8NHelper._getstring(category, "S171", "CLOCK SYNCHRONISATION"));
            List<string> clockSynchronisationList = new List<string>();
            clockSynchronisationList.Add(IL8NHelper._getstring(category, "S172", "ISO 27001 (12.4.4):  Clock synchronisation"));
            doc.Body.Add(CreateBorderParagraph(clockSynchronisationList));
            AddPara(doc, IL8NHelper._getstring(category, "S173", "The following time servers were detected in the environment and used for clock synchronisation to ensure events times are accurate."));
            AddEmptyPara(doc);
            // AddTimeServersSection writes the time server listing into the document passed by
            // reference. This subsection has no compensating-control handling.
            ComplianceHelper.AddTimeServersSection(ref doc, s3dbData, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR);
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            //15.8 - TECHNICAL VULNERABILITY MANAGEMENT
            OfficeWordAPIUtil.AddBookmark("TechnicalVulnerabilityManagement", doc);
            AddLightBlueTitle(doc, "15.8 - " + IL8NHelper._getstring(category, "S174", "TECHNICAL VULNERABILITY MANAGEMENT"));
            List<string> technicalVulnerabilityManagement = new List<string>();
            technicalVulnerabilityManagement.Add(IL8NHelper._getstring(category, "S175", "ISO 27001 (12.6.1):  Management of technical vulnerabilities"));
            doc.Body.Add(CreateBorderParagraph(technicalVulnerabilityManagement));
            // The internal part, heading included, is written only for a non-null, non-empty list;
            // otherwise it is skipped entirely.
            if (internalScansList != null && internalScansList.Count > 0)
            {
                // Scan results appear under level 2 headings inside 15.8, while the subsection
                // titles above use AddLightBlueTitle.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S235", "Internal Vulnerability Scan"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Independentsoft.Office.Word.Paragraph ts = new Independentsoft.Office.Word.Paragraph();
                // The intro ends with the word RED in red, and then periodRun, a member of this
                // class, closes the sentence. The same three-run layout is repeated for the
                // external part and the placeholder, so periodRun is added to more than one
                // paragraph.
                Independentsoft.Office.Word.Run its = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S236", "As part of our routine procedure to ensure protection from internal threats, we have conducted an internal vulnerability scan. The following external IP addresses were scanned and accessed. IP addresses with one or more medium or high priority vulnerabilities are marked "));
                Independentsoft.Office.Word.Run RED = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S190", "RED"), false, false, false, "red");
                ts.Add(its);
                ts.Add(RED);
                ts.Add(periodRun);
                doc.Body.Add(ts);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The Json.NET serialize and deserialize round trip gives a separate set of scan
                // objects, made before RemoveCompensatedNvts is called. The high-or-medium NVT
                // table is built from those copies, while the summary hosts table uses the list
                // that RemoveCompensatedNvts returns.
                List<OpenVas7Scan> jsonInternalScanList = JsonConvert.DeserializeObject<List<OpenVas7Scan>>(JsonConvert.SerializeObject(internalScansList));
                // The true argument to RemoveCompensatedNvts marks this as the internal scan set,
                // and the external part passes false. The summary table is added to the body right
                // away, so the recoloring below edits a table already in place.
                Independentsoft.Office.Word.Tables.Table summaryHostsTable = VulnerbilityScanDetailReport.AddSummaryHostsTable(doc, ComplianceHelper.RemoveCompensatedNvts(internalScansList, surveys, true, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR), true);
                doc.Body.Add(summaryHostsTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The null is cast to List<HIPAAIssueUtil.HIPAACCW> so that its parameter type is
                // explicit; no HIPAA entries are supplied.
                ComplianceHelper.AddHighOrMediumNvtTable(doc, jsonInternalScanList, true, surveys, (List<HIPAAIssueUtil.HIPAACCW>)null, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR);

                // Medium and critical internal issues are read separately. If either flag is true,
                // the row walk runs and a single Compensating Control heading is written.
                List<GDPR.Util.CCWResolved> mediumInternalVulnerobilities = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "MEDIUM INTERNAL VULNERABILITIES DETECTED");
                bool mediumVulnIsResolved = GDPRCCWHelper.GDPR_Resovled(mediumInternalVulnerobilities);
                List<GDPR.Util.CCWResolved> criticalInternalVulnerobilities = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "CRITICAL INTERNAL VULNERABILITIES DETECTED");
                bool criticalVulnIsResolved = GDPRCCWHelper.GDPR_Resovled(criticalInternalVulnerobilities);

                if (mediumVulnIsResolved || criticalVulnIsResolved)
                {

                    // A host name is the fourth '/'-separated segment of issueText, untrimmed, so
                    // "a/b/c/PC01" gives "PC01". Every entry in both lists must have at least four
                    // segments or ElementAt throws, and entries are taken whether they are
                    // resolved or not.
                    List<string> mediumHostNames = mediumInternalVulnerobilities.Select(x => x.issueText.Split('/').ElementAt(3)).ToList();
                    List<string> criticalHostNames = criticalInternalVulnerobilities.Select(x => x.issueText.Split('/').ElementAt(3)).ToList();


                    foreach (var row in summaryHostsTable.Content)
                    {
                        Independentsoft.Office.Word.Tables.Cell issueCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        Paragraph par = (Paragraph)issueCell.Content[0];
                        Run run = (Run)par.Content[0];

                        // Iterate through the elements within the cell
                        foreach (var element in run.GetContentElements())
                        {
                            if (element is Text)
                            {
                                Text cell = (Text)element;
                                string cellText = cell.Value;
                                // The first cell's text is split on spaces, and only its first
                                // token is compared. A row matches when any host name contains
                                // that token as a substring: a cell "PC01 (Windows)" gives "PC01",
                                // which matches host names "PC01" and "PC01.corp".
                                var cellTextElements = cellText.Split(' ').ToList();

                                if (mediumHostNames.Any(x => x.Contains(cellTextElements.ElementAt(0))) || criticalHostNames.Any(x => x.Contains(cellTextElements.ElementAt(0))))
                                {
                                    Paragraph custPara = new Paragraph();
                                    Run cellRun = OfficeWordAPIUtil.CreateRun(cellText, true);
                                    custPara.Add(cellRun);
                                    custPara.Add(sectionNoteAsterisk);
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(custPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    issueCell.Content[0] = custPara;

                                    // A matched row recolors columns 1 to 5 to "ccw", so every
                                    // summary row that matches must have at least six cells.
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[3], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[4], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[5], "ccw");

                                }
                            }
                        }

                    }

                    // After the heading come the medium block and then the critical block. Each
                    // lists only resolved entries, as issue text and mitigation, and ends with its
                    // own footnote.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    if (mediumVulnIsResolved == true)
                    {
                        foreach (var ccw in mediumInternalVulnerobilities)
                        {
                            if (ccw.resolved == true)
                            {
                                Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                                Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                                cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                                resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                resolveNotePar.Add(cttle);
                                resolveNotePar.Add(resolutionNoteRun);
                                doc.Body.Add(resolveNotePar);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S444", "Medium Internal Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    if (criticalVulnIsResolved == true)
                    {
                        foreach (var ccw in criticalInternalVulnerobilities)
                        {
                            if (ccw.resolved == true)
                            {
                                Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                                Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                                cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                                resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                resolveNotePar.Add(cttle);
                                resolveNotePar.Add(resolutionNoteRun);
                                doc.Body.Add(resolveNotePar);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S445", "Critical Internal Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }


                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            // The external part mirrors the internal one, but passes false to
            // RemoveCompensatedNvts and AddHighOrMediumNvtTable and uses the external issue names.
            // It also takes host names from issueText in a different way.
            if (externalScansList != null && externalScansList.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S237", "External Vulnerability Scan"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Independentsoft.Office.Word.Paragraph ts = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run its = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S238", "As part of our routine procedure to ensure protection from external threats, we have conducted an external vulnerability scan. The following external IP addresses were scanned and accessed. IP addresses with one or more medium or high priority vulnerabilities are marked "));
                Independentsoft.Office.Word.Run RED = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S190", "RED"), false, false, false, "red");
                ts.Add(its);
                ts.Add(RED);
                ts.Add(periodRun);
                doc.Body.Add(ts);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // As in the internal part, the copy is taken before RemoveCompensatedNvts runs, so
                // the NVT table sees the scans as passed in.
                List<OpenVas7Scan> jsonExternalScanList = JsonConvert.DeserializeObject<List<OpenVas7Scan>>(JsonConvert.SerializeObject(externalScansList));
                Independentsoft.Office.Word.Tables.Table summaryHostsTable = VulnerbilityScanDetailReport.AddSummaryHostsTable(doc, ComplianceHelper.RemoveCompensatedNvts(externalScansList, surveys, false, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR), true);
                doc.Body.Add(summaryHostsTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ComplianceHelper.AddHighOrMediumNvtTable(doc, jsonExternalScanList, false, surveys, (List<HIPAAIssueUtil.HIPAACCW>)null, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR);

                List<GDPR.Util.CCWResolved> mediumExternalVulnerobilities = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "MEDIUM EXTERNAL VULNERABILITIES DETECTED");
                bool mediumVulnIsResolved = GDPRCCWHelper.GDPR_Resovled(mediumExternalVulnerobilities);
                List<GDPR.Util.CCWResolved> criticalExternalVulnerobilities = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "CRITICAL EXTERNAL VULNERABILITIES DETECTED");
                bool criticalVulnIsResolved = GDPRCCWHelper.GDPR_Resovled(criticalExternalVulnerobilities);

                if (mediumVulnIsResolved || criticalVulnIsResolved)
                {
                    // An external host name is whatever follows the first "IP: " in issueText, up
                    // to the end of the string, so "Open port on IP: HOST1" gives "HOST1". If "IP:
                    // " is absent, IndexOf returns -1, the substring starts at index 3, and the
                    // name is the text from the fourth character on.
                    Func<GDPR.Util.CCWResolved, string> getHostNamefromCCW = (ccw) =>
                    {
                        int startIndex = ccw.issueText.IndexOf("IP: ");
                        string hostName = ccw.issueText.Substring(startIndex + 4);
                        return hostName;
                    };
                    List<string> mediumHostNames = mediumExternalVulnerobilities.Select(getHostNamefromCCW).ToList();
                    List<string> criticalHostNames = criticalExternalVulnerobilities.Select(getHostNamefromCCW).ToList();

                    foreach (var row in summaryHostsTable.Content)
                    {
                        Independentsoft.Office.Word.Tables.Cell issueCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        Paragraph par = (Paragraph)issueCell.Content[0];
                        Run run = (Run)par.Content[0];

                        // Iterate through the elements within the cell
                        foreach (var element in run.GetContentElements())
                        {
                            if (element is Text)
                            {
                                Text cell = (Text)element;
                                string cellText = cell.Value;
                                var cellTextElements = cellText.Split(' ').ToList();

                                // This uses the same first-token substring test as the internal
                                // summary, so a host name needs only to contain the first word of
                                // the row's first cell.
                                if (mediumHostNames.Any(x => x.Contains(cellTextElements.ElementAt(0))) || criticalHostNames.Any(x => x.Contains(cellTextElements.ElementAt(0))))
                                {
                                    Paragraph custPara = new Paragraph();
                                    Run cellRun = OfficeWordAPIUtil.CreateRun(cellText, true);
                                    custPara.Add(cellRun);
                                    custPara.Add(sectionNoteAsterisk);
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(custPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    issueCell.Content[0] = custPara;

                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[3], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[4], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[5], "ccw");

                                }
                            }
                        }

                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    if (mediumVulnIsResolved == true)
                    {
                        foreach (var ccw in mediumExternalVulnerobilities)
                        {
                            if (ccw.resolved == true)
                            {
                                Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                                Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                                cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                                resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                resolveNotePar.Add(cttle);
                                resolveNotePar.Add(resolutionNoteRun);
                                doc.Body.Add(resolveNotePar);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S446", "Medium External Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    if (criticalVulnIsResolved == true)
                    {
                        foreach (var ccw in criticalExternalVulnerobilities)
                        {
                            if (ccw.resolved == true)
                            {
                                Paragraph resolveNotePar = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                                Run cttle = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                                cttle.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Run resolutionNoteRun = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                                resolutionNoteRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                resolveNotePar.Add(cttle);
                                resolveNotePar.Add(resolutionNoteRun);
                                doc.Body.Add(resolveNotePar);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(GDPREvidenceOfCompliance.CCWFootNote(1, IL8NHelper._getstring(category, "S447", "Critical External Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

            }

            // When neither scan list has data, a placeholder is written under the external scan
            // heading. It holds the same intro with its RED sample, a Host Issue Summary heading
            // and a note that no vulnerability data is available. When only one list is empty,
            // nothing is added for that one.
            if ((internalScansList == null || internalScansList.Count <= 0) && (externalScansList == null || externalScansList.Count <= 0))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S237", "External Vulnerability Scan"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Independentsoft.Office.Word.Paragraph ts = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run its = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S238", "As part of our routine procedure to ensure protection from external threats, we have conducted an external vulnerability scan. The following external IP addresses were scanned and accessed. IP addresses with one or more medium or high priority vulnerabilities are marked "));
                Independentsoft.Office.Word.Run RED = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S190", "RED"), false, false, false, "red");
                ts.Add(its);
                ts.Add(RED);
                ts.Add(periodRun);
                doc.Body.Add(ts);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S470", "Host Issue Summary"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S471", "No vulnerability data available."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The page break closes section 15, so whatever is appended next starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
