/*
 * Writes chapter 15, Operations Security, of a GDPR evidence-of-compliance Word document by
 * appending headings, bookmarks, ISO 27001 reference boxes and localized paragraphs to doc.Body in
 * a fixed order from 15.1 to 15.8, then a page break. Tables returned by ComplianceHelper and
 * VulnerbilityScanDetailReport2 are kept as objects and edited in place after they exist. A row is
 * marked when its first-column text matches a compensating-control issue taken from
 * surveyHelper.Compensating: it gets a superscript asterisk and the "ccw" color in chosen columns.
 * A "Compensating Control" block then lists the mitigations of resolved entries, followed by a
 * footnote line. Every text goes through IL8NHelper._getstring with the class member category, a
 * string id and an English default, and the class members _reportStyle and periodRun are used as
 * well.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Appends the whole chapter to doc and returns nothing. internalScansList and
        /// externalScansList may each be null or empty; that subsection is then skipped, and if
        /// both are, a placeholder subsection is written instead. surveys goes only to the
        /// vulnerability helpers, savedServices only to the security and backup helpers, and
        /// securityData only to the outbound web filtering table. Content order in the report is
        /// the call order in this method, so moving a block here moves it in the document.
        /// </summary>
        public static void OperationsSecurity(Independentsoft.Office.Word.WordDocument doc, GDPRSurveyHelper surveyHelper, AssessmentData s3dbData, SecurityAssessment securityData, List<Openvas.OpenVas7.OpenVas7Scan> internalScansList, List<Openvas.OpenVas7.OpenVas7Scan> externalScansList, List<Survey.Model.Survey> surveys, string[] savedServices)
        {
            // The bookmark is added before the heading, so it marks the start of the chapter; the
            // other subsections follow the same bookmark-then-title pattern.
            OfficeWordAPIUtil.AddBookmark("OperationsSecurity", doc);
            // The chapter number 15 and the prefixes 15.1 to 15.8 used below are hard-coded in
            // front of the localized title, so renumbering means editing each of these string
            // literals.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "15 - " + IL8N.IL8NHelper._getstring(category, "S132","OPERATIONS SECURITY"), "Heading 1");
            AddEmptyPara(doc);
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S356","Our organisation will establish and implement procedures, controls, and monitoring to ensure correct and secure operations of information processing facilities."));
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("ApplicationList", doc);
            AddLightBlueTitle(doc, "15.1 - " + IL8N.IL8NHelper._getstring(category, "S134","APPLICATION LIST"));
            // CreateBorderParagraph takes a list so several ISO 27001 references can share one
            // bordered box; 15.3 passes three entries, the other subsections pass one.
            List<string> bp1 = new List<string> { IL8N.IL8NHelper._getstring(category, "S133", "ISO 27001 (12.2.1):  Controls against malware") };
            doc.Body.Add(CreateBorderParagraph(bp1));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S135","As part of the review, we document applications in use in the environment and ensure that all applications are authorised."));
            AddEmptyPara(doc);

            // The explanatory sentence is split into three parts: the opening text, a separate run
            // for the word "highlighted", and the closing text. Splitting it this way lets only
            // that one word carry the highlight color.
            Independentsoft.Office.Word.Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S136", "This section contains a listing of major applications with corresponding version numbers and the number of computers the application was detected on. Applications that appear on more than three computers are "), Independentsoft.Office.Word.HorizontalAlignmentType.Left);
            Independentsoft.Office.Word.Run runHighlighted = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S362", "highlighted"), true);
            // The highlight is assigned twice in a row; only the second assignment takes effect,
            // so the run ends up LightGray.
            runHighlighted.HighlightColor = Independentsoft.Office.Word.HighlightColor.Undefined;
            runHighlighted.HighlightColor = Independentsoft.Office.Word.HighlightColor.LightGray; // searching for a gray color ended up on this opeion
            Independentsoft.Office.Word.Run rungray = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S363", " in gray for easy recognition."));
            paragraph.Add(runHighlighted);
            paragraph.Add(rungray);
            doc.Body.Add(paragraph);
            // A single superscript " *" run is created here. The same Run object is appended to
            // every cell paragraph rebuilt in all subsections below, so any change to its
            // properties shows up in every marked cell. The asterisk ties a marked row to the
            // footnote text written after its mitigation list.
            Independentsoft.Office.Word.Run superScriptRunSymbol = OfficeWordAPIUtil.CreateRun(" *");
            superScriptRunSymbol.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;
            // doc is passed by ref, so the helper may replace the reference. Every later call in
            // this method works on whatever doc holds after it returns.
            ComplianceHelper.AddMajorAppsSection(ref doc, s3dbData, false, Survey.Model.Survey.InFormModule.GDPR);
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            OfficeWordAPIUtil.AddBookmark("OutboundWebFiltering", doc);
            AddLightBlueTitle(doc, "15.2 - " + IL8N.IL8NHelper._getstring(category, "S138","OUTBOUND WEB FILTERING"));
            List<string> bp4 = new List<string> { IL8N.IL8NHelper._getstring(category, "S400", "ISO 27001-2013 (13.1.1) - Network controls") };
            doc.Body.Add(CreateBorderParagraph(bp4));
            AddEmptyPara(doc);
            // A new OutBoundSecurityReport2Variables object is made on each call and handed to the
            // helper; this method does not read it afterwards.
            SecurityAssessmentReports.OutBoundSecurityReport2.OutBoundSecurityReport2Variables outBoundSecurityReport2 = new SecurityAssessmentReports.OutBoundSecurityReport2.OutBoundSecurityReport2Variables();
            // The returned table is added to the body at once and recolored further down. Because
            // the body holds this same object, those later changes still reach the output.
            Table userControlsTable = ComplianceHelper.AddUserControlsSectionReportModernization(doc, securityData, _reportStyle, Survey.Model.Survey.InFormModule.GDPR,outBoundSecurityReport2);
            doc.Body.Add(userControlsTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The issue key must equal the text under which entries are grouped in
            // surveyHelper.Compensating. The resulting list is reduced by GDPR_Resovled to one
            // boolean that gates all row marking and the mitigation list for this subsection.
            List<CCWResolved> unrestrictedwebCCWs = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "UNRESTRICTED WEB ACCESS FROM DPE");
            bool unrestrictedCCW = GDPRCCWHelper.GDPR_Resovled(unrestrictedwebCCWs);
            if (unrestrictedCCW)
            {
                // Two empty paragraphs separate the table from the Compensating Control heading;
                // the same spacing is used in 15.3 and 15.8.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Every row, header included, is scanned. Only column 0 is read, and within it
                // only the Text elements of the first Run of the first paragraph. Text spread over
                // several runs is not compared as one string. Rows must have at least four cells,
                // because columns 2 and 3 are recolored.
                foreach (Independentsoft.Office.Word.Tables.Row row in userControlsTable.Content)
                {
                    var rowCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                    var para = (Independentsoft.Office.Word.Paragraph)rowCell.Content[0];
                    var paraRun = (Independentsoft.Office.Word.Run)para.Content[0];
                    foreach (Independentsoft.Office.IContentElement e in paraRun.GetContentElements())
                    {
                        if (e is Independentsoft.Office.Word.Text)
                        {
                            Independentsoft.Office.Word.Text runTextOrcell = (Independentsoft.Office.Word.Text)e;
                            string cellText = (runTextOrcell.Value);
                            // This is an exact, case-sensitive comparison with the whole
                            // issueText. No '/' splitting is done here, unlike in 15.3 and 15.5.
                            if (unrestrictedCCW && unrestrictedwebCCWs.Any(x => x.issueText == cellText))
                            {
                                // The cell's first paragraph is replaced by a new one holding the
                                // same text plus the shared asterisk, then colored "ccw". Only the
                                // text carries over from the old paragraph, not its formatting.
                                // Columns 2 and 3 get the "ccw" color too, while column 1 keeps
                                // its color.
                                Independentsoft.Office.Word.Paragraph paragraphInfo = new Independentsoft.Office.Word.Paragraph();
                                Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(cellText, true);
                                paragraphInfo.Add(runInfo);
                                paragraphInfo.Add(superScriptRunSymbol);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(paragraphInfo, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                rowCell.Content[0] = paragraphInfo;
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[2], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[3], "ccw");
                            }
                        }
                    }
                }

                // Only entries with resolved == true are listed. Each becomes one paragraph: a
                // title run "issueText: " followed by the mitigation text, both forced to black.
                foreach (var ccw in unrestrictedwebCCWs)
                {
                    if (ccw.resolved == true)
                    {
                        Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                        Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                        titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                        runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        presentCCW.Add(titleRun);
                        presentCCW.Add(runInfo);
                        doc.Body.Add(presentCCW);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Every footnote in this method is written with number 1, matching the single
                // asterisk symbol used for all marked cells in every subsection.
                doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S437","Unrestricted Web Access From DPE")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            AddEmptyPara(doc);
            AddEmptyPara(doc);
            OfficeWordAPIUtil.AddBookmark("EndpointSecurity", doc);
            AddLightBlueTitle(doc, "15.3 - " + IL8N.IL8NHelper._getstring(category, "S141","ENDPOINT SECURITY"));
            // Three ISO 27001 references go into one bordered box; their order in the list is the
            // order they appear.
            var bp3 = new List<string> { IL8N.IL8NHelper._getstring(category, "S401","ISO 27001 (12.2.2) Protection against Malicious Software"), IL8N.IL8NHelper._getstring(category, "S402","ISO 27001 (12.2.4) Ensure That Anti-Virus and Anti-Malware Programs Can Detect, Remove and Protect Against All Types of Malicious Software"), IL8N.IL8NHelper._getstring(category, "S403", "ISO 27001 (12.2.6) Ensure That All Anti-Virus and Anti-Malware Mechanisms Are Kept Current, Perform Scans and Generate Logs as Required") };
            doc.Body.Add(CreateBorderParagraph(bp3));
            AddEmptyPara(doc);

            // The sentence is built run by run so the Security Center and Installed Services logos
            // sit inline just before their captions. The caption runs take extra style flags that
            // the plain text runs do not.
            Independentsoft.Office.Word.Paragraph paragraph2 = new Independentsoft.Office.Word.Paragraph();
            paragraph2.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S142", "This section contains a list of Antivirus and Antispyware as detected through "), false));
            paragraph2.Add(OfficeWordAPIUtil.SecurityCenter_Logo());
            paragraph2.Add(OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring(category, "S143","Security Center"), false, true, true));
            paragraph2.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S144"," and/or "), false));
            paragraph2.Add(OfficeWordAPIUtil.InstalledServices_Logo());
            paragraph2.Add(OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring(category, "S145","Installed Services"), false, true, true));
            paragraph2.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S146"," for major vendors. This list is categorized by domain or workgroup membership."), false));
            doc.Body.Add(paragraph2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // This legend explains the Name column. "None" is drawn in red so it looks like the
            // red entries in the tables that follow.
            Independentsoft.Office.Word.Paragraph paragraph3 = new Independentsoft.Office.Word.Paragraph();
            paragraph3.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S147", "The \"Name\" column contains the name of the Antivirus and Antispyware product. "), false));
            paragraph3.Add(OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S157", "None") + " ", false, false, false, "red"));
            paragraph3.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S148", " indicates the machine returned information but no product was found. "), false));
            paragraph3.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S14800", "An <empty> field indicates that information was not obtainable."), false));
            doc.Body.Add(paragraph3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The check and X mark runs come from helpers, so the legend uses the same glyphs as
            // the On and Current columns of the tables.
            Independentsoft.Office.Word.Paragraph paragraph4 = new Independentsoft.Office.Word.Paragraph();
            paragraph4.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S378", "In the \"On\" and \"Current\" fields, "), false));
            paragraph4.Add(OfficeWordAPIUtil.Check_MarkRunDefaultText());
            paragraph4.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S379", " means \"Yes\" and "), false));
            paragraph4.Add(OfficeWordAPIUtil.X_MarkRunDefaultText());
            paragraph4.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S380", " means \"No.\" An <empty> field indicates that a status was not available."), false));
            doc.Body.Add(paragraph4);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<Independentsoft.Office.Word.Tables.Table> tableList;
            // ReportModernizationEnabled chooses between two helper variants that take the same
            // arguments. Both return the list of tables that the marking loop below edits; this
            // method does not add those tables to the body itself.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                tableList = ComplianceHelper.AddSecurityAndBackupSectionReportModernization(doc, s3dbData, Survey.Model.Survey.InFormModule.GDPR, savedServices);
            }
            else
            {
                tableList = ComplianceHelper.AddSecurityAndBackupSection(doc, s3dbData, Survey.Model.Survey.InFormModule.GDPR, savedServices);
            }

            //Create CCW for security and backup first
            List<CCWResolved> AntispywareCCWs = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"ANTI-SPYWARE NOT TURNED ON");
            // Five issue keys are looked up, and each is reduced to its own gate. A gate decides
            // both which column of a matching row is recolored and whether that issue's mitigation
            // list is printed.
            bool AntispywareCCW = GDPRCCWHelper.GDPR_Resovled(AntispywareCCWs);
            List<CCWResolved> antiyspywareDefinitionCCWs = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"ANTI-SPYWARE DEFINITIONS NOT CURRENT");
            bool antiyspywareDefinitionCCW = GDPRCCWHelper.GDPR_Resovled(antiyspywareDefinitionCCWs);
            List<CCWResolved> antivirusTurnedoffCCWs = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"ANTI-VIRUS NOT TURNED ON");
            bool antivirusTurnedoffCCW = GDPRCCWHelper.GDPR_Resovled(antivirusTurnedoffCCWs);
            List<CCWResolved> antivirusNotUpToDateCCWs = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"ANTI-VIRUS NOT UP TO DATE");
            bool antivirusNotUpToDateCCW = GDPRCCWHelper.GDPR_Resovled(antivirusNotUpToDateCCWs);
            List<CCWResolved> antivirusNotFoundCCWs = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"ANTI-VIRUS NOT INSTALLED");
            bool antivirusNotFoundCCW = GDPRCCWHelper.GDPR_Resovled(antivirusNotFoundCCWs);

            // The tables are scanned only when at least one of the five gates is true. When all
            // five are false, no cell changes and no Compensating Control heading appears in 15.3.
            if (AntispywareCCW || antiyspywareDefinitionCCW || antivirusTurnedoffCCW || antivirusNotUpToDateCCW || antivirusNotFoundCCW)
            {
                foreach (var table in tableList)
                {
                    // For every row of every returned table, the column 0 text is compared with
                    // the part of each issueText before the first '/', trimmed. For example,
                    // "WS-01 / Anti-virus" gives "WS-01", which must equal the cell text exactly.
                    // Rows need at least seven cells, since column 6 is the highest index touched.
                    foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
                    {
                        var rowCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        var para = (Independentsoft.Office.Word.Paragraph)rowCell.Content[0];
                        var paraRun = (Independentsoft.Office.Word.Run)para.Content[0];
                        foreach (Independentsoft.Office.IContentElement e in paraRun.GetContentElements())
                        {
                            // secChanged is reset for each Text element. One matching issue is
                            // enough to rebuild the name cell, and several issue types may match
                            // the same row, each recoloring its own column.
                            bool secChanged = false;
                            if (e is Independentsoft.Office.Word.Text)
                            {
                                Independentsoft.Office.Word.Text runTextOrcell = (Independentsoft.Office.Word.Text)e;
                                string cellText = (runTextOrcell.Value);
                                // The replacement paragraph is built for every Text element but
                                // put into the cell only when secChanged is true afterwards;
                                // otherwise it is dropped.
                                Independentsoft.Office.Word.Paragraph paragraphInfo = new Independentsoft.Office.Word.Paragraph();
                                Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(cellText, true);
                                paragraphInfo.Add(runInfo);
                                paragraphInfo.Add(superScriptRunSymbol);

                                // Each issue type recolors its own column: anti-spyware off is
                                // column 2, anti-spyware definitions column 6, anti-virus off
                                // column 5, anti-virus out of date column 3 and anti-virus missing
                                // column 1. Here only entries with resolved == true can match.
                                if (AntispywareCCW && AntispywareCCWs.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[2], "ccw");
                                    secChanged = true;
                                }
                                if (antiyspywareDefinitionCCW && antiyspywareDefinitionCCWs.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[6], "ccw");
                                    secChanged = true;
                                }
                                if (antivirusTurnedoffCCW && antivirusTurnedoffCCWs.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[5], "ccw");
                                    secChanged = true;
                                }
                                if (antivirusNotUpToDateCCW && antivirusNotUpToDateCCWs.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[3], "ccw");
                                    secChanged = true;
                                }
                                if (antivirusNotFoundCCW && antivirusNotFoundCCWs.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[1], "ccw");
                                    secChanged = true;
                                }

                                if(secChanged == true)
                                {
                                    // Recoloring the whole rebuilt paragraph also colors the
                                    // shared asterisk run, which every marked cell holds.
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(paragraphInfo, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    rowCell.Content[0] = paragraphInfo;
                                }
                            }
                        }
                    }
                }

                // One Compensating Control heading covers all five issue types. Their lists follow
                // in the order spyware off, spyware definitions, anti-virus missing, anti-virus
                // off, then anti-virus out of date, which is not the column order used above.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Each list is written only when its own gate is true, and only its resolved
                // entries appear, each followed by its own footnote line. A false gate skips its
                // list even when another gate brought up the heading.
                if (AntispywareCCW)
                {
                    foreach (var ccw in AntispywareCCWs)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            presentCCW.Add(titleRun);
                            presentCCW.Add(runInfo);
                            doc.Body.Add(presentCCW);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S438","Anti-Spyware Not Turned On")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (antiyspywareDefinitionCCW)
                {
                    foreach(var ccw in antiyspywareDefinitionCCWs)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false,"black");
                            Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            presentCCW.Add(titleRun);
                            presentCCW.Add(runInfo);
                            doc.Body.Add(presentCCW);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S439", "Anti-Spyware Definitions Not Current")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (antivirusNotFoundCCW)
                {
                    foreach(var ccw in antivirusNotFoundCCWs)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            presentCCW.Add(titleRun);
                            presentCCW.Add(runInfo);
                            doc.Body.Add(presentCCW);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S469", "Anti-Virus Not Installed")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (antivirusTurnedoffCCW)
                {
                    foreach (var ccw in antivirusTurnedoffCCWs)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            presentCCW.Add(titleRun);
                            presentCCW.Add(runInfo);
                            doc.Body.Add(presentCCW);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S440", "Anti-Virus Not Turned On")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (antivirusNotUpToDateCCW)
                {
                    foreach (var ccw in antivirusNotUpToDateCCWs)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            presentCCW.Add(titleRun);
                            presentCCW.Add(runInfo);
                            doc.Body.Add(presentCCW);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S441", "Anti-Virus Not Up To Date")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            AddEmptyPara(doc);
            AddEmptyPara(doc);
            OfficeWordAPIUtil.AddBookmark("CorporateBackup", doc);
            AddLightBlueTitle(doc, "15.4 - " + IL8N.IL8NHelper._getstring(category, "S158","CORPORATE BACKUP "));
            List<string> bp6 = new List<string> { IL8N.IL8NHelper._getstring(category, "S159","ISO 27001 (12.3.1): Information Backup") };
            doc.Body.Add(CreateBorderParagraph(bp6));
            // The questionnaire result decides between reporting the named backup solution and
            // reporting that none exists. The "LACK OF BACKUP POLICY" lookup happens only in the
            // second case.
            if (surveyHelper.ISOComplianceQuestionnaire_12_1_1())
            {
                // Answers are read by position in the dictionary's enumeration: the first value is
                // the solution name, the second the last successful backup and the third the last
                // restore test. Each read is guarded by Count, so missing positions leave an empty
                // string. For example, with two entries the restore line prints its label followed
                // by nothing.
                Dictionary<string, string> q12_1 = surveyHelper.ISOComplianceQuestionnaire_12_Output();

                string name = "";
                if (q12_1.Count > 0)
                {
                    name = q12_1.ElementAt(0).Value;
                }
                // A name that is empty or only whitespace skips all three detail lines and prints
                // a red notice instead, even if the backup and restore answers exist.
                if (!string.IsNullOrWhiteSpace(name))
                {
                    AddPara(doc, IL8N.IL8NHelper._getstring(category, "S161","Name of backup solution:") + " " + name);
                    AddEmptyPara(doc);

                    string lastsuccbackup = "";
                    if (q12_1.Count > 1)
                    {
                        lastsuccbackup = q12_1.ElementAt(1).Value;
                    }
                    AddPara(doc, IL8N.IL8NHelper._getstring(category, "S162","Last successful backup:") + " " + lastsuccbackup);
                    AddEmptyPara(doc);

                    string lastsuccrestore = "";
                    if (q12_1.Count > 2)
                    {
                        lastsuccrestore = q12_1.ElementAt(2).Value;
                    }
                    AddPara(doc, IL8N.IL8NHelper._getstring(category, "S163","Last successful restore test:") + " " + lastsuccrestore);
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph errorNoData = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S164","Although our organisation has a corporate backup solution in use, no additional details are available."),Independentsoft.Office.Word.HorizontalAlignmentType.Left,true,false,false,"red");
                    doc.Body.Add(errorNoData);
                }
            }
            else
            {
                List<CCWResolved> lackofpolicyCCWs = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"LACK OF BACKUP POLICY");
                bool lackofpolicyCCW = GDPRCCWHelper.GDPR_Resovled(lackofpolicyCCWs);

                // When the gate is true, the absence statement is drawn in "ccw" rather than red
                // and followed by the mitigations.
                if (lackofpolicyCCW)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S160", "Our organisation does not employ a corporate backup solution."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, "ccw", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (var ccw in lackofpolicyCCWs)
                    {
                        if (ccw.resolved == true)
                        {
                            // These entries show only the mitigation text, without the "issueText:
                            // " title run used in the other lists.
                            Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            presentCCW.Add(runInfo);
                            doc.Body.Add(presentCCW);
                        }

                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S442", "Lack Of Backup Policy")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    // Without a resolved gate, the same statement is drawn in red and no
                    // Compensating Control block follows.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S160", "Our organisation does not employ a corporate backup solution."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, "red", true);
                }
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            OfficeWordAPIUtil.AddBookmark("EndpointBackup", doc);
            AddLightBlueTitle(doc, "15.5 - " + IL8N.IL8NHelper._getstring(category, "S165","ENDPOINT BACKUP"));
            List<string> bp7 = new List<string> { IL8N.IL8NHelper._getstring(category, "S166","ISO 27001 (12.3.1):  Information Backup") };
            doc.Body.Add(CreateBorderParagraph(bp7));
            // This intro text is written straight after the bordered box with no empty paragraph
            // between them, unlike 15.2 and 15.3.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S167","In conjunction with corporate backup solutions, the following is a review of systems in the environment with endpoint backup solutions installed."));

            // This backup-only helper variant is called with null and false as its third and
            // fourth arguments. As in 15.3, this method does not add the returned tables itself;
            // it only edits them.
            List<Independentsoft.Office.Word.Tables.Table> tableLists = ComplianceHelper.AddSecurityAndBackupSectionNameBackupOnly(doc, s3dbData, null, false, Survey.Model.Survey.InFormModule.GDPR, savedServices);

            //Create CCW for endpoint backup
            List<CCWResolved> missingendpointbkCCWs = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"MISSING BACKUP ENDPOINT");
            // Unlike the other subsections, the row scan below runs whether or not this gate is
            // true. Both branches test the gate, so when it is false nothing is recolored.
            bool missingendpointbkCCW = GDPRCCWHelper.GDPR_Resovled(missingendpointbkCCWs);

                // Rows must have at least three cells, since columns 0 to 2 are recolored.
                foreach(var table1 in tableLists)
                {
                    Table t = table1;
                    foreach (Independentsoft.Office.Word.Tables.Row row in t.Content)
                    {
                    var rowCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                    var para = (Independentsoft.Office.Word.Paragraph)rowCell.Content[0];
                    var paraRun = (Independentsoft.Office.Word.Run)para.Content[0];
                    foreach (Independentsoft.Office.IContentElement e in paraRun.GetContentElements())
                    {
                        if (e is Independentsoft.Office.Word.Text)
                        {
                            Independentsoft.Office.Word.Text runTextOrcell = (Independentsoft.Office.Word.Text)e;
                            string cellText = (runTextOrcell.Value);
                            // A row gets the "ccw" style and an asterisk when a resolved entry's
                            // trimmed pre-'/' text equals the cell. If only unresolved entries
                            // match, columns 0 to 2 turn red instead, with no asterisk. The
                            // resolved test runs first, so a row matching both kinds of entry gets
                            // the "ccw" style.
                            if (missingendpointbkCCW && missingendpointbkCCWs.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == true))
                            {
                                Independentsoft.Office.Word.Paragraph paragraphInfo = new Independentsoft.Office.Word.Paragraph();
                                Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(cellText, true);
                                paragraphInfo.Add(runInfo);
                                paragraphInfo.Add(superScriptRunSymbol);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(paragraphInfo, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                rowCell.Content[0] = paragraphInfo;
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[1], "ccw");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[2], "ccw");
                            }
                            else if (missingendpointbkCCW && missingendpointbkCCWs.Any(x => x.issueText.Split('/').ElementAt(0).Trim() == cellText && x.resolved == false))
                            {
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[0], "red");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[1], "red");
                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[2], "red");
                            }
                        }
                    }
                }
                    // One empty paragraph is added for each returned table, after all of its rows
                    // have been scanned.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                // The Compensating Control block for endpoint backup puts one empty paragraph
                // before the heading, where 15.1, 15.3 and 15.8 put two.
                if (missingendpointbkCCW)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (var ccw in missingendpointbkCCWs)
                    {
                        if (ccw.resolved == true)
                        {
                            Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                            Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true);
                            titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            presentCCW.Add(titleRun);
                            presentCCW.Add(runInfo);
                            doc.Body.Add(presentCCW);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S443", "Missing Backup Endpoint")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

            AddEmptyPara(doc);
            AddEmptyPara(doc);
            OfficeWordAPIUtil.AddBookmark("LoggingAndMonitoring", doc);
            AddLightBlueTitle(doc, "15.6 - " + IL8N.IL8NHelper._getstring(category, "S168","LOGGING AND MONITORING"));
            List<string> bp8 = new List<string> { IL8N.IL8NHelper._getstring(category, "S169","ISO 27001 (12.4.1):  Event logging") };
            doc.Body.Add(CreateBorderParagraph(bp8));
            // The sentence is split into three runs so that only "Login History" is underlined
            // through UnderlineOn.
            Independentsoft.Office.Word.Paragraph paragraph5 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run run1 = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring(category, "S170","Our organisation employs system specific means for logging significant events, including login events. Events such as failed and successful logins are recorded and can be found in the "));
            Independentsoft.Office.Word.Run run2 = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring(category, "S17000","Login History"));
            UnderlineOn(run2);
            Independentsoft.Office.Word.Run run3 = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring(category, "S17001"," reports."));
            paragraph5.Add(run1);
            paragraph5.Add(run2);
            paragraph5.Add(run3);
            doc.Body.Add(paragraph5);

            AddEmptyPara(doc);
            AddEmptyPara(doc);
            OfficeWordAPIUtil.AddBookmark("ClockSynchronisation", doc);
            AddLightBlueTitle(doc, "15.7 - " + IL8N.IL8NHelper._getstring(category, "S171","CLOCK SYNCHRONISATION"));
            List<string> bp9 = new List<string> { IL8N.IL8NHelper._getstring(category, "S172","ISO 27001 (12.4.4):  Clock synchronisation") };
            doc.Body.Add(CreateBorderParagraph(bp9));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S173","The following time servers were detected in the environment and used for clock synchronisation to ensure events times are accurate."));
            AddEmptyPara(doc);
            // doc is passed by ref again, so later sections use whatever reference the helper
            // leaves behind.
            ComplianceHelper.AddTimeServersSection(ref doc, s3dbData, Survey.Model.Survey.InFormModule.GDPR);
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            OfficeWordAPIUtil.AddBookmark("TechnicalVulnerabilityManagement", doc);
            AddLightBlueTitle(doc, "15.8 - " + IL8N.IL8NHelper._getstring(category, "S174","TECHNICAL VULNERABILITY MANAGEMENT"));
            List<string> bp10 = new List<string> { IL8N.IL8NHelper._getstring(category, "S175","ISO 27001 (12.6.1):  Management of technical vulnerabilities") };
            doc.Body.Add(CreateBorderParagraph(bp10));
            // Each scan list is handled only when it is non-null and non-empty. Internal and
            // external are checked independently, so either, both or neither subsection may
            // appear.
            if (internalScansList != null && internalScansList.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S235", "Internal Vulnerability Scan"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                Independentsoft.Office.Word.Paragraph par = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring(category, "S236", "As part of our routine procedure to ensure protection from internal threats, we have conducted an internal vulnerability scan. The following external IP addresses were scanned and accessed. IP addresses with one or more medium or high priority vulnerabilities are marked "));
                Independentsoft.Office.Word.Run redMarkFontVer = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S190","RED"), false, false, false, "red");
                par.Add(run);
                par.Add(redMarkFontVer);
                // periodRun is a class member. This same Run instance is also appended in the
                // external and no-data subsections.
                par.Add(periodRun);
                doc.Body.Add(par);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // A deep copy is made by a JSON round trip before RemoveCompensatedNvts is called,
                // so the detail table works on separate objects from internalScansList. The
                // summary host table gets RemoveCompensatedNvts' result, and the high/medium
                // detail table gets the copy.
                List<Openvas.OpenVas7.OpenVas7Scan> internalScansListDontRemoveCompensated = JsonConvert.DeserializeObject<List<Openvas.OpenVas7.OpenVas7Scan>>(JsonConvert.SerializeObject(internalScansList));
                // RemoveCompensatedNvts and AddHighOrMediumNvtTablereportModernization get true
                // here and false in the external subsection.
                // AddSummaryHostsTableReportModernization gets true in both.
                Independentsoft.Office.Word.Tables.Table tableHosts = VulnerbilityScanDetailReport2.AddSummaryHostsTableReportModernization(doc, ComplianceHelper.RemoveCompensatedNvts(internalScansList, surveys, true, Survey.Model.Survey.InFormModule.GDPR), true);
                doc.Body.Add(tableHosts);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ComplianceHelper.AddHighOrMediumNvtTablereportModernization(doc, internalScansListDontRemoveCompensated, true, surveys, null, Survey.Model.Survey.InFormModule.GDPR);
                // Medium and critical internal issues have separate gates; either one being true
                // brings up the marking and the Compensating Control block.
                List<CCWResolved> mediumIccw = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"MEDIUM INTERNAL VULNERABILITIES DETECTED");
                bool mediumIccwUsed = GDPRCCWHelper.GDPR_Resovled(mediumIccw);
                List<CCWResolved> highICCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"CRITICAL INTERNAL VULNERABILITIES DETECTED");
                bool highICCWUsed = GDPRCCWHelper.GDPR_Resovled(highICCW);

                if (mediumIccwUsed || highICCWUsed)
                {
                    List<string> mediumIccwHosts = mediumIccw.Select(x => x.issueText.Split('/').ElementAt(3)).ToList<string>();
                    List<string> highICCWHosts = highICCW.Select(x => x.issueText.Split('/').ElementAt(3)).ToList<string>();

                    // Summary rows need at least six cells, because columns 1 to 5 are recolored
                    // along with the rebuilt column 0.
                    foreach (Independentsoft.Office.Word.Tables.Row row in tableHosts.Content)
                    {
                        var rowCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        var para = (Independentsoft.Office.Word.Paragraph)rowCell.Content[0];
                        var paraRun = (Independentsoft.Office.Word.Run)para.Content[0];
                        foreach (Independentsoft.Office.IContentElement e in paraRun.GetContentElements())
                        {
                            if (e is Independentsoft.Office.Word.Text)
                            {
                                Independentsoft.Office.Word.Text runTextOrcell = (Independentsoft.Office.Word.Text)e;
                                string cellText = (runTextOrcell.Value);
                                List<string> cellTextElements = cellText.Split(' ').ToList();
                                if (mediumIccwHosts.Any(x => x.Contains(cellTextElements.ElementAt(0))) || highICCWHosts.Any(x => x.Contains(cellTextElements.ElementAt(0))))
                                {
                                    Independentsoft.Office.Word.Paragraph paragraphInfo = new Independentsoft.Office.Word.Paragraph();
                                    Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(cellText, true);
                                    paragraphInfo.Add(runInfo);
                                    paragraphInfo.Add(superScriptRunSymbol);
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(paragraphInfo, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    rowCell.Content[0] = paragraphInfo;
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[1], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[2], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[3], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[4], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[5], "ccw");
                                }
                            }
                        }
                    }

                    // One heading covers both severities; medium mitigations are listed before
                    // critical ones, each group with its own footnote line.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    if (mediumIccwUsed)
                    {
                        foreach (var compensatingControl in mediumIccw)
                        {
                            // Only resolved controls are printed, even though unresolved entries
                            // also added their hosts to the marking lists above.
                            if (compensatingControl.resolved == true)
                            {
                                Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                                Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(compensatingControl.issueText + ": ", true);
                                titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(compensatingControl.mitigation);
                                runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                presentCCW.Add(titleRun);
                                presentCCW.Add(runInfo);
                                doc.Body.Add(presentCCW);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S444", "Medium Internal Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    if (highICCWUsed)
                    {
                        foreach (var compensatingControl in highICCW)
                        {
                            if (compensatingControl.resolved == true)
                            {
                                Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                                Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(compensatingControl.issueText + ": ", true);
                                titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(compensatingControl.mitigation);
                                runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                presentCCW.Add(titleRun);
                                presentCCW.Add(runInfo);
                                doc.Body.Add(presentCCW);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S445", "Critical Internal Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    // A final empty paragraph is added only when a Compensating Control block was
                    // written, leaving space before the next subsection.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }


            if (externalScansList != null && externalScansList.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S237", "External Vulnerability Scan"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                Independentsoft.Office.Word.Paragraph par = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring(category, "S238", "As part of our routine procedure to ensure protection from external threats, we have conducted an external vulnerability scan. The following external IP addresses were scanned and accessed. IP addresses with one or more medium or high priority vulnerabilities are marked "));
                Independentsoft.Office.Word.Run redMarkFontVer = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S190","RED"), false, false, false, "red");
                par.Add(run);
                par.Add(redMarkFontVer);
                par.Add(periodRun);
                doc.Body.Add(par);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Same copy-before-filter order as the internal subsection: the summary table uses
                // the filtered list and the detail table uses the untouched copy.
                List<Openvas.OpenVas7.OpenVas7Scan> externalScanListDontRemoveCompensated = JsonConvert.DeserializeObject<List<Openvas.OpenVas7.OpenVas7Scan>>(JsonConvert.SerializeObject(externalScansList));
                Independentsoft.Office.Word.Tables.Table tableHosts = VulnerbilityScanDetailReport2.AddSummaryHostsTableReportModernization(doc, ComplianceHelper.RemoveCompensatedNvts(externalScansList, surveys, false, Survey.Model.Survey.InFormModule.GDPR), true);
                doc.Body.Add(tableHosts);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ComplianceHelper.AddHighOrMediumNvtTablereportModernization(doc, externalScanListDontRemoveCompensated, false, surveys, null, Survey.Model.Survey.InFormModule.GDPR);
                List<CCWResolved> mediumCCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating ,"MEDIUM EXTERNAL VULNERABILITIES DETECTED");
                bool mediumCCWUsed = GDPRCCWHelper.GDPR_Resovled(mediumCCW);
                List<CCWResolved> highCCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating,"CRITICAL EXTERNAL VULNERABILITIES DETECTED");
                bool highCCWUsed = GDPRCCWHelper.GDPR_Resovled(highCCW);

                if (mediumCCWUsed || highCCWUsed)
                {
                    Func<CCWResolved, string> selectIP = (CCWResolved ccw) => {
                        int ipIndex = ccw.issueText.IndexOf("IP: ");
                        string ip = ccw.issueText.Substring(ipIndex + 4);
                        return ip;
                    };

                    // Every entry's IP is collected, resolved or not; the resolved flag only
                    // affects which mitigations are printed below.
                    List<string> mediumCCWHosts = mediumCCW.Select(selectIP).ToList<string>();
                    List<string> highCCWHosts = highCCW.Select(selectIP).ToList<string>();

                    foreach (Independentsoft.Office.Word.Tables.Row row in tableHosts.Content)
                    {
                        var rowCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                        var para = (Independentsoft.Office.Word.Paragraph)rowCell.Content[0];
                        var paraRun = (Independentsoft.Office.Word.Run)para.Content[0];
                        foreach (Independentsoft.Office.IContentElement e in paraRun.GetContentElements())
                        {
                            if (e is Independentsoft.Office.Word.Text)
                            {
                                Independentsoft.Office.Word.Text runTextOrcell = (Independentsoft.Office.Word.Text)e;
                                string cellText = (runTextOrcell.Value);
                                List<string> cellTextElements = cellText.Split(' ').ToList();
                                // The same first-token containment test as in the internal table
                                // decides which rows are marked, with columns 1 to 5 recolored.
                                if (mediumCCWHosts.Any(x => x.Contains(cellTextElements.ElementAt(0))) || highCCWHosts.Any(x => x.Contains(cellTextElements.ElementAt(0))))
                                {
                                    Independentsoft.Office.Word.Paragraph paragraphInfo = new Independentsoft.Office.Word.Paragraph();
                                    Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(cellText, true);
                                    paragraphInfo.Add(runInfo);
                                    paragraphInfo.Add(superScriptRunSymbol);
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(paragraphInfo, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    rowCell.Content[0] = paragraphInfo;
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[1], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[2], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[3], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[4], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)(object)row.Content[5], "ccw");
                                }
                            }
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Medium external mitigations come first, then critical ones, each with its
                    // own footnote line numbered 1.
                    if (mediumCCWUsed)
                    {
                        foreach (var compensatingControl in mediumCCW)
                        {
                            if (compensatingControl.resolved == true)
                            {
                                Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                                Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(compensatingControl.issueText + ": ", true);
                                titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(compensatingControl.mitigation);
                                runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                presentCCW.Add(titleRun);
                                presentCCW.Add(runInfo);
                                doc.Body.Add(presentCCW);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S446", "Medium External Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    if (highCCWUsed)
                    {
                        foreach (var compensatingControl in highCCW)
                        {
                            if (compensatingControl.resolved == true)
                            {
                                Independentsoft.Office.Word.Paragraph presentCCW = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "black");
                                Independentsoft.Office.Word.Run titleRun = OfficeWordAPIUtil.CreateRun(compensatingControl.issueText + ": ", true);
                                titleRun.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Independentsoft.Office.Word.Run runInfo = OfficeWordAPIUtil.CreateRun(compensatingControl.mitigation);
                                runInfo.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                presentCCW.Add(titleRun);
                                presentCCW.Add(runInfo);
                                doc.Body.Add(presentCCW);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S447", "Critical External Vulnerabilities Detected")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

            }

            // Written only when both scan lists are null or empty. It reuses the external-scan
            // heading and intro texts S237 and S238, then adds a Host Issue Summary heading and a
            // "No vulnerability data available." line. The subsection therefore keeps its usual
            // layout, just without tables.
            if ((internalScansList == null || internalScansList.Count <= 0) && (externalScansList == null || externalScansList.Count <= 0))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S237", "External Vulnerability Scan"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                Independentsoft.Office.Word.Paragraph par = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring(category, "S238", "As part of our routine procedure to ensure protection from external threats, we have conducted an external vulnerability scan. The following external IP addresses were scanned and accessed. IP addresses with one or more medium or high priority vulnerabilities are marked "));
                Independentsoft.Office.Word.Run redMarkFontVer = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S190","RED"), false, false, false, "red");
                par.Add(run);
                par.Add(redMarkFontVer);
                par.Add(periodRun);
                doc.Body.Add(par);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S470", "Host Issue Summary"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The two true flags style this notice differently from the plain paragraphs
                // above.
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S471", "No vulnerability data available."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // Finish section
            OfficeWordAPIUtil.AddPageBreak(doc);

        }
    }
}
