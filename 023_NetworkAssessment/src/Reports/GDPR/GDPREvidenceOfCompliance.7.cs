/*
 * Appends two numbered sections to a GDPR evidence-of-compliance Word report: section 16 on
 * communication security and section 17 on system acquisition. Every method writes straight into
 * the shared WordDocument body, so the order of calls is the order the content appears in the
 * report. Survey answers come from the GDPRSurveyHelper, and domain and device data come from the
 * assessment database. Compensating-control entries are picked out of surveyHelper.Compensating by
 * issue name. When one is resolved, it recolours the matching table cells to the "ccw" colour,
 * adds a superscript asterisk, and adds a "Compensating Control" list with a footnote after the
 * table.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Columns;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static NetworkAssessment.Survey.Builders.GDPR.GdprConstants;
namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance
    {
        /// <summary>
        /// Writes section 16. Subsection 16.1, on network controls and non-domain devices, is
        /// always written. Subsection 16.2, the per-domain OU listing, is written only when the
        /// survey is not for a workgroup. The method always ends with a page break, so whatever is
        /// appended next starts on a new page.
        /// </summary>
        public static void CommunicationSecurity(WordDocument doc, GDPRSurveyHelper surveyHelper, SQLite.Data.AssessmentData s3dbData)
        {
            // The bookmark goes in before the heading, so it marks the point in the body where the
            // section starts.
            OfficeWordAPIUtil.AddBookmark("CommunicationSecurity", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "16 - " + IL8NHelper._getstring(category, "S176", "COMMUNICATION SECURITY"), "Heading 1");
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("NetworkControls", doc);
            AddLightBlueTitle(doc, "16.1 - " + IL8NHelper._getstring(category, "S177", "NETWORK CONTROLS"));
            List<string> mandatesNetworkControls = new List<string>()
                {
                    IL8NHelper._getstring(category, "S178", "ISO 27001 (13.1.1f):  Network Controls"),
                };

            // CreateBorderParagraph gets the list of mandate strings, here one ISO reference, and
            // the whole block is added as a single body element.
            doc.Body.Add(CreateBorderParagraph(mandatesNetworkControls));
            AddPara(doc, IL8NHelper._getstring(category, "S179", "Systems on the network should be authenticated. The use of a domain environment allows authentication of computers through the Domain Controllers. The following systems were found outside the Active Directory domain and should be reviewed for authorisation."));
            AddEmptyPara(doc);

            AddPara(doc, IL8NHelper._getstring(category, "S180", "This section contains a listing of all devices which were not joined to a domain or workgroup."));
            // doc is passed by ref, so the helper is free to change the reference that the rest of
            // this method keeps appending to.
            ComplianceHelper.AddNonActiveDirectoryServersTable(ref doc, s3dbData, Survey.Model.Survey.InFormModule.GDPR);

            // The issue-name string is the key that selects the compensating entries.
            // GDPR_Resovled turns that list into one flag, and the flag gates the whole
            // "Compensating Control" block below.
            List<CCWResolved> OutboundComunication_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "OUTBOUND COMMUNICATION ALLOWED TO UNKNOWN SOURCE");
            bool OutboundComunication_CCW_Resolved = GDPRCCWHelper.GDPR_Resovled(OutboundComunication_CCW);

            if (OutboundComunication_CCW_Resolved) 
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Only entries whose resolved flag is set are printed. Each becomes one paragraph
                // made of a bold "issue text: " run followed by the plain mitigation run, with
                // both runs forced to black.
                foreach (CCWResolved c in OutboundComunication_CCW)
                {
                    if (c.resolved)
                    {
                        Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");

                        Independentsoft.Office.Word.Run issue_title = OfficeWordAPIUtil.CreateRun(c.issueText + ": ", true, false, false);
                        issue_title.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        Independentsoft.Office.Word.Run issue_response = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
                        issue_response.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        p.Add(issue_title);
                        p.Add(issue_response);

                        doc.Body.Add(p);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The footnote is added under the listed entries and labels them with this issue's
                // name.
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S448", "Outbound Communication Allowed To Unknown Source")));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // For a workgroup survey, 16.2 is skipped entirely, but the page break below still
            // runs.
            if (!surveyHelper.isWorkGroup )
            {
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                OfficeWordAPIUtil.AddBookmark("SegregationInNetworks", doc);
                AddLightBlueTitle(doc, "16.2 - " + IL8NHelper._getstring(category, "S181", "SEGREGATION IN NETWORKS"));
                List<string> mandatesSegregationInNetworks = new List<string>()
                {
                    IL8NHelper._getstring(category, "S182", "ISO 27001 (13.1.3):  Segregation in networks"),
                };

                doc.Body.Add(CreateBorderParagraph(mandatesSegregationInNetworks));
                AddPara(doc, IL8NHelper._getstring(category, "S183", "Organisational Units (OU) are used to divide users and computers into segment groups for purposes of applying access rights and security rules. The following is a list of the OU structure of the domains in our network along with a count and types of objects found in each."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
    
                // Every domain row from the database is listed, including ones flagged as
                // workgroups. Only the heading label changes between the two cases.
                List<SQLite.Data.SqlDomain> domains = s3dbData.GetDomains();
                foreach (SQLite.Data.SqlDomain d in domains)
                {
                    if (!d.IsWorkgroup)
                    {
                        // Each domain gets a Heading 4 line reading "Domain: name", followed by
                        // its OU list from AddOuList, with one blank paragraph before and after.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + d.Name, "Heading 4");
                    }
                    else
                    {
                        // Workgroup entries are labelled "Workgroup: name" but still go through
                        // the same AddOuList call.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + d.Name, "Heading 4");
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    ComplianceHelper.AddOuList(doc, s3dbData, d, Survey.Model.Survey.InFormModule.GDPR);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 17. It has three parts. First, a three-column table of public web
        /// applications, with insecure values shown in red and compensated values in the "ccw"
        /// colour. Second, one external-port table per category of the survey whose title is
        /// TITLE_EXTERNALPORTUSEWORKSHEET. Third, summary statements chosen by flags that the
        /// port-table helper sets. Unlike CommunicationSecurity, this method adds no page break at
        /// the end.
        /// </summary>
        public static void SystemAcquisition(WordDocument doc, GDPRSurveyHelper surveyHelper, List<Survey.Model.Survey> surveys)
        {
            OfficeWordAPIUtil.AddBookmark("SystemAcquisition", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "17 - " + IL8NHelper._getstring(category, "S184", "SYSTEM ACQUISITION"), "Heading 1");
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("ExternalApplicationSecurity", doc);
            AddLightBlueTitle(doc, "17.1 - " + IL8NHelper._getstring(category, "S185", "EXTERNAL APPLICATION SECURITY"));
            List<string> mandatesExternalApplicationSecurity = new List<string>()
                {
                    IL8NHelper._getstring(category, "S186", "ISO 27001 (14.1.2):  Securing application services on public networks"),
                };

            doc.Body.Add(CreateBorderParagraph(mandatesExternalApplicationSecurity));

            List<CCWResolved> ApplicationSecurity_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "SYSTEM ACQUISITION, DEVELOPMENT AND MAINTENANCE");
            bool ApplicationSecurity_CCW_Resolved = GDPRCCWHelper.GDPR_Resovled(ApplicationSecurity_CCW);

            // run1 is a single bold superscript " *" run object. It marks compensated items and is
            // added in several places: the authentication cell, port cells and summary paragraphs.
            Independentsoft.Office.Word.Run run1 = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
            run1.VerticalAlignment = VerticalAlignment.Superscript;

            // The intro sentence is built from separate runs so that the words "RED BOLD" and
            // "RED" appear in the styles they describe. periodRun closes the sentence.
            Independentsoft.Office.Word.Paragraph p1 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run run2 = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S187", "The following lists web applications that are visible on public networks. Unsecure or unauthenticated applications are noted in "));
            Independentsoft.Office.Word.Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S188", "RED BOLD"), true, false, false, "red");
            Independentsoft.Office.Word.Run run4 = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S189", ". If we were unable to make a determination, that is also noted and the entry appears in "));
            Independentsoft.Office.Word.Run run5 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S190", "RED"), false, false, false, "red");
            p1.Add(run2);
            p1.Add(run3);
            p1.Add(run4);
            p1.Add(run5);
            p1.Add(periodRun);
            doc.Body.Add(p1);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The three widths add up to 100 and split the URL, protocol and authentication
            // columns almost evenly.
            int[] metricWidths = new int[]
            {
                    34, 33, 33
            };

            Table basicInfoTable = OfficeWordAPIUtil.BasicTable();
            Independentsoft.Office.Word.Paragraph[] headerRow = new Independentsoft.Office.Word.Paragraph[3];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S222", "Web Application (URL)"), HorizontalAlignmentType.Left, true, false, false);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S223", "Is Protocol Secure"), HorizontalAlignmentType.Left, true, false, false);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S224", "Is Authenticated"), HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, metricWidths, "center", basicInfoTable);

            // If the questionnaire returns no applications, one italic "No entries." cell spanning
            // all three columns (GridSpan 3) goes under the header, so the table still has a body
            // row.
            List<SecuringApps> m_SecApp = surveyHelper.ISOComplianceQuestionnaire_14_Securing_Apps();
            if (m_SecApp.Count == 0)
            {
                Row r = new Row();
                Cell cell = new Cell();
                cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S225", "No entries."), HorizontalAlignmentType.Left, false, true, false));
                cell.GridSpan = 3;
                r.Add(cell);
                OfficeWordAPIUtil.AddRowToTable(basicInfoTable, r, 0);
            }
            else
            {
                foreach (SecuringApps app in m_SecApp)
                {
                    Row r = new Row();

                    Cell url = new Cell();
                    Cell result = new Cell();
                    Cell result2 = new Cell();

                    // The protocol value is lower-cased and compared with the localised "no". A
                    // match is bold red; the literal "cannot determine" is red but not bold; any
                    // other value is plain. For example, "No" becomes "no" and, with the default
                    // string, shows as bold red.
                    if (app.Protocol.ToLower() == IL8NHelper._getstring(category, "S319", "no"))
                        result.Add(OfficeWordAPIUtil.CreateParagraph(app.Protocol, HorizontalAlignmentType.Left, true, false, false, "red")); //[2] HORIZONTAL
                    else if (app.Protocol.ToLower() == "cannot determine")
                        result.Add(OfficeWordAPIUtil.CreateParagraph(app.Protocol, HorizontalAlignmentType.Left, false, false, false, "red")); //[2] HORIZONTAL
                    else
                        result.Add(OfficeWordAPIUtil.CreateParagraph(app.Protocol, HorizontalAlignmentType.Left, false, false, false)); //[2] HORIZONTAL

                    // The authentication column uses the same three-way rule as the protocol
                    // column, with the same localised "no".
                    if (app.IsAuthenticated.ToLower() == IL8NHelper._getstring(category, "S319", "no"))
                        result2.Add(OfficeWordAPIUtil.CreateParagraph(app.IsAuthenticated, HorizontalAlignmentType.Left, true, false, false, "red")); //[3] HORIZONTAL
                    else if (app.IsAuthenticated.ToLower() == "cannot determine")
                        result2.Add(OfficeWordAPIUtil.CreateParagraph(app.IsAuthenticated, HorizontalAlignmentType.Left, false, false, false, "red")); //[3] HORIZONTAL
                    else
                        result2.Add(OfficeWordAPIUtil.CreateParagraph(app.IsAuthenticated, HorizontalAlignmentType.Left, false, false, false)); //[3] HORIZONTAL

                    // An application counts as compensated only if some resolved entry's issue
                    // text equals its URL exactly. In that case the URL is bold in the "ccw"
                    // colour, the asterisk is added to the authentication cell, and both result
                    // cells are recoloured.
                    if (ApplicationSecurity_CCW_Resolved && ApplicationSecurity_CCW.Any(x => x.issueText == app.URL && x.resolved == true))
                    {
                        Independentsoft.Office.Word.Paragraph p2 = new Independentsoft.Office.Word.Paragraph();

                        Independentsoft.Office.Word.Run run11 = OfficeWordAPIUtil.CreateRun(app.URL, true, false, false);
                        p2.Add(run11);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p2, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                        url.Add(p2);

                        // result2 received exactly one paragraph above, so this type check passes.
                        // The asterisk run is then added to the end of that paragraph's text.
                        if (result2.Content[0] is Independentsoft.Office.Word.Paragraph)
                        {
                            Independentsoft.Office.Word.Paragraph resultP = (Independentsoft.Office.Word.Paragraph)result2.Content[0];
                            resultP.Add(run1);
                        }

                        // Recolouring the finished cells replaces the red or plain colour chosen
                        // above. This is why a compensated "no" shows in the "ccw" colour and not
                        // red.
                        OfficeWordAPIUtil.SetCellTextColor(result, "ccw");
                        OfficeWordAPIUtil.SetCellTextColor(result2, "ccw");
                    }
                    else
                    {
                        // Applications without a matching resolved entry get their URL as a plain,
                        // non-bold paragraph.
                        url.Add(OfficeWordAPIUtil.CreateParagraph(app.URL, HorizontalAlignmentType.Left, false, false , false)); //[1] HORIZONTAL
                    }

                    r.Add(url);

                    r.Add(result);
                    r.Add(result2);
                    OfficeWordAPIUtil.AddRowToTable(basicInfoTable, r, 0);
                }
            }
            // The table goes into the body only after all its rows are built, so it sits right
            // after the blank paragraph that followed the intro.
            doc.Body.Add(basicInfoTable);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // This is the same compensating-control listing as in 16.1, built from the
            // application-security entries, with that issue name in the footnote.
            if (ApplicationSecurity_CCW_Resolved)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (CCWResolved c in ApplicationSecurity_CCW)
                {
                    if (c.resolved)
                    {
                        Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");

                        Independentsoft.Office.Word.Run issue_title = OfficeWordAPIUtil.CreateRun(c.issueText + ": ", true, false, false);
                        issue_title.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        Independentsoft.Office.Word.Run issue_response = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
                        issue_response.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        p.Add(issue_title);
                        p.Add(issue_response);

                        doc.Body.Add(p);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S449", "System Acquisition, Development And Maintenance")));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            AddPara(doc, IL8NHelper._getstring(category, "S191", "The list of open ports discovered during an external scan of the network are documented below along with their business justification."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The loop below reads s.Categories without a null check, so the surveys list must
            // contain a survey with this title. GetFirstSurveyWithTitle returns the first one it
            // finds.
            string CategoryTitle = TITLE_EXTERNALPORTUSEWORKSHEET;
            // The entries in these two issue lists are matched against port rows. The key has the
            // form "category name (Port: cell text)".
            List<CCWResolved> BusinessJustification_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "BUSINESS JUSTIFICATION FOR EXTERNAL PORT MISSING");
            bool BusinessJustification_CCW_Resolved = GDPRCCWHelper.GDPR_Resovled(BusinessJustification_CCW);

            List<CCWResolved> SecurityFeatures_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "SECURITY FEATURES NOT DOCUMENTED");
            bool SecurityFeatures_CCW_Resolved = GDPRCCWHelper.GDPR_Resovled(SecurityFeatures_CCW);

            // text1 is used when propose ends up true. text2 or text3 is used depending on whether
            // CCW stays true. text4 is added only when mention and CCW are both true.
            string text1 = IL8NHelper._getstring(category, "S306", "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately attention is required.");
            string text2 = IL8NHelper._getstring(category, "S307", "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");
            string text3 = IL8NHelper._getstring(category, "S308", "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately attention is required.");
            string text4 = IL8NHelper._getstring(category, "S309", "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");
            Survey.Model.Survey s = SurveyHelper.GetFirstSurveyWithTitle(surveys, CategoryTitle);
            //Survey.Model.Survey s is the external port use worksheet.

            bool CCW = true;
            // The flags start as CCW true, propose false and mention false. Each call to
            // AddGDPRExternalIpTable can change them through ref, so their values after the last
            // category decide which summary paragraphs appear.
            bool propose = false;
            bool mention = false;
            for (int i = 0; i < s.Categories.Count; i++)
            {
                Category c = s.Categories[i];
                // A blank paragraph separates consecutive category tables, but none goes before
                // the first one.
                if (i != 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                    // The helper builds and returns the category's table. It is added to the body
                    // only after its rows are recoloured below.
                    Table t = ComplianceHelper.AddGDPRExternalIpTable(doc, c, ref CCW, ref propose, ref mention);
                    foreach (Row r in t.Content)
                    {
                        bool fail = false;
                        // The first cell of each row is expected to hold a paragraph whose first
                        // child is a run. These casts fail on any row with a different shape, and
                        // the header row goes through the same check.
                        Cell firstCell = (Cell)r.Content[0];
                        Independentsoft.Office.Word.Paragraph firstParagraph = (Independentsoft.Office.Word.Paragraph)firstCell.Content[0];
                        Independentsoft.Office.Word.Run firstRun = (Independentsoft.Office.Word.Run)firstParagraph.Content[0];

                        // Every Text element in that first run is taken as the port text for the
                        // row.
                        foreach (IContentElement contentElement in firstRun.GetContentElements())
                        {
                            if (contentElement is Text)
                            {
                                Text text = (Text)contentElement;
                                string cellText = text.Value;

                                // For example, category "Web" with cell text "443" gives the key
                                // "Web (Port: 443)". A business-justification entry with that
                                // exact issue text recolours cell 1. This test matches on issue
                                // text alone and does not check each entry's resolved flag.
                                if (BusinessJustification_CCW_Resolved && BusinessJustification_CCW.Any(x => x.issueText == (c.Name + " (Port: " + cellText + ")")))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)r.Content[1], "ccw");
                                    fail = true;
                                }

                                // A security-features entry with the same key recolours cell 3.
                                // Either match, or both, sets fail for the row.
                                if (SecurityFeatures_CCW_Resolved && SecurityFeatures_CCW.Any(x => x.issueText == (c.Name + " (Port: " + cellText + ")")))
                                {
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)r.Content[3], "ccw");
                                    fail = true;
                                }

                                // On a match, the first cell's paragraph is replaced by a new one
                                // holding the bold port text plus the asterisk, all in the "ccw"
                                // colour. Any other runs or formatting in the old paragraph are
                                // dropped.
                                if (fail)
                                {
                                    Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();
                                    Independentsoft.Office.Word.Run rTemp = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);

                                    p.Add(rTemp);
                                    p.Add(run1);
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    firstCell.Content[0] = p;
                                }
                            }
                        }
                    }

                    doc.Body.Add(t);
                
            }

            // text1 is written in the "ccw" colour with the asterisk when any
            // business-justification entry is resolved. Otherwise it is written in red.
            if (propose) // For Port
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(text1, HorizontalAlignmentType.Left, false, false, false);
                if (BusinessJustification_CCW_Resolved && BusinessJustification_CCW.Exists(x => x.resolved == true))
                {
                    p.Add(run1);
                    OfficeWordAPIUtil.SetParagraphTextColor(p, "ccw");
                    doc.Body.Add(p);
                }
                else
                {
                    OfficeWordAPIUtil.SetParagraphTextColor(p, "red");
                    doc.Body.Add(p);
                }
            }
        

            // If CCW is still true after all categories, the bold text2 confirmation is written.
            // If not, text3 is written, coloured by whether a resolved security-features entry
            // exists.
            if (CCW)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, text2, HorizontalAlignmentType.Left, true, false, false);

            }
            
            else
            {

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(text3, HorizontalAlignmentType.Left, false, false, false);
                if (SecurityFeatures_CCW_Resolved && SecurityFeatures_CCW.Exists(x => x.resolved == true))
                {
                    p.Add(run1);
                    OfficeWordAPIUtil.SetParagraphTextColor(p, "ccw");
                    doc.Body.Add(p);
                }
                else
                {
                    OfficeWordAPIUtil.SetParagraphTextColor(p, "red");
                    doc.Body.Add(p);
                }
            }

            // text4 follows text2 only when the helper has also set mention.
            if (mention && CCW)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, text4, HorizontalAlignmentType.Left, true, false, false);
            }

            // A single "Compensating Control" heading covers both issue lists. Each list then
            // prints its resolved entries and its own footnote, and one extra blank paragraph
            // closes the block.
            if (BusinessJustification_CCW_Resolved || SecurityFeatures_CCW_Resolved)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                if (BusinessJustification_CCW_Resolved)
                {
                    foreach (CCWResolved c in BusinessJustification_CCW)
                    {
                        if (c.resolved)
                        {
                            Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");

                            Independentsoft.Office.Word.Run issue_title = OfficeWordAPIUtil.CreateRun(c.issueText + ": ", true, false, false);
                            issue_title.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                            Independentsoft.Office.Word.Run issue_response = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
                            issue_response.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                            p.Add(issue_title);
                            p.Add(issue_response);

                            doc.Body.Add(p);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S450", "Business Justification for External Port Missing")));

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                if (SecurityFeatures_CCW_Resolved)
                {
                    foreach (CCWResolved c in SecurityFeatures_CCW)
                    {
                        if (c.resolved)
                        {
                            Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");

                            Independentsoft.Office.Word.Run issue_title = OfficeWordAPIUtil.CreateRun(c.issueText + ": ", true, false, false);
                            issue_title.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                            Independentsoft.Office.Word.Run issue_response = OfficeWordAPIUtil.CreateRun(c.mitigation, false, false, false);
                            issue_response.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                            p.Add(issue_title);
                            p.Add(issue_response);

                            doc.Body.Add(p);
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
        /// Adds text as a left-aligned paragraph with all three formatting flags off. This matches
        /// the plain body style used for non-header cells in this file.
        /// </summary>
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }
    }

}
