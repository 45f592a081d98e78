/*
 * Writes the "System Acquisition, Development and Maintenance" section (17) of the UK GDPR
 * evidence-of-compliance Word document, along with small helpers for paragraphs and runs.
 * SystemAcquisition appends content to doc.Body in a fixed order. That order is: bookmarks and
 * headings, a shaded requirement box, a table of public web applications read from the ISO 27001
 * questionnaire, then one external-port table per category of the external port-use worksheet,
 * followed by summary messages and compensating-control listings. Issues covered by a compensating
 * control are recoloured with the "ccw" colour and marked with a superscript asterisk. All
 * localized text comes from IL8NHelper using the class-level category field.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Output order matters because every element is appended to the end of doc.Body. Each
        /// compensating-control check runs isISO27001IssueMitigated to fill a mitigation list and
        /// an issue list, which MakeCCWResolvedList then merges. GDPR_Resovled turns that merged
        /// list into a flag that gates all "ccw" colouring and footnotes.
        /// </summary>
        public static void SystemAcquisition(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, IReportStyle reportStyle,
            List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices){
            #region System Acquisition, Development, And Maintenance
            //bookmark
            OfficeWordAPIUtil.AddBookmark( "SystemAcquisition", doc);

            // The section number "17 - " is hard-coded in front of the localized title, and the
            // title is styled as Heading 1.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "17 - " + IL8N.IL8NHelper._getstring(category, "S184", "SYSTEM ACQUISITION"), "Heading 1");
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            //bookmark
            OfficeWordAPIUtil.AddBookmark( "ExternalApplicationSecurity", doc);

            // Subsection 17.1 uses Heading 2 through AddLightBlueTitle.
            AddLightBlueTitle(doc, "17.1 - " + IL8N.IL8NHelper._getstring(category, "S185", "EXTERNAL APPLICATION SECURITY"));

            var listRequirement = new List<string>();
            // The requirement list holds a single ISO 27001 clause, so CreateBorderParagraph adds
            // no carriage return.
            listRequirement.Add(IL8N.IL8NHelper._getstring(category, "S186", "ISO 27001 (14.1.2):  Securing application services on public networks"));

            doc.Body.Add(CreateBorderParagraph(listRequirement));

            // The detail object is passed by ref, so isISO27001IssueMitigated can replace or
            // update it.
            ISO27001IssueDetail PublicSiteSecurity = new ISO27001IssueDetail();
            PublicSiteSecurity.IssueType = Issue.ISO27001IssueDetailType.ISO27001SecuringApplications;
            var Insecure_Mitigation_1 = new List<string>();
            var Insecure_OV7Issues_1 = new List<string>();
            // The two lists start empty and are filled by the call. Their contents, not the return
            // value, feed MakeCCWResolvedList below.
            var Insecure_public_1 = isISO27001IssueMitigated("ISO27001SecuringApplications", ref PublicSiteSecurity, ad, sa, surveys, reportStyle,
            externalScanList, internalScanList, savedServices, Insecure_Mitigation_1, Insecure_OV7Issues_1);
            // The resulting entries carry issueText, mitigation and resolved. For this check,
            // issueText is compared with each application URL.
            var Insecure_1 = MakeCCWResolvedList(Insecure_Mitigation_1, Insecure_OV7Issues_1, surveys, "ISO27001SecuringApplications", false);
            // When this flag is false, no table row is recoloured and the compensating-control
            // block after the table is skipped.
            var Insecure_2_1 = GDPRCCWHelper.GDPR_Resovled(Insecure_1);

            // A bold " *" run marks every item covered by a compensating control. The same run
            // object is appended to each marked paragraph.
            var con = OfficeWordAPIUtil.CreateRun(" *", true
                , false, false);

            con.VerticalAlignment = VerticalAlignment.Superscript;
            

            var para = new Paragraph();
            // The intro sentence is assembled from separate runs so that the words naming the
            // colours can be shown in those colours ("RED BOLD" bold red, "RED" plain red).
            Run txtComplianceV2Requirement = new Run(IL8NHelper._getstring(category, "S187", "The following lists web applications that are visible on public networks. Unsecure or unauthenticated applications are noted in "));
            var red_1 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S188", "RED BOLD"), true, false, false, "red");
            Run red_2 = new Run(IL8N.IL8NHelper._getstring(category, "S189", ". If we were unable to make a determination, that is also noted and the entry appears in "));
            var txtComplianceV2Requirement_1 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S190", "RED"), false
                , false, false, "red");
            para.Add(txtComplianceV2Requirement);
            para.Add(red_1);
            para.Add(red_2);
            para.Add(txtComplianceV2Requirement_1);
                        

            // periodRun is a class-level run that closes the sentence.
            para.Add(periodRun);

            doc.Body.Add(para);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The three column widths sum to 100 and match the three headers below.
            int[] pagesize = new int[] { 34, 33, 33 };
            var tableSecuringApps = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            var headersSecuringApps = new Paragraph[3];
            headersSecuringApps[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S222", "Web Application (URL)"), HorizontalAlignmentType.Center, true, false, false);
            headersSecuringApps[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S223", "Is Protocol Secure"), HorizontalAlignmentType.Center, true, false, false);
            headersSecuringApps[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S224", "Is Authenticated"), HorizontalAlignmentType.Center, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(headersSecuringApps, pagesize, "center", tableSecuringApps, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Takes the first survey with the ISO 27001 questionnaire title.
            var sas_1 = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE).FirstOrDefault();
            var securingApps = new List<SecuringApps>();
            // Takes the first category with id ISO27001_A14 and then its first topic, so that
            // category and topic must exist for indexing to succeed.
            var category_27 = SurveyHelper.GetCategoryWithId(sas_1, "ISO27001_A14")[0];
            Topic topic_30 = category_27.Topics[0];

            List<InformTableRow> rows_30 = topic_30.Table.Rows;

            // Each questionnaire row must have at least three cells: URL, protocol-secure answer
            // and authenticated answer, in that order.
            foreach (InformTableRow row in rows_30)
            {
                SecuringApps apps = new SecuringApps();

                // Null cell values become empty strings, so the ToLower calls below never run on
                // null.
                apps.URL = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString();
                apps.Protocol = row.Cells[1].Value == null ? "" : row.Cells[1].Value.ToString();
                apps.IsAuthenticated = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();

                securingApps.Add(apps);
            }
            // With no rows, a single "No entries." cell spanning all three columns (GridSpan 3)
            // keeps the table from being empty.
            if (securingApps.Count == 0)
            {
                var blankRow = new Row();

                var blankCell = new Cell();
                blankCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S225", "No entries."), HorizontalAlignmentType.Center, false, true, false));
                blankCell.GridSpan = 3;
                blankRow.Add(blankCell);
                ReportModernUtil.AddRowToTableReportModernization(tableSecuringApps, blankRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            else
            {
                foreach (var app in securingApps)
                {
                    var txtProRow = new Row();
                    var txtProCell_85 = new Cell();
                    var protocolCell_second = new Cell();
                    var isCell_second = new Cell();
                    // Answers are lowercased before comparison. For example, "No" becomes "no",
                    // matches the default S319 text and is shown bold red. An answer of "Cannot
                    // Determine" matches the literal "cannot determine" and is shown plain red.
                    // Any other answer is shown plain.
                    if (app.Protocol.ToLower() == IL8N.IL8NHelper._getstring(category, "S319", "no"))
                        protocolCell_second.Add(OfficeWordAPIUtil.CreateParagraph(app.Protocol, HorizontalAlignmentType.Center, true, false, false, "red"));
                    else if (app.Protocol.ToLower() == "cannot determine")
                        protocolCell_second.Add(OfficeWordAPIUtil.CreateParagraph(app.Protocol, HorizontalAlignmentType.Center, false, false, false, "red"));
                    else
                        protocolCell_second.Add(OfficeWordAPIUtil.CreateParagraph(app.Protocol, HorizontalAlignmentType.Center, false, false, false));

                    // Applies the same red rules as the protocol column, this time to the
                    // authenticated column.
                    if (app.IsAuthenticated.ToLower() == IL8N.IL8NHelper._getstring(category, "S319", "no"))
                        isCell_second.Add(OfficeWordAPIUtil.CreateParagraph(app.IsAuthenticated, HorizontalAlignmentType.Center, true, false, false, "red"));
                    else if (app.IsAuthenticated.ToLower() == "cannot determine")
                        isCell_second.Add(OfficeWordAPIUtil.CreateParagraph(app.IsAuthenticated, HorizontalAlignmentType.Center, false, false, false, "red"));
                    else
                        isCell_second.Add(OfficeWordAPIUtil.CreateParagraph(app.IsAuthenticated, HorizontalAlignmentType.Center, false, false, false));

                    // A row counts as covered only if the flag is set and a resolved entry's
                    // issueText equals the URL exactly. All three cells are then switched to
                    // "ccw", and the URL is shown bold with the asterisk.
                    if (Insecure_2_1 && Insecure_1.Any(x => x.issueText == app.URL && x.resolved))
                    {
                        var wordParagraph = new Paragraph();

                        var url = OfficeWordAPIUtil.CreateRun(app.URL, true, false, false);
                        wordParagraph.Add(url);
                        wordParagraph.Add(con);

                        // Recolouring the whole paragraph also recolours the asterisk run.
                        OfficeWordAPIUtil.ChangeParagraphTextColor(wordParagraph, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                        txtProCell_85.Add(wordParagraph);

                        OfficeWordAPIUtil.SetCellTextColor(protocolCell_second, "ccw");


                        OfficeWordAPIUtil.SetCellTextColor(isCell_second, "ccw");


                    }
                    else
                    {
                        // Uncovered URLs keep the default colour even when their other columns are
                        // red.
                        txtProCell_85.Add(OfficeWordAPIUtil.CreateParagraph(app.URL, HorizontalAlignmentType.Center, false, false, false));
                    }


                    // Cells are added in header order: URL, protocol, authenticated.
                    txtProRow.Add(txtProCell_85);
                    txtProRow.Add(protocolCell_second);
                    txtProRow.Add(isCell_second);                    

                    ReportModernUtil.AddRowToTableReportModernization(tableSecuringApps, txtProRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }
            }
            doc.Body.Add(tableSecuringApps);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // This sentence introduces the port tables. The 17.1 compensating-control block below
            // is written after it, so that block appears between the sentence and the tables.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S191", "The list of open ports discovered during an external scan of the network are documented below along with their business justification."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            #endregion

            // Lists only resolved entries as "issueText: mitigation" in black. A footnote follows
            // that ties the asterisk to this section.
            if (Insecure_2_1)
            {
                //Compensating Control
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (var KV in Insecure_1)
                {
                    if (KV.resolved)
                    {
                        var wordParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                        var issueTextR = OfficeWordAPIUtil.CreateRun(KV.issueText + ": ", true, false, false);
                        issueTextR.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        var mitigationR = OfficeWordAPIUtil.CreateRun(KV.mitigation, false, false, false);
                        mitigationR.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        wordParagraph.Add(issueTextR);
                        wordParagraph.Add(mitigationR);

                        doc.Body.Add(wordParagraph);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Footnote number 1 pairs with the asterisk used on the marked rows above.
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S449", "System Acquisition, Development And Maintenance")));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

            }

            // The worksheet title selects the survey whose categories each become one
            // external-port table.
            var title = GdprConstants.TITLE_EXTERNALPORTUSEWORKSHEET;

            ISO27001IssueDetail details = new ISO27001IssueDetail();
            // The first check's entries drive the column 1 colouring and the undocumented-ports
            // message.
            details.IssueType = Issue.ISO27001IssueDetailType.ISO27001MissingPortJustification;

            var Missing_Mitigation_1 = new List<string>();
            var Missing_OV7Issues_1 = new List<string>();
            var Missing_public_1 = isISO27001IssueMitigated("ISO27001MissingPortJustification", ref details, ad, sa, surveys, reportStyle,
                externalScanList, internalScanList, savedServices, Missing_Mitigation_1,Missing_OV7Issues_1);

            // issueText values for this check are compared with strings of the form "CategoryName
            // (Port: value)".
            var Missing_1 = MakeCCWResolvedList(Missing_Mitigation_1, Missing_OV7Issues_1, surveys, "ISO27001MissingPortJustification", false);
            var Missing_2_1 = GDPRCCWHelper.GDPR_Resovled(Missing_1);

            // The second check uses the same issue type and key as the first. Its entries drive
            // the column 3 colouring, the security-features message and the "Security Features Not
            // Documented" footnote.
            var InsecureDetails = new ISO27001IssueDetail();
            InsecureDetails.IssueType = Issue.ISO27001IssueDetailType.ISO27001MissingPortJustification;

            var Insecure_Mitigation_2 = new List<string>();
            var Insecure_OV7Issues_2 = new List<string>();
            var Insecure_public_2 = isISO27001IssueMitigated("ISO27001MissingPortJustification", ref InsecureDetails, ad, sa, surveys, reportStyle,
            externalScanList, internalScanList, savedServices, Insecure_Mitigation_2, Insecure_OV7Issues_2);

            var Insecure_2 = MakeCCWResolvedList(Insecure_Mitigation_2, Insecure_OV7Issues_2, surveys, "ISO27001MissingPortJustification", false);
            var Insecure_2_2 = GDPRCCWHelper.GDPR_Resovled(Insecure_2);

            string txt_message_public, txt_message_unsafe_public, txt_message_challenging_public, txt_message_unsafe_compliant_public;

            // Four messages are prepared up front. The ref flags set while the tables are built
            // decide which of them are written.
            txt_message_public = IL8NHelper._getstring(category, "S306", "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately attention is required.");
            txt_message_unsafe_public = IL8NHelper._getstring(category, "S307", "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");
            txt_message_challenging_public = IL8NHelper._getstring(category, "S463", "One or more insecure services have been identified and/or one or more service's security features have not been implemented. Please remediate immediately attention is required.");
            txt_message_unsafe_compliant_public = IL8NHelper._getstring(category, "S309", "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");

            // Uses the first survey with the worksheet title. Its Categories list decides how many
            // tables are written.
            Survey.Model.Survey survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, title);

            // These flags are passed by ref to the table builder for every category, so their
            // final values reflect all categories. showexception_public starts true and the other
            // two start false.
            bool showexception_public = true;
            bool show_unsafe_message_public = false;
            bool show_challenging_message_public = false;
            for (int i = 0; i < survey.Categories.Count; i++)
            {
                var cies_85 = survey.Categories[i];
                // Tracks whether a compensating-control marker applies within the current
                // category.
                bool ccwApplied = false;
                // A blank paragraph separates consecutive tables but is not written before the
                // first.
                if (i != 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                // ReportModernizationEnabled selects the modern or the legacy table builder. Both
                // take the same arguments and update the same flags.
                var exceptionsTable_85 = OfficeWordAPIUtil.ReportModernizationEnabled
                    ? ComplianceHelper.AddGDPRExternalIpTableReportModernization(doc, cies_85, ref showexception_public, ref show_unsafe_message_public, ref show_challenging_message_public, false)
                    : ComplianceHelper.AddGDPRExternalIpTable(doc, cies_85, ref showexception_public, ref show_unsafe_message_public, ref show_challenging_message_public, false);

                // Each row is read through fixed positions: first cell, first paragraph, first
                // run. Every row must therefore have that shape, with at least four cells for the
                // column 3 recolouring.
                foreach (Row row in exceptionsTable_85.Content)
                {
                    Cell cell = (Cell)row.Content[0];
                    Paragraph p = (Paragraph)cell.Content[0];
                    Run r = (Run)p.Content[0];

                    foreach (IContentElement e in r.GetContentElements())
                    {
                        if (e is Text)
                        {
                            Text txt = (Text)e;
                            // The first cell's text is used as the port. For example, category
                            // "Web Servers" and cell text "443" give the key "Web Servers (Port:
                            // 443)".
                            string cellText = txt.Value;
                            // This match requires the flag but ignores each entry's resolved
                            // value. On a match, column 1 is recoloured.
                            if (Missing_2_1 && Missing_1.Any(x => x.issueText == cies_85.Name + " (Port: " + cellText + ")"))
                            {
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                ccwApplied = true;
                            }

                            // A match on the second check's entries recolours column 3.
                            if (Insecure_2_2 && Insecure_2.Any(x => x.issueText == cies_85.Name + " (Port: " + cellText + ")"))
                            {
                                OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[3], "ccw");
                                ccwApplied = true;
                            }

                            // When a marker applies, the first cell's paragraph is replaced by a
                            // bold "ccw" copy of the port text followed by the asterisk.
                            if (ccwApplied)
                            {
                                var chapterPara = new Paragraph();

                                var chapterR = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);

                                chapterPara.Add(chapterR);
                                chapterPara.Add(con);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(chapterPara, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));

                                cell.Content[0] = chapterPara;
                            }
                        }
                    }
                }
                // The table is appended only after its rows have been recoloured.
                doc.Body.Add(exceptionsTable_85);
            }

            // When the builder reported undocumented ports, the message is shown in "ccw" with an
            // asterisk if any first-check entry is resolved, and otherwise in red.
            if (show_unsafe_message_public)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                var wordParagraph = OfficeWordAPIUtil.CreateParagraph(txt_message_public, HorizontalAlignmentType.Center, false, false, false);

                if (Missing_2_1 && Missing_1.Exists(x => x.resolved))
                {

                    wordParagraph.Add(con);
                    OfficeWordAPIUtil.SetParagraphTextColor(wordParagraph, "ccw");
                    doc.Body.Add(wordParagraph);
                }
                else
                {
                    OfficeWordAPIUtil.SetParagraphTextColor(wordParagraph, "red");
                    doc.Body.Add(wordParagraph);
                }
            }
            // If no table cleared showexception_public, the compliant message is shown bold.
            // Otherwise the insecure-services message follows the same "ccw" or red rule, using
            // the second check.
            if (showexception_public)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, txt_message_unsafe_public, HorizontalAlignmentType.Center, true, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                var wordParagraph = OfficeWordAPIUtil.CreateParagraph(txt_message_challenging_public, HorizontalAlignmentType.Center, false, false, false);

                if (Insecure_2_2 && Insecure_2.Exists(x => x.resolved))
                {
                    wordParagraph.Add(con);
                    OfficeWordAPIUtil.SetParagraphTextColor(wordParagraph, "ccw");
                    doc.Body.Add(wordParagraph);
                }
                else
                {
                    OfficeWordAPIUtil.SetParagraphTextColor(wordParagraph, "red");
                    doc.Body.Add(wordParagraph);
                }
            }
            // Both flags set gives the extra statement that insecure services are documented.
            if (show_challenging_message_public && showexception_public)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, txt_message_unsafe_compliant_public, HorizontalAlignmentType.Center, true, false, false);
            }


            // Both operands are plain booleans, so the non-short-circuit | has the same result as
            // ||. The block appears when either check has resolved entries.
            if (Missing_2_1 | Insecure_2_2)
            {
                //Compensating Control
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Each check gets its own listing of resolved entries and its own footnote, all
                // numbered 1.
                if (Missing_2_1)
                {
                    foreach (var KV in Missing_1)
                    {
                        if (KV.resolved)
                        {
                            var wordParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                            var issueTextR = OfficeWordAPIUtil.CreateRun(KV.issueText + ": ", true, false, false);
                            issueTextR.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                            var mitigationR = OfficeWordAPIUtil.CreateRun(KV.mitigation, false, false, false);
                            mitigationR.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                            wordParagraph.Add(issueTextR);
                            wordParagraph.Add(mitigationR);

                            doc.Body.Add(wordParagraph);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S450", "Business Justification for External Port Missing")));

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                }

                if (Insecure_2_2)
                {
                    foreach (var KV in Insecure_2)
                    {
                        if (KV.resolved)
                        {
                            var wordParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                            var issueTextR = OfficeWordAPIUtil.CreateRun(KV.issueText + ": ", true, false, false);
                            issueTextR.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                            var mitigationR = OfficeWordAPIUtil.CreateRun(KV.mitigation, false, false, false);
                            mitigationR.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                            wordParagraph.Add(issueTextR);
                            wordParagraph.Add(mitigationR);

                            doc.Body.Add(wordParagraph);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S451", "Security Features Not Documented")));

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                }


                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

        }

        /// <summary>
        /// Adds a centered paragraph that is not bold, italic or underlined.
        /// </summary>
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, false, false, false);
        }
        /// <summary>
        /// Adds a centered paragraph through AddParagraphRed, with the first style flag (bold in
        /// the other calls) set to true.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Center, true, false, false);
        }
        /// <summary>
        /// Adds a single empty paragraph as vertical spacing.
        /// </summary>
        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Despite the name, this only applies the "Heading 2" style, and the look comes from that
        /// style.
        /// </summary>
        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }
        /// <summary>
        /// Applies the class-level red colour and sets Bold to False, returning the same run so
        /// that calls can be nested.
        /// </summary>
        public static Run RedBoldOn(Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.False;
            return theRun;
        }
        /// <summary>
        /// Applies the class-level underline setting and returns the same run.
        /// </summary>
        public static Run UnderlineOn(Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }
        /// <summary>
        /// Builds one shaded paragraph that holds all the strings, one per line.
        /// </summary>
        public static Paragraph CreateBorderParagraph(List<string> evidenceCode)
        {
            var para = new Paragraph();
            var count = evidenceCode.Count;
            foreach (string evidence in evidenceCode)
            {
                // count is decremented before the test, so a carriage return follows every string
                // except the last. For example, with three strings, returns follow the first and
                // the second.
                count--;
                var txt = new Run(evidence);
                txt.Bold = ExtendedBoolean.False;
                if (count > 0)
                    txt.AddCarriageReturn();
                para.Add(txt);
            }            
            // Recolours every run in the paragraph through SetColor with an empty name.
            OfficeWordAPIUtil.ChangeParagraphTextColor(para, new RunContentColor(OfficeWordAPIUtil.SetColor("")));

            var shadingPattern = ShadingPattern.Nil;
            var shading = new Shading(shadingPattern);
            // Sets the background colour with RGB 255, 242, 204. An empty list still returns a
            // shaded, spaced, empty paragraph.
            shading.BackgroundColor = new Color(System.Drawing.Color.FromArgb(255, 242, 204));
            para.Shading = shading;
            para.Spacing = new Spacing();
            // Word spacing values are in twentieths of a point, so 120 and 240 give 6 pt before
            // and 12 pt after.
            para.Spacing.Before = 120;
            para.Spacing.After = 240;

            return para;
        }
        /// <summary>
        /// Formats a section number with a trailing space. For example, (17, 1) gives "17.1 ".
        /// </summary>
        public static string NumDots(int count, int subCount)
        {
            return count.ToString() + "." + subCount.ToString() + " ";
        }

    }
}
