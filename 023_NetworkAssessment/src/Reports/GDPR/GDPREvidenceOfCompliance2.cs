/*
 * Builds the GDPR evidence-of-compliance report as a Word document with the Independentsoft Office
 * Word API and returns it as bytes. GenerateDocumentBytes sets up a portrait section, the styles,
 * the headers and footers and a cover table. It then builds one GDPRSurveyHelper from the surveys
 * and scan data and calls the section writers in a fixed order, each appending to doc.Body. Each
 * section shown opens with a bookmark, a numbered Heading 1 and a bordered citation paragraph, and
 * ends with a page break. The static style and red-run fields are reassigned on every call, so
 * concurrent generations share them.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Hyperlinks;
using Independentsoft.Office.Word.Media;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Passed as the category argument of every IL8NHelper._getstring call in this class, so
        /// changing it changes which group every localized string is looked up in.
        /// </summary>
        public const string category = "GDPR Evidence Of Compliance";
        /// <summary>
        /// Reassigned at the start of each GenerateDocumentBytes call; being static, it is shared
        /// by every caller of this class.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        /// <summary>
        /// Stays null until GenerateDocumentBytes creates the red color, so anything reading it
        /// before the first generation sees null.
        /// </summary>
        public static RunContentColor redRunContentColor = null;
        /// <summary>
        /// One static Run instance shared across calls; its color and bold setting are overwritten
        /// during every generation rather than at construction.
        /// </summary>
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// Produces the complete report as a byte array. Setup runs outside the try block, so a
        /// failure there propagates to the caller. A failure while writing sections is logged and
        /// still yields the document built so far.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessmentModel data, List<Survey.Model.Survey> surveys, AssessmentData s3dbData, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, string[] savedServices)
        {
            // The document is saved into this stream, and its contents are returned through
            // ToArray at the end.
            MemoryStream ms = new MemoryStream();
            System.Globalization.CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            // Forced to portrait whatever the caller's style held, before the portrait page size
            // is read for the section.
            _reportStyle.IsLandscape = false;


            var officeWordAPIUtil = new OfficeWordAPIUtil(theme);
            var chartsAndGraphs = new ChartsAndGraphs(theme);

            Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
            PageMargins margin = OfficeWordAPIUtil.Margins;
            Section sectionPortrait = new Section();
            sectionPortrait.PageMargins = margin;

            // Converts the style's portrait size to the library's PageSize type, since the section
            // only accepts that type.
            sectionPortrait.PageSize = (Independentsoft.Office.Word.Sections.PageSize)_reportStyle.GetPortraitPageSize();

            // The single section carries the margins and page size for the whole body, so every
            // section writer inherits portrait layout.
            doc.Body.Section = sectionPortrait;

            // The style set is replaced before any content is added, so later paragraphs are
            // written against these definitions.
            doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

            // Must run before any AddListParagraph call, since the bullet lists in ApplicableLaw
            // and PrinciplesRelating use list formatting.
            OfficeWordAPIUtil.CreateListStyle(doc);

            //header text
            string headerText = IL8NHelper._getstring(category, "S381", "Evidence of Compliance");
            // Set before SetHeadersAndFootersReportModernization so that the headers it builds use
            // this padding.
            _reportStyle.HeaderPadding = 80;
            string firstTitle = headerText;
            string secondTitle = IL8NHelper._getstring(category, "S1", "GDPR ASSESSMENT");
            _reportStyle.SetHeadersAndFootersReportModernization(doc, firstTitle, secondTitle, reportStyle, theme, "");

            //writing header
            _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S2", "GDPR Assessment") , headerText };

            // The cover comes first. The page break after it makes the table of contents start on
            // a fresh page.
            _reportStyle.AddCoverTable(doc);

            /////////////////////////////////////////////////
            OfficeWordAPIUtil.AddPageBreak(doc);

            // Recreated on each call and then applied to the shared period run, so that run always
            // carries the current theme's red.
            redRunContentColor = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
            periodRedBoldRun.Color = redRunContentColor;
            periodRedBoldRun.Bold = ExtendedBoolean.False;

            //////////////////////////////////////////////////
            // If set to true, spelling and grammar checkers will be turned off for the entire document.
            doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
            doc.Settings.HideSpellingErrors = ExtendedBoolean.False;
            // Marks spelling and grammar as already checked ("Clean"), so Word does not flag
            // existing text as unchecked when the file opens.
            doc.Settings.ProofState = new ProofState() { GrammaticalCheckingState = ProofStateType.Clean, SpellCheckingState = ProofStateType.Clean };

            GDPRSurveyHelper surveyHelper;
            try
            {
                // The helper is built once and passed to every section, so all sections read the
                // same parsed survey answers and compensating-control data.
                surveyHelper = new GDPRSurveyHelper(surveys, securityData, s3dbData, internalScanList, externalScansList, false);
                // The call order is the order the sections appear in the document. It must match
                // the hard-coded "1 - ", "2 - " … prefixes in the section headings.
                TableOfContents(doc,surveyHelper);
                ApplicableLaw(doc, surveyHelper);
                DataProtectionOfficer(doc, surveyHelper);
                RepresentativeOfController(doc, surveyHelper);
                PrinciplesRelating(doc, surveyHelper);
                PersonalData(doc, surveyHelper, s3dbData);
                ChildConsent(doc, surveyHelper);
                SpecialCategories(doc, surveyHelper);
                PolicyReview(doc, surveyHelper);
                Processor(doc, surveyHelper);
                ImplementationOfControls(doc, surveyHelper, reportStyle, savedServices);
                SecurityPolicies(doc, surveyHelper);
                OrganisationOfInformation(doc, surveyHelper);
                UserAccess(doc, surveyHelper, s3dbData, securityData, surveys, savedServices);
                Security(doc, surveyHelper, securityData);
                OperationsSecurity(doc, surveyHelper, s3dbData, securityData, internalScanList, externalScansList, surveys, savedServices);
                CommunicationSecurity(doc, surveyHelper, s3dbData);
                SystemAcquisition(doc, surveyHelper, surveys);


                // Reached only when every section finished without throwing.
                doc.Save(ms);
            }
            catch (Exception e)
            {
                // Saves whatever was appended before the exception, then logs it without
                // rethrowing. The caller receives a partial document, for example only the cover
                // if the helper constructor failed. If Save itself throws here, that exception
                // escapes.
                doc.Save(ms);
                ReportLogger.Log("Error generating document: " + e.ToString());
            }

            // ToArray copies the stream's full contents regardless of its current position.
            return ms.ToArray();
        }

        /// <summary>
        /// Writes section 1, listing the applicable laws taken from the ISO compliance
        /// questionnaire, with GDPR always placed first.
        /// </summary>
        public static void ApplicableLaw(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("ApplicableLaw", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S5", "APPLICABLE LAW"),"Heading 1");
            List<string> issueList = new List<string>() { IL8NHelper._getstring(category, "S6", "ISO 27001 (18.1.1): Identification of applicable legislation and contractual requirements") };
            doc.Body.Add(CreateBorderParagraph(issueList));
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "We have identified the following laws, regulations and standards as being applicable to our business."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "These include:"), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // May return null, in which case only the surrounding text is written and no bulleted
            // laws appear, not even GDPR.
            var applicableLaws = surveyHelper.ISOComplianceQuestionnaire_18Topic();
            if (applicableLaws != null)
            {
                // Inserts into the list the helper returned. For example, ["ISO 27001", "PCI DSS"]
                // becomes ["GDPR", "ISO 27001", "PCI DSS"], giving three level-0 bullets.
                applicableLaws.Insert(0, IL8NHelper._getstring(category, "S204", "EU General Data Protection Regulation (GDPR)"));
                foreach (string p in applicableLaws)
                {
                    OfficeWordAPIUtil.AddListParagraph(doc, p, 0, false, "", false, false, false);
                }
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "This document is designed to provide evidence of compliance specifically as it relates to GDPR through the implementation of controls ISO 27001-2013 where applicable.  This document should be reviewed and kept for compliance purposes."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 2, naming the designated DPO and their contact details, with red prompts
        /// where the questionnaire left them blank.
        /// </summary>
        public static void DataProtectionOfficer(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("DataProtectionOfficer", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S11", "DATA PROTECTION OFFICER"), "Heading 1");
            var issueList = new List<string>() { IL8NHelper._getstring(category, "S12", "GDPR - Chapter 4 Article 37:  Designation of the data protection officer") };
            doc.Body.Add(CreateBorderParagraph(issueList));
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Read by the keys "DPO Name" and "DPO Contact" below, so the helper's result must
            // contain both.
            var v = surveyHelper.GDPRComplianceQuestionnaire_Data_Protection_Officer();
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "This organisation has designated: "), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A null or empty name prints a red request to complete the questionnaire instead of a
            // name. A whitespace-only name passes this check and prints as a blank indented line.
            if (!string.IsNullOrEmpty(v["DPO Name"]))
            {
                OfficeWordAPIUtil.AddParagraph(doc, "\t" + v["DPO Name"], HorizontalAlignmentType.Justify, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8NHelper._getstring(category, "S368", "Please fill out the GDPR Compliance Questionnaire"), HorizontalAlignmentType.Justify, false, false, false, "red", false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "This person can be contacted at:"), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (!string.IsNullOrEmpty(v["DPO Contact"]))
            {
                // Splits the multi-line contact into one tab-indented paragraph per line. For
                // example, "Main St 1\nBerlin" gives two paragraphs.
                List<string> add = v["DPO Contact"].Split(new[] { '\n' }).ToList();
                foreach (string p in add)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, "\t" + p, HorizontalAlignmentType.Justify, false, false, false);
                }
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8NHelper._getstring(category, "S368", "Please fill out the GDPR Compliance Questionnaire"), HorizontalAlignmentType.Justify, false, false, false, "red", false);
            }
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 3. EU organisations get one sentence. Others get the representative's
        /// details or, if those are blank, any compensating control recorded for the missing
        /// representative.
        /// </summary>
        public static void RepresentativeOfController(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("RepresentativeOfController", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "3 - " + IL8NHelper._getstring(category, "S16", "REPRESENTATIVE OF CONTROLLER OR PROCESSORS NOT ESTABLISHED IN THE UNION"), "Heading 1");
            var issueList = new List<string>() { IL8NHelper._getstring(category, "S17", "GDPR - Chapter 4 Article 27:  Representative of controller or processors not established in the union") };
            doc.Body.Add(CreateBorderParagraph(issueList));
            // When this returns true, the representative questionnaire topic and compensating
            // controls are never consulted.
            if (surveyHelper.Check_GDPRComplianceQuestionnaire_IsEU())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "Our organisation is established in the European Union."), HorizontalAlignmentType.Justify, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S19", "Our organisation is not established in the European Union.  We have designated the following EU representative as required by GDPR:"), HorizontalAlignmentType.Justify, false, false, false);
                var Topic = surveyHelper.GDPRComplianceQuestionnaire_EURepresentativeTopic();
                // Uses IsNullOrWhiteSpace, so a response of only spaces or newlines is treated as
                // missing and falls through to the compensating-control path.
                if (!string.IsNullOrWhiteSpace(Topic.Response))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    List<string> v = Topic.Response.Split(new[] { '\n' }).ToList();
                    foreach (string p in v)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, "\t" + p, HorizontalAlignmentType.Justify, false, false, false);
                    }
                }
                else
                {
                    // Looks up compensating-control entries for this issue text in the helper's
                    // Compensating data.
                    var gqResolved = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "DESIGNATED EU REPRESENTATIVE NOT PROVIDED");
                    var gqRes = GDPRCCWHelper.GDPR_Resovled(gqResolved);
                    // If GDPR_Resovled returns false, nothing follows the introductory sentence.
                    // The section then ends with no representative details and no red warning.
                    if (gqRes)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Justify, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Prints the mitigation of every entry returned for the issue, each
                        // followed by a blank line, without checking each entry's resolved flag.
                        foreach (var mitigation in gqResolved)
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, mitigation.mitigation, HorizontalAlignmentType.Justify, false, false, false, "black", true);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }
                        // The footnote marker is fixed at 1 and names the issue the compensating
                        // control covers.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S452", "Designated EU Representative Not Provided")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
            }
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 4 in one of three forms. If all principles are agreed, it writes a single
        /// sentence. If every compensating-control worksheet is filled, it writes a sentence
        /// pointing to the worksheet. Otherwise it writes a colored list of non-compliant
        /// principles, followed by the compensating controls when the issue is resolved.
        /// </summary>
        public static void PrinciplesRelating(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("PrinciplesRelating", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "4 - " + IL8NHelper._getstring(category, "S20", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"), "Heading 1");
            var issueList = new List<string>() { IL8NHelper._getstring(category, "S21", "GDPR - Chapter 2 Article 5:  Principles relating to processing of personal data") };
            doc.Body.Add(CreateBorderParagraph(issueList));
            if (surveyHelper.Check_GDPRComplianceQuestionaire_Priniciples())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S22", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5."), HorizontalAlignmentType.Justify, false, false, false);
            }
            else
            {
                bool allCCWFilled = surveyHelper.Check_GDPRComplianceQuestionaire_PriniciplesHasCCWAllFilled();
                if (allCCWFilled)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S23", "Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in (GDPR Chapter 2 Article 5) with some exceptions noted in the Compensating Control Worksheet."), HorizontalAlignmentType.Justify, false, false, false);
                }
                else
                {
                    // Created but held back from the body until its color and optional asterisk
                    // are chosen from the resolution result below.
                    Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Our organisation has reviewed the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5 and does not believe we adhere the following principles:"), HorizontalAlignmentType.Justify, true);
                    var priniciplesCCWO = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "NON-COMPLIANCE WITH PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA");
                    var priniciplesRes = GDPRCCWHelper.GDPR_Resovled(priniciplesCCWO);
                    // A bold superscript " *" marking text covered by a compensating control. This
                    // one Run object is appended both to the intro paragraph and to every resolved
                    // list item.
                    Run aster = OfficeWordAPIUtil.CreateRun(" *", true);
                    aster.VerticalAlignment = VerticalAlignment.SuperScript;
                    // An unresolved issue turns the whole introduction red. A resolved one adds
                    // the asterisk and uses the "ccw" color instead.
                    if (!priniciplesRes)
                    {
                        OfficeWordAPIUtil.SetParagraphTextColor(p, "red");
                        doc.Body.Add(p);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                    {
                        p.Add(aster);
                        OfficeWordAPIUtil.SetParagraphTextColor(p, "ccw");
                        doc.Body.Add(p);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    // First pass: each issue text is translated by RiskTreatment.Translations.
                    // Resolved issues become "ccw" bullets with the asterisk and unresolved ones
                    // become red bullets, so a reader can tell which principles are covered.
                    foreach (var c in priniciplesCCWO)
                    {
                        var tema = RiskTreatment.Translations(c.issueText);
                        if (c.resolved)
                        {
                            Paragraph ccwResolvedPara = new Paragraph();
                            Run ccwResolvedRun = OfficeWordAPIUtil.CreateRun(tema);
                            ccwResolvedPara.Add(ccwResolvedRun);
                            ccwResolvedPara.Add(aster);
                            OfficeWordAPIUtil.AddListParagraph(doc, ccwResolvedPara, 0, "ccw");
                        }
                        else
                            OfficeWordAPIUtil.AddListParagraph(doc, tema, 0, false, "red", false, false, false);
                    }
                    // Second pass, only when the overall result is resolved. It lists each
                    // resolved issue as bold "principle: " followed by its mitigation in black.
                    // Unresolved entries are skipped here even though they appeared in the bullet
                    // list.
                    if (priniciplesRes)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Justify, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (var c in priniciplesCCWO)
                        {
                            if (c.resolved)
                            {
                                var tema = RiskTreatment.Translations(c.issueText);
                                Paragraph para1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "black");
                                // Color is set explicitly on both runs because the paragraph's own
                                // black color is not relied on to override run formatting.
                                Run run1 = OfficeWordAPIUtil.CreateRun(tema +": ", true);
                                run1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                Run run2 = OfficeWordAPIUtil.CreateRun(c.mitigation);
                                run2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                para1.Add(run1);
                                para1.Add(run2);
                                doc.Body.Add(para1);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Footnote 1 is reused here, as in section 3, because each section's
                        // footnote is independent.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S453", "Non-Compliance with Principles Relating to Processing of Personal Data")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
            }
            // Every path through the three branches reaches this break, so section 5 always starts
            // on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
