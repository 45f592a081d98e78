/*
 * Builds section 17, System Acquisition, of a GDPR evidence-of-compliance Word report by appending
 * headings, paragraphs and tables to the document body in reading order. First comes a table of
 * publicly visible web applications from the survey helper, coloured by whether the protocol is
 * secure and the application is authenticated. Next come one table per category of the external
 * port use worksheet, built by ComplianceHelper. ComplianceHelper also sets three flags, passed by
 * ref, that choose which summary paragraphs follow. Compensating-control entries looked up through
 * GDPRCCWHelper recolour matching cells, add an asterisk marker and are listed with their
 * mitigations after each part. The small helpers at the end build the shared paragraph and run
 * styles used by the section.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using static NetworkAssessment.IL8N.IL8NHelper;
using static NetworkAssessment.Reports.GDPR.Util.GDPRCCWHelper;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {

        /// <summary>
        /// Appends the whole System Acquisition section to doc. The order of calls is the order of
        /// the output. The web-application part runs first and then the external port part, and
        /// each closes with its own compensating-control list when any entry applies. The surveys
        /// list must contain the external port use worksheet, found by title, because its
        /// categories are read without a null check.
        /// </summary>
        public static void SystemAcquisition(WordDocument doc,
            GDPRSurveyHelper surveyHelper,
            List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            // The bookmark goes in before the heading so that links to "SystemAcquisition" land on
            // the section title.
            OfficeWordAPIUtil.AddBookmark("SystemAcquisition", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, $"17 - " + _getstring(category, "S184", "SYSTEM ACQUISITION"),
                "Heading 1");

            AddEmptyPara(doc);
            AddEmptyPara(doc);

            // A second bookmark marks subsection 17.1, so it can be targeted apart from the
            // section heading.
            OfficeWordAPIUtil.AddBookmark("ExternalApplicationSecurity", doc, null, null);

            AddLightBlueTitle(doc, "17.1 - " + _getstring(category, "S185", "EXTERNAL APPLICATION SECURITY"));

            // The evidence box takes a list, so more references could be stacked. Here it holds
            // one ISO 27001 clause, so CreateBorderParagraph adds no line break.
            List<string> evidenceCode = new List<string>
            {
                _getstring(category, "S186",
                    "ISO 27001 (14.1.2):  Securing application services on public networks")
            };
            doc.Body.Add(CreateBorderParagraph(evidenceCode));

            // Picks the compensating-control entries filed under this category. The flag returned
            // by GDPR_Resovled gates all the ccw colouring, the asterisks and the "Compensating
            // Control" list of the web-application table.
            var CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE");
            var CCWResolved = GDPRCCWHelper.GDPR_Resovled(CCW);
            
            // One superscript asterisk run is created here. It is added to every cell and
            // paragraph in this section that a compensating control covers, and CCWFootNote later
            // explains it.
            Run theFootnoteRun = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
            theFootnoteRun.VerticalAlignment = VerticalAlignment.Superscript;
            
            // The introduction is four runs, so that only the words naming the colours are
            // coloured. "RED BOLD" is bold and red, while "RED" is only red, which matches how the
            // table cells are styled below.
            Paragraph theParagraph = new Paragraph();

            Run theRun1 = new Run(_getstring(category, "S187", "The following lists web applications that are visible on public networks. Unsecure or unauthenticated applications are noted in "));
            Run theRun2 = OfficeWordAPIUtil.CreateRunColor(_getstring(category, "S188", "RED BOLD"), true, false, false, "red");
            Run theRun3 = new Run(_getstring(category, "S189", ". If we were unable to make a determination, that is also noted and the entry appears in "));
            Run theRun4 = OfficeWordAPIUtil.CreateRunColor(_getstring(category, "S190", "RED"), false, false, false, "red");

            theParagraph.Add(theRun1);
            theParagraph.Add(theRun2);
            theParagraph.Add(theRun3);
            theParagraph.Add(theRun4);
            theParagraph.Add(periodRun);
            doc.Body.Add(theParagraph);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Relative widths of the three columns, adding up to 100: URL, protocol and
            // authentication.
            var colW = new []{34, 33, 33 };
            var moderntable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var headerTexts = new[]
            {
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S222", "Web Application (URL)"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S223", "Is Protocol Secure"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S224", "Is Authenticated"), HorizontalAlignmentType.Left, true, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headerTexts, colW, "center", moderntable);

            var ISOComplianceQuestionnaire_14_Securing_Apps = surveyHelper.ISOComplianceQuestionnaire_14_Securing_Apps();
            // With no web applications a single placeholder row is written, so the table never
            // appears with only its header.
            if (ISOComplianceQuestionnaire_14_Securing_Apps.Count == 0)
            {
                Row row = new Row();
                Cell cell = new Cell();
                {
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S225", "No entries."), HorizontalAlignmentType.Left, false, true, false));
                    // GridSpan 3 lets the one "No entries." cell cover all three header columns.
                    cell.GridSpan = 3;
                    row.Add(cell);
                    ReportModernUtil.AddRowToTableReportModernization(moderntable, row);
                }
            }
            else
            {
                foreach (SecuringApps app in ISOComplianceQuestionnaire_14_Securing_Apps)
                {
                    Row row = new Row();
                    Cell URL_cell = new Cell();
                    Cell Protocol_cell = new Cell();
                    Cell Authentication_cell = new Cell();

                    // Each answer gets one of three styles. An answer equal to the localized "no"
                    // after lower-casing is bold red. "cannot determine" is plain red. Anything
                    // else is plain. For example, "No" becomes "no" and is shown bold red, which
                    // matches the "RED BOLD" legend above.
                    if (app.Protocol.ToLower() == _getstring(category, "S319", "no"))
                        Protocol_cell.Add(OfficeWordAPIUtil.CreateParagraph(app.Protocol, HorizontalAlignmentType.Left, true, false, false, "red"));
                    else if (app.Protocol.ToLower() == "cannot determine")
                        Protocol_cell.Add(OfficeWordAPIUtil.CreateParagraph(app.Protocol, HorizontalAlignmentType.Left, false, false, false, "red"));
                    else
                        Protocol_cell.Add(OfficeWordAPIUtil.CreateParagraph(app.Protocol, HorizontalAlignmentType.Left, false, false, false));

                    // Same three-way styling as the protocol cell, applied to the authentication
                    // answer.
                    if (app.IsAuthenticated.ToLower() == _getstring(category, "S319", "no"))
                        Authentication_cell.Add(OfficeWordAPIUtil.CreateParagraph(app.IsAuthenticated, HorizontalAlignmentType.Left, true, false, false, "red"));
                    else if (app.IsAuthenticated.ToLower() == "cannot determine")
                        Authentication_cell.Add(OfficeWordAPIUtil.CreateParagraph(app.IsAuthenticated, HorizontalAlignmentType.Left, false, false, false, "red"));
                    else
                        Authentication_cell.Add(OfficeWordAPIUtil.CreateParagraph(app.IsAuthenticated, HorizontalAlignmentType.Left, false, false, false));

                    //If its CCW resolved
                    if (CCWResolved && CCW.Any(x => x.issueText == app.URL && x.resolved))
                    {
                        // This row is covered by a compensating control. That needs the list to
                        // count as resolved and also one entry whose issue text equals this URL
                        // exactly and is marked resolved. The URL is then bold and in the ccw
                        // colour instead of plain.
                        Paragraph p = new Paragraph();

                        var run = OfficeWordAPIUtil.CreateRun(app.URL, true, false, false);
                        
                        p.Add(run);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p, new Independentsoft.Office.Word.RunContentColor(
                            OfficeWordAPIUtil.SetColor("ccw")));
                        URL_cell.Add(p);

                        //Add compensating control footnote
                        if (Authentication_cell.Content[0] is Paragraph)
                        {
                            // The asterisk is added to the first paragraph of the authentication
                            // cell. Its Content[0] is always the paragraph created just above, so
                            // the check passes and the marker sits after the answer.
                            Paragraph theParagraph1 = Authentication_cell.Content[0] as Paragraph;
                            theParagraph1.Add(theFootnoteRun);
                        }

                        // Both answer cells are recoloured to ccw. This replaces the red or
                        // default colour set above, so a covered "no" no longer reads as an open
                        // finding.
                        OfficeWordAPIUtil.SetCellTextColor(Protocol_cell, "ccw");
                        OfficeWordAPIUtil.SetCellTextColor(Authentication_cell, "ccw");
                    }
                    else
                    {
                        // Rows without a resolved compensating control keep a plain, non-bold URL.
                        URL_cell.Add(OfficeWordAPIUtil.CreateParagraph(app.URL, HorizontalAlignmentType.Left, false, false, false));
                    }

                    row.Add(URL_cell);
                    row.Add(Protocol_cell);
                    row.Add(Authentication_cell);

                    ReportModernUtil.AddRowToTableReportModernization(moderntable, row);
                }
            }

            // The table is added to the body only after every row is built. Paragraphs added
            // before this point appear above it.
            doc.Body.Add(moderntable);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The list of mitigations and its footnote appear only when the list for this category
            // counts as resolved. Each entry is one paragraph with the issue text in bold, a
            // colon, then the mitigation, all in black.
            if (CCWResolved)
            {
                OfficeWordAPIUtil.AddParagraph(doc,  _getstring(category, "S396", "Compensating Control"),
                    HorizontalAlignmentType.Left, false, false, true, "black", true);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (var item in CCW)
                {
                    if (item.resolved)
                    {
                        var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                        var left = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true, false, false);
                        left.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        var right = OfficeWordAPIUtil.CreateRun(item.mitigation, false, false, false);
                        right.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        p.Add(left);
                        p.Add(right);
                        doc.Body.Add(p);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Explains the asterisk used in the table above, and names the category it belongs
                // to.
                doc.Body.Add(CCWFootNote(1, _getstring(category, "S449", "System Acquisition, Development And Maintenance")));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            AddPara(doc, _getstring(category, "S191", "The list of open ports discovered during an external scan of the network are documented below along with their business justification."));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            string TITLE_EXTERNALPORTUSEWORKSHEET = GdprConstants.TITLE_EXTERNALPORTUSEWORKSHEET;
            // Two more compensating-control lists apply to the port tables. Business-justification
            // entries recolour column 1 of a port row. Security-feature entries recolour column 3.
            var TITLE_EXTERNALPORTUSEWORKSHEET_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "BUSINESS JUSTIFICATION FOR EXTERNAL PORT MISSING");
            var TITLE_EXTERNALPORTUSEWORKSHEET_CCWResolved = GDPRCCWHelper.GDPR_Resovled(TITLE_EXTERNALPORTUSEWORKSHEET_CCW);

            var GDPR_SECURITYFEATURES_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "SECURITY FEATURES NOT DOCUMENTED");
            var GDPR_SECURITYFEATURES_CCWResolved = GDPRCCWHelper.GDPR_Resovled(GDPR_SECURITYFEATURES_CCW);

            // The four summary messages are resolved up front. Which of them are printed depends
            // on the flags that the port tables set.
            string NEEDS_IMMIDIATE = _getstring(category, "S306",
                "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately attention is required.");
            string CONFIRMED_COMPLIANCE = _getstring(category, "S307",
                "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");

            string SECUIREU_IMMIDIATE = _getstring(category, "S308",
                "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately attention is required.");
            string SECUIREU_OVERIDE = _getstring(category, "S309",
                "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");

            // Only the first survey with the worksheet title is used. Each of its categories
            // becomes one table.
            var surveyUsedPorts = SurveyHelper.GetFirstSurveyWithTitle(surveys, TITLE_EXTERNALPORTUSEWORKSHEET);

            // The flags are shared by all categories, since the same variables are passed by ref
            // into every ComplianceHelper call. needsRedBold starts true and usesInsecurePorts and
            // hasInsecurePortConcerns start false. Their final values after all tables choose the
            // summary paragraphs below.
            bool needsRedBold = true;
            bool usesInsecurePorts = false;
            bool hasInsecurePortConcerns = false;
            for (var usedPortsIndex = 0; usedPortsIndex < surveyUsedPorts.Categories.Count; usedPortsIndex++)
            {
                var externalPorts = surveyUsedPorts.Categories[usedPortsIndex];
                bool madeRed = false;

                // An empty paragraph separates consecutive tables, but not before the first one.
                if (usedPortsIndex != 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                Table table;
                // The two builders differ only in table style. Both add rows for one category and
                // update the same three flags.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    table = ComplianceHelper.AddGDPRExternalIpTableReportModernization(doc, externalPorts, ref needsRedBold, ref usesInsecurePorts, ref hasInsecurePortConcerns);
                }
                else
                {
                    table = ComplianceHelper.AddGDPRExternalIpTable(doc, externalPorts, ref needsRedBold, ref usesInsecurePorts, ref hasInsecurePortConcerns);
                }

                // Every row, header included, is checked against both lists. Each row is assumed
                // to start with a cell whose first paragraph begins with a run holding the port
                // text.
                foreach (Row r in table.Content)
                {
                    // Reset for each row, so one covered row does not restyle the rows after it.
                    madeRed = false;

                    var cell = (Cell) r.Content[0];
                    var p = (Paragraph)cell.Content[0];
                    var run = (Run)p.Content[0];

                    foreach (var con in run.GetContentElements())
                    {
                        if (con is Text)
                        {
                            Text tt = (Text)con;
                            string cellText = tt.Value;

                            //If its CCW resolved
                            if (TITLE_EXTERNALPORTUSEWORKSHEET_CCWResolved && TITLE_EXTERNALPORTUSEWORKSHEET_CCW.Any(x => x.issueText == externalPorts.Name + " (Port: " + cellText + ")"))
                            {
                                // The key is the category name plus the port text. For example,
                                // category "Firewall" and cell text "443" give "Firewall (Port:
                                // 443)". Unlike the URL check, the entry's own resolved flag is
                                // not tested here, only the list-level flag.
                                OfficeWordAPIUtil.SetCellTextColor(((Cell)r.Content[1]), "ccw");
                                madeRed = true;
                            }
                            if (GDPR_SECURITYFEATURES_CCWResolved && GDPR_SECURITYFEATURES_CCW.Any(x => x.issueText == externalPorts.Name + " (Port: " + cellText + ")"))
                            {
                                // A security-features match recolours the fourth column. A row can
                                // match both lists and get both columns recoloured.
                                OfficeWordAPIUtil.SetCellTextColor(((Cell)r.Content[3]), "ccw");
                                madeRed = true;
                            }

                            if (madeRed)
                            {
                                // The port cell's first paragraph is replaced by a bold copy in
                                // the ccw colour that ends with the shared asterisk. Any other
                                // content in that cell is kept.
                                Paragraph p1 = new Paragraph();
                                var run1 = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);
                                p1.Add(run1);
                                //add footnote
                                p1.Add(theFootnoteRun); 
                                OfficeWordAPIUtil.ChangeParagraphTextColor(p1, new Independentsoft.Office.Word.RunContentColor(
                                    OfficeWordAPIUtil.SetColor("ccw")));
                                cell.Content[0] = p1;
                            }  
                        }
                    }
                }
                // The table is added only after its rows are restyled, so the recolouring shows in
                // the output.
                doc.Body.Add(table);
            }

            // Printed when any category reported insecure port use. It is shown in ccw with an
            // asterisk if at least one business-justification entry is resolved, and in red
            // otherwise.
            if (usesInsecurePorts)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                var paraNeedsImm = OfficeWordAPIUtil.CreateParagraph(NEEDS_IMMIDIATE,
                    HorizontalAlignmentType.Left);
                if (TITLE_EXTERNALPORTUSEWORKSHEET_CCWResolved && TITLE_EXTERNALPORTUSEWORKSHEET_CCW.Exists(x => x.resolved))
                {
                    paraNeedsImm.Add(theFootnoteRun);
                    OfficeWordAPIUtil.SetParagraphTextColor(paraNeedsImm, "ccw");
                    doc.Body.Add(paraNeedsImm);
                }
                else
                {
                    OfficeWordAPIUtil.SetParagraphTextColor(paraNeedsImm, "red");
                    doc.Body.Add(paraNeedsImm);
                }
            }

            // needsRedBold still true after all tables prints the confirmed-compliance statement
            // in bold. When a table cleared it, the security-features warning is printed instead,
            // styled ccw or red by the same rule as the message above.
            if (needsRedBold)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, CONFIRMED_COMPLIANCE, HorizontalAlignmentType.Left, true);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                var parSecuireImm = OfficeWordAPIUtil.CreateParagraph(SECUIREU_IMMIDIATE,
                    HorizontalAlignmentType.Left);
                if (GDPR_SECURITYFEATURES_CCWResolved && GDPR_SECURITYFEATURES_CCW.Exists(x => x.resolved))
                {
                    parSecuireImm.Add(theFootnoteRun);
                    OfficeWordAPIUtil.SetParagraphTextColor(parSecuireImm, "ccw");
                    doc.Body.Add(parSecuireImm);
                }
                else
                {
                    OfficeWordAPIUtil.SetParagraphTextColor(parSecuireImm, "red");
                    doc.Body.Add(parSecuireImm);
                }
            }

            // The insecure-services statement is added only when a port concern was noted and
            // needsRedBold stayed true. In that case it follows the confirmed-compliance
            // paragraph.
            if (hasInsecurePortConcerns && needsRedBold)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, SECUIREU_OVERIDE, HorizontalAlignmentType.Left, true);
            }

            // One "Compensating Control" heading covers both port lists. Each list then prints its
            // resolved entries and its own footnote only when that list's flag is set.
            if (TITLE_EXTERNALPORTUSEWORKSHEET_CCWResolved | GDPR_SECURITYFEATURES_CCWResolved)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc,2);
                OfficeWordAPIUtil.AddParagraph(doc, _getstring(category, "S396", "Compensating Control"),
                    HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                if (TITLE_EXTERNALPORTUSEWORKSHEET_CCWResolved)
                {
                    foreach (var item in TITLE_EXTERNALPORTUSEWORKSHEET_CCW)
                    {
                        if (item.resolved)
                        {
                            var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                            var left = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true, false, false);
                            left.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            var right = OfficeWordAPIUtil.CreateRun(item.mitigation, false, false, false);
                            right.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            p.Add(left);
                            p.Add(right);
                            doc.Body.Add(p);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // The footnote names the business-justification category. It is printed right
                    // after that list's entries and before the security-features list.
                    doc.Body.Add(CCWFootNote(1, _getstring(category, "S450", "Business Justification for External Port Missing")));

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (GDPR_SECURITYFEATURES_CCWResolved)
                {
                    foreach (var item in GDPR_SECURITYFEATURES_CCW)
                    {
                        if (item.resolved)
                        {
                            var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                            var left = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true, false, false);
                            left.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            var right = OfficeWordAPIUtil.CreateRun(item.mitigation, false, false, false);
                            right.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            p.Add(left);
                            p.Add(right);
                            doc.Body.Add(p);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // The same layout is used for the security-features list and its footnote.
                    doc.Body.Add(CCWFootNote(1, _getstring(category, "S451", "Security Features Not Documented")));

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Plain, left-aligned body paragraph.
        /// </summary>
        public static void AddPara(WordDocument doc, string text) =>
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);

        public static void AddParaItalics(WordDocument doc, string text) =>
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);

        /// <summary>
        /// Same as AddPara, but written through AddParagraphRed.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text) =>
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Subsection titles use the document's "Heading 2" style, while the section title uses
        /// "Heading 1".
        /// </summary>
        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Applies the shared red colour and sets Bold explicitly to ExtendedBoolean.False. It
        /// changes the run passed in and returns that same instance, so the call can be used
        /// inline.
        /// </summary>
        public static Run RedBoldOn(Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.False;
            return theRun;
        }

        /// <summary>
        /// Applies the shared underline setting to the run and returns the same instance.
        /// </summary>
        public static Run UnderlineOn(Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }


        /// <summary>
        /// Builds one shaded paragraph holding every string as its own run. The countdown adds a
        /// line break after each run except the last. For example, with three strings count goes 2,
        /// 1, 0, so only the first two runs end in a break. An empty list gives a shaded paragraph
        /// with no text.
        /// </summary>
        public static Paragraph CreateBorderParagraph(List<string> evidenceCode)
        {
            Paragraph theParagraph = new Paragraph();

            int count = evidenceCode.Count;
            foreach (string t in evidenceCode)
            {
                count--;
                Run theRun = new Run(t);
                theRun.Bold = ExtendedBoolean.False;
                if (count > 0) theRun.AddCarriageReturn();

                theParagraph.Add(theRun);
            }

            // Colour, shading and spacing are applied after all runs are added, so the colour
            // change reaches every run. The space after the box is twice the space before it.
            OfficeWordAPIUtil.ChangeParagraphTextColor(theParagraph, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("")));
            Independentsoft.Office.Word.ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.ClearText;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            theParagraph.Shading = shading;

            theParagraph.Spacing = new Independentsoft.Office.Word.Spacing();
            theParagraph.Spacing.Before = 120;
            theParagraph.Spacing.After = 240;

            return theParagraph;
        }


        /// <summary>
        /// Formats a two-level section number with a trailing space. For example, NumDots(17, 1)
        /// returns "17.1 ".
        /// </summary>
        public static string NumDots(int count, int subCount)
        {
            return count.ToString() + "." + subCount.ToString() + " ";
        }
    }
}
