/*
 * Builds the GDPR policies-and-procedures Word document and returns it as a byte array.
 * GenerateDocumentBytes sets up the page, styles, header, footer and cover. It then writes a
 * linked contents list and calls the three section builders; the order of those calls is the order
 * of the body. Each section method appends headings and paragraphs to the one shared document
 * through the Add* helpers, and almost all text comes from IL8NHelper by category and key.
 * Headings get a bookmark whose id SurveyResults.GetBookmarkId derives from their text, and
 * TableOfContents links to ids computed the same way, so a heading and its contents entry must
 * resolve to identical text. The static fields are shared by every caller in the process, and each
 * call overwrites _reportStyle and the red run colour.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.CMMC;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.GDPR
{
    /// <summary>
    /// Every member is static, so the class is used without creating an instance, and all state
    /// lives in the static fields below rather than per document.
    /// </summary>
    public class GDPRPoliciesAndProcedures2
    {
        /// <summary>
        /// First argument of every IL8NHelper._getstring call in this class; together with an S-key
        /// it selects the text of one heading, label or paragraph.
        /// </summary>
        static string category = "GDPR Policies And Procedures";
        /// <summary>
        /// Null until the first GenerateDocumentBytes call assigns the caller's style object;
        /// because it is static, each later call replaces it with that call's style.
        /// </summary>
        static IReportStyle _reportStyle = null;

        /// <summary>
        /// Holds a default-constructed colour until GenerateDocumentBytes replaces it with the red
        /// colour from OfficeWordAPIUtil.SetColor; being public and static, other readers see
        /// whatever the most recent call stored.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Independentsoft.Office.Word.Run periodRun = new Independentsoft.Office.Word.Run(".");
        /// <summary>
        /// Same text as periodRun but a separate Run object, so the colour GenerateDocumentBytes
        /// gives this run does not reach periodRun; it only carries the red colour after
        /// GenerateDocumentBytes has run at least once.
        /// </summary>
        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Independentsoft.Office.Word.Run(".");

        /// <summary>
        /// Returns the saved Word document as bytes. Setup (page, styles, header, cover, contents
        /// list) runs outside the try, so an exception there reaches the caller. An exception while
        /// the sections are written is caught: the partial document is saved and returned and the
        /// error is logged, so the caller gets bytes either way.
        /// </summary>
        public static byte[] GenerateDocumentBytes(
            Customization.ReportTheme theme,
            IReportStyle reportStyle,
            NetworkAssessmentModel data,
            List<Survey.Model.Survey> surveys,
            SQLite.Data.AssessmentData s3dbData,
            SecurityAssessment securityData,
            List<Openvas.OpenVas7.OpenVas7Scan> internalScanList,
            List<Openvas.OpenVas7.OpenVas7Scan> externalScansList)
        {
           
            // The document is saved into this stream; MemoryStream.ToArray copies the whole
            // contents whatever the current position, so no rewind is needed between Save and
            // ToArray.
            MemoryStream output = new MemoryStream();
            var CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // From here on _reportStyle and reportStyle refer to the same object, so settings made
            // through either name, such as IsLandscape and HeaderPadding, are seen by the header
            // and cover calls further down.
            _reportStyle = reportStyle;
            // Portrait orientation on the style matches the portrait page size assigned to the
            // section a few lines below.
            _reportStyle.IsLandscape = false;

            OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
            ChartsAndGraphs chartUtil = new ChartsAndGraphs(theme);

            Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
            // Margins come from the shared OfficeWordAPIUtil setting; the section carrying them
            // and the portrait page size is attached to the body below, and it is the only section
            // created here.
            Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
            Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
            section.PageMargins = margins;
            section.PageSize = reportStyle.GetPortraitPageSize();

            doc.Body.Section = section;
            // Replaces the document's style set with the modernisation styles; AddH1 and AddH2
            // later apply paragraph styles by name, so their look depends on the set assigned
            // here.
            doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
            OfficeWordAPIUtil.CreateListStyle(doc);


            // The cover title is resolved once and reused as the header title and as the second
            // ReportName entry, so one key (S590) controls the text in both places.
            String word_CoverPageTitle = IL8N.IL8NHelper._getstring(category, "S590", "EU GDPR Policies and Procedures");
            // Set before the header and footer call below, which is made on this same style
            // object.
            _reportStyle.HeaderPadding = 80;
            // The style object is both the target of the call and one of its arguments, because
            // _reportStyle and reportStyle are the same instance; S1244 supplies the second header
            // label.
            _reportStyle.SetHeadersAndFootersReportModernization(doc, word_CoverPageTitle, IL8N.IL8NHelper._getstring(category, "S1244", "GDPR ASSESSMENT"), reportStyle, theme, "");
            // Two-entry report name: the assessment name (S2) first, then the cover title from
            // S590; it is assigned before AddCoverTable is called on the same style object.
            _reportStyle.ReportName = new List<string> { IL8N.IL8NHelper._getstring(category, "S2", "GDPR Assessment"), word_CoverPageTitle };
            // The cover table is written first, so it sits at the start of the body; the page
            // break that follows keeps the contents list off the cover page.
            _reportStyle.AddCoverTable(doc);
            // Ends the cover page; the contents list written next starts on a fresh page.
            OfficeWordAPIUtil.AddPageBreak(doc);

            // Add Table of Contents
            TableOfContents(doc);

            // The contents entries written just before this break point at bookmark ids by name,
            // and those bookmarks are only added later by the section methods; Word resolves such
            // internal links when the saved file is opened, so writing the links first works.
            OfficeWordAPIUtil.AddPageBreak(doc);

            // A new colour object is built on every call, replacing the default-constructed value
            // the field initialiser gave.
            redRunContentColor = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
            // The static run keeps this red colour after the method returns, so other code that
            // uses periodRedBoldRun sees it for the rest of the process.
            periodRedBoldRun.Color = redRunContentColor;
            periodRedBoldRun.Bold = Independentsoft.Office.ExtendedBoolean.False;

            // Only the section builders and the save are inside the try; a failure here leads to
            // the partial save in the catch rather than an exception for the caller.
            try
            {
                // Instantiate SurveyHelper ...
                GDPRSurveyHelper surveyHelper = new GDPRSurveyHelper(surveys, securityData, s3dbData, internalScanList, externalScansList, false);

                // The three section builders run in a fixed order: general provisions, principles,
                // then controller and processor. This is the body order, and it matches the
                // grouping of the level-0 entries in TableOfContents.
                GeneralProvisions(doc);
                Principles(doc);
                Controller_Processor(doc);
                
                InventoryOfLogs(doc);

                // Reached only when every section method finished, so the stream receives the
                // complete document.
                doc.Save(output);

                // Normal exit; the method returns here and never reaches the return after the
                // catch.
                return output.ToArray();
            }
            catch (Exception e)
            {
                 // Failure path: saves whatever had been appended before the exception, so the
                 // returned document stops inside the section that failed.
                 doc.Save(output);
                // Concatenating the exception calls its ToString, so the log line carries the
                // exception type, message and stack trace; the exception itself is not rethrown.
                global::NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }

            // Reached only through the catch block, returning the bytes of the partial save.
            return output.ToArray();
        }

        /// <summary>
        /// First body group: an H1 heading, then Articles 1, 3 and 4 in that order. Each article
        /// opens with a shaded title box, which TableOfContents lists one level below this heading.
        /// </summary>
        private static void GeneralProvisions(Independentsoft.Office.Word.WordDocument doc)
        {
            // TableOfContents links to this heading at level 0 through the same key S3 and text;
            // the bookmark id and the link anchor are both computed from the resolved string, so
            // the two must stay identical.
            AddH1(doc, IL8N.IL8NHelper._getstring(category, "S3", "GENERAL PROVISIONS"));
            // Blank paragraph as vertical spacing after the heading; nearly every paragraph in the
            // body is followed by one of these.
            AddEmptyPara(doc);

            Article1(doc);
            Article3(doc);
            Article4(doc);

        }

        /// <summary>
        /// Opening article: a title box (key S4, contents level 1) and six plain paragraphs, keys
        /// S5 to S10, each followed by a blank paragraph. The last paragraph ends in a colon,
        /// leading into the articles that follow.
        /// </summary>
        private static void Article1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            // AddBorderParagraph bookmarks the title before appending the shaded box, so this text
            // is the target of the level-1 contents link built from key S4.
            AddBorderParagraph(doc,IL8N.IL8NHelper._getstring(category, "S4", "ARTICLE 1 - SUBJECT-MATTER AND OBJECTIVES"));

            // The third argument to _getstring is the English text for the key; category and key
            // together pick the string.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S5", "The organisation and its relevant entities are committed to the protection of Personal Data collected and processed as part of its business operating activity for the provision or offer of goods or services to individuals. "));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S6", "Personal Data is defined as any information relating to an identified or identifiable natural person ('Data Subject')."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S7", "This policy outlines the organisation's policies and procedures relating to the protection of Data Subject rights with regard to the processing of Personal Data and rules relating to the free movement of Personal Data."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S8", "These policies and procedures do not cover every condition, clause or stipulation of the European Union General Data Protection Regulation (EU GDPR) or EU Member State national law nor were they intended to do so. "));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S9", "The processes adopted by the organisation herein are designed to automate the documentation and reporting of Information Processing System Security and a number of EU GDPR compliance requirements and not, for example, tasks that involve administrative attention such as employee background checks, business sanction warnings, or complaint handling.  "));
            AddEmptyPara(doc);
            // The escaped double quotes in the English text appear literally around the word
            // Article in the output.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S10", "The following policies and procedures support the administrative and technical safeguards of the EU GDPR whether required or addressable, to the extent described below and identified by EU GDPR \"Article\" provisions as follows:"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Territorial scope as a two-level list: numbered items 1) to 3) go through AddPara25
        /// (indent value 360), and the lettered items a) and b) under item 2) go through AddPara50
        /// (720), one step deeper. Compliance and Training label paragraphs close the article.
        /// </summary>
        private static void Article3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            // Title box bookmarked under key S11; TableOfContents links to it at level 1 with the
            // same key and text.
            AddBorderParagraph(doc,IL8N.IL8NHelper._getstring(category, "S11", "ARTICLE 3 - TERRITORIAL SCOPE"));

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S12", "This Policy applies to the organisation and its entities located within and outside the European Union whereby the entity processes Personal Data:"));
            AddEmptyPara(doc);
            
            // First-level item at the AddPara25 indent; item 2) below sits at the same level, with
            // its sub-items one step deeper.
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S13", "1)\tin the context of the activities of an establishment of a controller or a processor in the Union, regardless of whether the processing takes place in the European Union (EU) or not."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S14", "2)\tof Data Subjects who are in the EU by a controller or processor not established in the Union, where the processing activities are related to: "));
            AddEmptyPara(doc);
            
            // Second-level item: AddPara50 passes twice AddPara25's indent value, which nests a)
            // under item 2).
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S15", "a)\tthe offering of goods or services, irrespective of whether a payment of the Data Subject is required, to such Data Subjects in the Union or"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S16", "b)\tthe monitoring of their behaviour as far as their behaviour takes place within the Union."));
            AddEmptyPara(doc);
            
            // Item 3) returns to the AddPara25 level after the lettered sub-list, continuing the
            // outer numbering.
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S17", "3)\tby a controller not established in the European Union (EU), but in a place where EU Member State law applies by virtue of public international law."));
            AddEmptyPara(doc);
            
            // AddParaBoldNormal puts the label and the body in one paragraph as two runs; the
            // label text ends in a space so that the runs do not join. S83 is a label key reused
            // by many later articles.
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S18", "This policy must be enacted and enforced based upon an organisation entity's processing of Personal Data of Data Subjects whereby European Union (EU) or EU Member State national law requires the protection of Personal Data and Data Subject rights under the EU GDPR and its provisions. The organisation and its entities will assess an entity's Personal Data collection and processing practices to determine if this policy is applicable to a specific entity. "));
            AddEmptyPara(doc);
            
            // S90 holds the Training label text and is reused in several later articles; S265
            // carries the same English label in other places.
            AddParaBoldNormal(doc,IL8N.IL8NHelper._getstring(category, "S90", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S19", "Organisation and entity personnel will be trained on the necessary EU GDPR Applicability Assessment practices used to determine if an organisation entity located outside of the European Union is required to implement this policy in part or in full."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Definitions list of 17 terms: each line is a label run (even keys S22 to S54) followed
        /// by the definition run (the next odd key, S23 to S55) in the same paragraph. A Source
        /// line under S56 closes the article.
        /// </summary>
        private static void Article4(Independentsoft.Office.Word.WordDocument doc)
        {
            // Title box under key S20, linked from the contents list at level 1.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S20", "ARTICLE 4 - DEFINITIONS"));

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S21", "Below are the terms referenced in this policy and their definitions:"));
            AddEmptyPara(doc);

            // The term ends with a space and the definition starts with '- ', so the two runs
            // render as 'Consent - of the Data Subject ...' on one line.
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S22", "Consent "), IL8N.IL8NHelper._getstring(category, "S23", "- of the Data Subject means any freely given, specific, informed and unambiguous indication of the Data Subject's wishes by which he or she, by a statement or by a clear affirmative action, signifies agreement to the processing of Personal Data relating to him or her"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S24", "Controller "), IL8N.IL8NHelper._getstring(category, "S25", "- means the natural or legal person, public authority, agency or other body which, alone or jointly with others, determines the purposes and means of the processing of Personal Data where the purposes and means of such processing are determined by European Union (EU) or EU Member State national law, the controller or the specific criteria for its nomination may be provided for by EU or EU Member State national law"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S26", "Data Processor "), IL8N.IL8NHelper._getstring(category, "S27", "- means a natural or legal person, public authority, agency or other body which processes Personal Data on behalf of the organisation when acting as a Personal Data controller"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S28", "Data Protection Officer "), IL8N.IL8NHelper._getstring(category, "S29", "- is a position within the organisation that acts as an independent advocate for the proper care and use of Personal Data"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S30", "Data Subject "), IL8N.IL8NHelper._getstring(category, "S31", "- An Identifiable Natural Person, or a Natural Person that can be identified to which the Personal Data refers"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S32", "Encryption "), IL8N.IL8NHelper._getstring(category, "S33", "- A method by which plain text or any other type of data is converted from a readable form to an encode version of data using an encryption key that can only be decoded by another entity if that entity has access to a decryption key"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S34", "Filing System "), IL8N.IL8NHelper._getstring(category, "S35", "- means any structured set of Personal Data which are accessible according to specific criteria, whether centralised, decentralised or dispersed on a functional or geographical basis"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S36", "International Organisation "), IL8N.IL8NHelper._getstring(category, "S37", "- means an organisation and its subordinate bodies governed by public international law, or any other body which is set up by, or on the basis of, an agreement between two or more countries"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S38", "Personal Data "), IL8N.IL8NHelper._getstring(category, "S39", "- means any information relating to an identified or identifiable natural person ('Data Subject'); an identifiable natural person is one who can be identified, directly or indirectly, in particular by reference to an identifier such as a name, an identification number, location data, an online identifier or to one or more factors specific to the physical, physiological, genetic, mental, economic, cultural or social identity of that natural person"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S40", "Personal Data Breach "), IL8N.IL8NHelper._getstring(category, "S41", "- means a breach of security leading to the accidental or unlawful destruction, loss, alteration, unauthorised disclosure of, or access to, Personal Data transmitted, stored or otherwise processed"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S42", "Processing "), IL8N.IL8NHelper._getstring(category, "S43", "- means any operation or set of operations which is performed on Personal Data or on sets of Personal Data, whether or not by automated means, such as collection, recording, organisation, structuring, storage, adaptation or alteration, retrieval, consultation, use, disclosure by transmission, dissemination or otherwise making available, alignment or combination, restriction, erasure or destruction"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S44", "Processor "), IL8N.IL8NHelper._getstring(category, "S45", "- means a natural or legal person, public authority, agency or other body which processes Personal Data on behalf of the controller"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S46", "Profiling "), IL8N.IL8NHelper._getstring(category, "S47", "- means any form of automated processing of Personal Data consisting of the use of Personal Data to evaluate certain personal aspects relating to a natural person, in particular to analyse or predict aspects concerning that natural person's performance at work, economic situation, health, personal preferences, interests, reliability, behaviour, location or movements"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S48", "Pseudonymisation "), IL8N.IL8NHelper._getstring(category, "S49", "- means the processing of Personal Data in such a manner that the Personal Data can no longer be attributed to a specific Data Subject without the use of additional information, provided that such additional information is kept separately and is subject to technical and organisational measures to ensure that the Personal Data are not attributed to an identified or identifiable natural person"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S50", "Special Categories of Data "), IL8N.IL8NHelper._getstring(category, "S51", "- Personal Data revealing racial or ethnic origin, political opinions, religious or philosophical beliefs, or trade union membership, including genetic data, biometric data collected and processed for the purpose of uniquely identifying a natural person, data concerning health or data concerning a natural person's sex life or sexual orientation"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S52", "Supervisory Authority "), IL8N.IL8NHelper._getstring(category, "S53", "- means an independent public authority which is established by a European Union Member State"));
            AddEmptyPara(doc);
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S54", "Third Party "), IL8N.IL8NHelper._getstring(category, "S55", "- means a natural or legal person, public authority, agency or body other than the Data Subject, controller, processor and persons who, under the direct authority of the controller or processor, are authorised to process Personal Data"));
            AddEmptyPara(doc);
            // Source line closing the article; Articles 5, 6, 7 and 35 end with the same 'Source:
            // GDPR Article n' pattern under keys S568, S92, S114 and S501.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S56", "Source: GDPR Article 4"));

            AddEmptyPara(doc);
        }

        /// <summary>
        /// Second body group: H1 'PRINCIPLES' (key S57, contents level 0), one general Policy
        /// paragraph, then Articles 5, 6, 7, 8, 9, 13 and 14 in that order.
        /// </summary>
        private static void Principles(Independentsoft.Office.Word.WordDocument doc)
        {
            // TableOfContents links here at level 0 through key S57.
            AddH1(doc, IL8N.IL8NHelper._getstring(category, "S57", "PRINCIPLES"));
            AddEmptyPara(doc);

            // S58 is the 'Policy: ' label key used by the Policy paragraphs throughout the body,
            // so one translation changes all of them.
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S59", "The organisation will collect and process Personal Data in accordance with the following principles:"));

            AddEmptyPara(doc);
            Article5(doc);
            Article6(doc);
            Article7(doc);
            Article8(doc);
            Article9(doc);
            Article13(doc);
            Article14(doc);

        }
        /// <summary>
        /// Title box (S60, contents level 1), then seven principle subsections, each an AddH2
        /// heading linked at contents level 2 through the odd keys S61 to S73.
        /// </summary>
        private static void Article5(Independentsoft.Office.Word.WordDocument doc)
        {
            // The bookmark for this title comes from AddBorderParagraph; the matching contents
            // entry is the S60 line in TableOfContents.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S60", "ARTICLE 5 - PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"));

            Principle1(doc);
            Principle2(doc);
            Principle3(doc);
            Principle4(doc);
            Principle5(doc);
            Principle6(doc);
            Principle7(doc);
            
        }
        /// <summary>
        /// Heading, one paragraph, one blank line; Principles 2 to 6 repeat this shape with the
        /// next key pair, heading on the odd key and text on the even key after it.
        /// </summary>
        private static void Principle1(Independentsoft.Office.Word.WordDocument doc)
        {
            // AddH2 bookmarks the heading text; TableOfContents links to it at level 2 through key
            // S61.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S61", "PRINCIPLE 1 - LAWFULNESS, FAIRNESS, AND TRANSPARENCY"));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S62", "The organisation will process lawfully, fairly and in a transparent manner in relation to the Data Subject ('lawfulness, fairness and transparency')"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Same heading-plus-paragraph shape as Principle1, with keys S63 and S64.
        /// </summary>
        private static void Principle2(Independentsoft.Office.Word.WordDocument doc)
        {
            // Contents entry at level 2 uses key S63 with the same text.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S63", "PRINCIPLE 2 - PURPOSE LIMITATION"));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S64", "When the organisation collects Personal Data, the data will be collected for specified, explicit and legitimate purposes and not further processed in a manner that is incompatible with those purposes"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Same shape with keys S65 and S66.
        /// </summary>
        private static void Principle3(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked from the contents list at level 2 through key S65.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S65", "PRINCIPLE 3 - DATA MINIMISATION"));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S66", "Personal Data collected by the organisation shall be adequate, relevant and limited to what is necessary in relation to the purposes for which they are processed"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Same shape with keys S67 and S68.
        /// </summary>
        private static void Principle4(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S67.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S67", "PRINCIPLE 4 - ACCURACY"));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S68", "Personal data collected by the organisation shall be accurate and, where necessary, kept up to date; every reasonable step must be taken to ensure that Personal Data that are inaccurate, having regard to the purposes for which they are processed, are erased or rectified without delay"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Same shape with keys S69 and S70.
        /// </summary>
        private static void Principle5(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S69.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S69", "PRINCIPLE 5 - STORAGE LIMITATION"));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S70", "Personal Data stored by the organisation shall be kept in a form which permits identification of Data Subjects for no longer than is necessary for the purposes for which the Personal Data are processed"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Same shape with keys S71 and S72.
        /// </summary>
        private static void Principle6(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S71.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S71", "PRINCIPLE 6 - INTEGRITY AND CONFIDENTIALITY"));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S72", "The organisation will process Personal Data in a manner that ensures appropriate security of the Personal Data, including protection against unauthorised or unlawful processing and against accidental loss, destruction or damage, using appropriate technical or organisational measures"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Longest principle: besides its heading and two paragraphs, it holds the Procedure list
        /// a) to f), one item for each of Principles 1 to 6, then the Compliance and Training
        /// paragraphs and the Article 5 Source line. These close Article 5 as a whole, because
        /// Article5 calls this principle last.
        /// </summary>
        private static void Principle7(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S73.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S73", "PRINCIPLE 7 - ACCOUNTABILITY"));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S74", "The organisation shall be responsible for Data Protection and maintain the necessary records in its filing system. Records created and stored in the organisation's filing system will be maintained in order to demonstrate compliance with EU GDPR."));
            AddEmptyPara(doc);
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S75", "The demonstration of compliance shall include the ability for the organisation to show that the six Data Protection Principles one (1) through six (6) above are met by the organisation."));
            AddEmptyPara(doc);
            // S76 ('Procedure: ') and S77 are reused with identical text by Article6_2 and
            // Article7_2, so editing either key changes all three procedures.
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S77", "The organisation will use automated assessment and reporting tools to assess Personal Data collection, processing, and use including:"));
            AddEmptyPara(doc);
            // Items a) to f) use keys S560 to S565 and the single AddPara25 indent, since no
            // numbered parent item sits above them.
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S560", "a)\tlawfulness, fairness, and transparency is maintained in relation to the Data Subject"));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S561", "b)\tverify that the data collected is for a specified, explicit, and legitimate use and not further processed"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S562", "c)\t a verification that the data collected is minimised by being adequate, relevant, and limited to its processing purpose"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S563", "d)\t a determination that the data is accurate and kept up to date"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S564", "e)\t a determination that the data is kept in a form which permits identification of the Data Subject for no longer than what is necessary"));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S565", "f)\ta verification that the data is processed in a secure manner in order to ensure protection against unauthorised or unlawful processing and accidental loss"));
            AddEmptyPara(doc);

            // This Compliance label uses its own key S566 rather than S83, so a translation
            // entered for S83 does not change it; the body text is under S577.
            AddParaBoldNormal(doc,IL8N.IL8NHelper._getstring(category, "S566", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S577", "Documentation containing the terms of the organisation's Data Retention policy. An annual audit of the records detailed above will be carried out by the organisation to verify that systems and processing are creating, updating, and storing records in compliance with this policy. A Data Retention Schedule will be created and maintained by the organisation."));
            AddEmptyPara(doc);
            
            // Likewise, the Training label here is S567 rather than S90, with body text S578.
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S567", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S578", "Employees and third parties should be trained on organisation information security policies and procedures related to Personal Data security, the organisation's code of ethics, organisation practices involving the collection and processing of Personal Data, and organisation policies and procedures designed and implemented to protect the rights of Data Subjects."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S568", "Source: GDPR Article 5"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Title box (S569, contents level 1), then four parts in fixed order: Policy, Procedure,
        /// Compliance and Training. Article 7 uses the same four-part split.
        /// </summary>
        private static void Article6(Independentsoft.Office.Word.WordDocument doc)
        {
            // The contents entry for Article 6 uses key S569, with the same text.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S569", "ARTICLE 6 - LAWFULNESS OF PROCESSING"));

            Article6_1(doc);
            Article6_2(doc);
            Article6_3(doc);
            Article6_4(doc);

        }
        /// <summary>
        /// Policy paragraph followed by six lawful-basis items numbered 1) to 6) (keys S571 to
        /// S576), all at the single AddPara25 indent.
        /// </summary>
        private static void Article6_1(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S570", "The organisation will implement data collection, processing, and verification procedures to ensure that its Personal Data processing activity is lawful based upon the existence of at least one of the following conditions: "));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S571", "1)\t the Data Subject has given consent to the processing of his or her Personal Data for one or more specific purposes"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S572", "2)\t processing is necessary for the performance of a contract to which the Data Subject is party or in order to take steps at the request of the Data Subject prior to entering into a contract"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S573", "3)\t processing is necessary for compliance with a legal obligation to which the controller is subject"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S574", "4)\t processing is necessary in order to protect the vital interests of the Data Subject or of another natural person"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S575", "5)\t processing is necessary for the performance of a task carried out in the public interest or in the exercise of official authority vested in the organisation when acting as the controller"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S576", "6)\tprocessing is necessary for the purposes of the legitimate interests pursued by the organisation when acting as the controller or by a third party, except where such interests are overridden by the interests or fundamental rights and freedoms of the Data Subject which require protection of Personal Data, in particular where the Data Subject is a child"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Procedure block identical key for key to Article7_2 (S76, S77, S78 to S82); a wording
        /// change under any of those keys appears in both articles.
        /// </summary>
        private static void Article6_2(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S77", "The organisation will use automated assessment and reporting tools to assess Personal Data collection, processing, and use including:"));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S78", "1)\ta description of the Personal Data collected"));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S79", "2)\tthe purpose of the Personal Data's processing"));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S80", "3)\ta verification that the data collected is minimised"));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S81", "4)\ta determination if consent is provided during collection"));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S82", "5)\tthe method used to secure consent"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Compliance label S83 with its own body text S84, then five record types, keys S85 to
        /// S89, numbered 1) to 5).
        /// </summary>
        private static void Article6_3(Independentsoft.Office.Word.WordDocument doc)
        {
            AddParaBoldNormal(doc,IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S84", "The following records are to be created, filed, and archived in compliance with policy and audit requirements:"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S85", "1)\tData Subject consent records"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S86", "2)\trecord of contracts between the organisation and the Data Subject"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S87", "3)\trecords demonstrating that processing is in compliance with organisation legal obligations"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S88", "4)\twhen applicable, records demonstrating that processing is necessary for the carrying out of tasks in the public interest"));
            AddEmptyPara(doc);
            
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S89", "5)\trecords demonstrating that processing is for the purpose(s) of the legitimate interests pursued by the organisation"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Training paragraph (S90 label, S91 body) and the Article 6 Source line (S92), which
        /// close the article.
        /// </summary>
        private static void Article6_4(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc,IL8N.IL8NHelper._getstring(category, "S90", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S91", "Employees and third parties should be trained on the execution of the processes designed to create, maintain, and analyse records to assess if the policies outlined above are in compliance with this policy's lawfulness of processing requirements."));
            AddEmptyPara(doc);

            AddPara(doc,IL8N.IL8NHelper._getstring(category, "S92", "Source: GDPR Article 6"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Title box (S93, contents level 1), then Policy, Procedure, Compliance and Training parts
        /// in that order.
        /// </summary>
        private static void Article7(Independentsoft.Office.Word.WordDocument doc)
        {

            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S93", "ARTICLE 7 - CONDITIONS FOR CONSENT"));

            Article7_1(doc);
            Article7_2(doc);
            Article7_3(doc);
            Article7_4(doc);

        }
        /// <summary>
        /// Policy label, two plain paragraphs, a lead-in ending in a colon and five numbered
        /// requirements (S98 to S102). The closing paragraph S579 refers to item 5) by number, so
        /// renumbering the list also means editing that text.
        /// </summary>
        private static void Article7_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            // 'Policy: ' label (S58) with body S95 in one paragraph.
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S95", "The organisation will obtain Personal Data with the consent of the Data Subject, or the Data Subject's representative."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S96", "In instances where Consent is to be requested and received from an individual prior to data collection, data use, or disclosure of Personal Data, the organisation will seek such Consent."));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S97", "The organisation shall establish a system for obtaining and documenting Data Subject consent for collection, processing, and/or transfer of the subject's Personal Data. The system must meet the following requirements:"));
            AddEmptyPara(doc);

            // The escaped quotes around controller appear literally in the output.
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S98", "1)\tWhere processing is based on consent, the organisation, when acting as a \"controller\" shall be able to demonstrate that the Data Subject has consented to processing of his or her Personal Data."));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S99", "2)\tEnsuring that the request for consent is presented to the Data Subject in a manner which is clearly distinguishable from the other matters, in an intelligible and easily accessible form, using clear and plain language."));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S100", "3)\tEnsuring that a simple method is employed to enable the Data Subject to easily withdraw the subject's consent at any time. "));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S101", "4)\tEnsuring that when assessing whether consent is freely given, that the performance of a contract, including the provisioning of a service, is not conditional on consent to the processing of Personal Data that is not necessary for the performance of that contract."));
            AddEmptyPara(doc);
            AddPara25(doc,IL8N.IL8NHelper._getstring(category, "S102", "5)\tDocumenting a record of the consents made by the Data Subject, and the date and methods used by the Data Subject to grant consent to the organisation to enable it to collect, process, and/or transfer the subject's Personal Data."));
            AddEmptyPara(doc);

            // Its text points back to item 5), the consent-record requirement added just above.
            AddPara(doc,IL8N.IL8NHelper._getstring(category, "S579", "The organisation will perform a periodic review of the enforcement of the above policy and review the accuracy of the records maintained as referenced in item 5) above."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Repeats Article6_2's Procedure block with the same keys S76, S77 and S78 to S82, so the
        /// two render identically.
        /// </summary>
        private static void Article7_2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S77", "The organisation will use automated assessment and reporting tools to assess Personal Data collection, processing, and use including:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S78", "1)\ta description of the Personal Data collected"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S79", "2)\tthe purpose of the Personal Data's processing"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S80", "3)\ta verification that the data collected is minimised"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S81", "4)\ta determination if consent is provided during collection"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S82", "5)\tthe method used to secure consent"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Single Compliance paragraph: the S83 label with body S111.
        /// </summary>
        private static void Article7_3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S111", "Compliance verification requirements shall include a review of contents of record, the date and methods that Data Subjects use to grant consent for the organisation to collect, process, and/or transfer Data Subject Personal Data. Verification process will include a review of the organisation's Data Subject Consent form and the Data Subject Consent Withdrawal form."));
            AddEmptyPara(doc);
            
        }
        /// <summary>
        /// Training paragraph (S90 label, body S113) and the Article 7 Source line S114.
        /// </summary>
        private static void Article7_4(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S90", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S113", "The organisation's employees, contractors, and third parties will be trained on the implementation and use of the processes and any related systems utilised to enforce the above policy."));
            AddEmptyPara(doc);
            
            AddPara(doc,IL8N.IL8NHelper._getstring(category, "S114", "Source: GDPR Article 7"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S115, contents level 1), then two unlabelled paragraphs (S116, S117) before
        /// the Procedure, Compliance and Training parts from Article8_1 to Article8_3.
        /// </summary>
        private static void Article8(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S115; the long title must match that entry
            // exactly.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S115", "ARTICLE 8 - CONDITIONS APPLICABLE TO CHILD'S CONSENT IN RELATION TO INFORMATION SOCIETY SERVICES"));

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S116", "The organisation acknowledges that the European Union (EU) regulations prohibit the ability for children under the age of 16 to consent to the processing of Personal Data for information society services without seeking consent from a person that holds parental responsibility over the child."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S117", "In the event that the organisation provides information society services to Data Subjects that are classified as \"children\" by EU regulations or EU Member State national law, the organisation will implement the necessary processes within its system(s) used to acquire and record Data Subject consent, to request and record consent from a child's parent."));
            AddEmptyPara(doc);
            
            Article8_1(doc);
            Article8_2(doc);
            Article8_3(doc);
            
        }
        /// <summary>
        /// Procedure lead-in S119 ends in 'that:' and introduces two items; Article9_2 reuses the
        /// same lead-in key.
        /// </summary>
        private static void Article8_1(Independentsoft.Office.Word.WordDocument doc)
        {
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S119", "The organisation will use automated assessment and reporting tools to assess Personal Data collection, processing, and use including a verification that:"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S120", "1)\tPersonal Data is or is not collected from children under the age of 16"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S121", "2)\tin cases where Personal Data is to be collected from children under the age of 16, verifies that the organisation has implemented the practice whereby consent to collect the Personal Data of a child is acquired from the holder of parental responsibility of the child"));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// One Compliance paragraph: the S83 label with the long body S123.
        /// </summary>
        private static void Article8_2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S123", "The organisation will perform a periodic review of the enforcement of the above policy and review the accuracy of the Data Subject Consent records maintained to comply with the EU GDPR and EU Member State national law. Records shall include contents of record, the date and methods that Data Subjects grant consent for the organisation to collect, process, and/or transfer Data Subject Personal Data, and any Parental Consent collected from a child's parental representative. Verification process will include a review of the organisation's Parental Consent form and the Parental Consent Withdrawal form."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Training paragraph: the S90 label with body S125.
        /// </summary>
        private static void Article8_3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S90", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S125", "The organisation's employees, contractors, and third parties will be trained on the implementation and use of the processes and any related systems utilised to enforce the above policy."));
             
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box, then the Policy conditions, the Procedure items and a Compliance paragraph,
        /// in that order.
        /// </summary>
        private static void Article9(Independentsoft.Office.Word.WordDocument doc)
        {

            // The English title ends in a trailing space, and the S126 entry in TableOfContents
            // carries the same space; since the bookmark id is derived from the text, both copies
            // have to stay identical.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S126", "ARTICLE 9 - PROCESSING OF SPECIAL CATEGORIES OF PERSONAL DATA "));

            Article9_1(doc);
            Article9_2(doc);
            Article9_3(doc);

        }
        /// <summary>
        /// Policy paragraph, six conditions numbered 1) to 6) (S129 to S134) and a closing
        /// paragraph on extra safeguards (S135).
        /// </summary>
        private static void Article9_1(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S128", "The organisation will only process Special Categories of Personal Data ('sensitive data') in instances where the organisation has secured consent from the Data Subject to do so or in cases where one of the following conditions applies:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S129", "1)\tprocessing relates to Personal Data which has already been made public by the Data Subject"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S130", "2)\tprocessing is necessary to protect the vital interests of the Data Subject or of another natural person where the Data Subject is physically or legally incapable of giving consent"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S131", "3)\tprocessing is necessary for the establishment, exercise or defence of legal claims"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S132", "4)\tprocessing is specifically authorised or required by law"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S133", "5)\tprocessing is necessary for the purposes of preventative or occupational medicine, to assess the working capacity of the employee, medical diagnosis, the provision of health or social care or treatment or the management of heath or social care systems and services"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S134", "6)\tmaintain or introduce further conditions, including limitations, with regard to the processing of genetic data, biometric data or data concerning health"));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S135", "As deemed necessary, the organisation may use additional safeguards to protect Special Categories of Personal Data collected from Data Subjects."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Procedure reuses the S119 lead-in from Article8_1, followed by two items under keys S138
        /// and S139.
        /// </summary>
        private static void Article9_2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S119", "The organisation will use automated assessment and reporting tools to assess Personal Data collection, processing, and use including a verification that:"));
            AddEmptyPara(doc);
           
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S138", "1)\tspecial categories of Personal Data are collected from Data Subjects"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S139", "2)\texplicit consent is acquired for such processing"));
            AddEmptyPara(doc);
            
        }
        /// <summary>
        /// Compliance paragraph S141; it is the last content of Article 9, since Article9 calls
        /// this part last.
        /// </summary>
        private static void Article9_3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S141", "The organisation will perform a periodic review of the enforcement of the above policy and review the accuracy of the Data Subject Consent records maintained to comply with EU GDPR and EU Member State national law. Records shall include contents of record, the date and methods that Data Subjects grant consent for the organisation to collect, process, and/or transfer Data Subject Personal Data which include Special Categories of Personal Data while held by the organisation."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S144, contents level 1), a Policy paragraph, then subsections 13.1, 13.2 and
        /// 13.3. Each subsection is an AddH2 heading linked at contents level 2 through S147, S158
        /// and S169.
        /// </summary>
        private static void Article13(Independentsoft.Office.Word.WordDocument doc)
        {
           
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S144", "ARTICLE 13 - INFORMATION TO BE PROVIDED WHERE PERSONAL DATA ARE COLLECTED FROM THE DATA SUBJECT"));

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S146", "The organisation will provide the Data Subject with information concerning the organisation's collection and processing of the Subject's Personal Data according to the following procedures:"));
            AddEmptyPara(doc);

            // The call order fixes the order of the 13.x subsections in the body, which matches
            // the three level-2 entries under S144 in TableOfContents.
            Sub13_1(doc);
            Sub13_2(doc);
            Sub13_3(doc);

        }
        /// <summary>
        /// Puts the 13.1 heading, bookmarked by AddH2, and a blank line ahead of the body written
        /// by Sub13_1_1.
        /// </summary>
        private static void Sub13_1(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked from the contents list at level 2 through key S147.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S147", "13.1 - NOTIFICATION OF THE DATA SUBJECT DURING PERSONAL DATA COLLECTION"));
            AddEmptyPara(doc);

            Sub13_1_1(doc);

        }
        /// <summary>
        /// Policy list a) to f) of the details given at collection (S150 to S155), then a Procedure
        /// about website notices (S156) and two plain follow-ups: S157 on approval and S580 on
        /// annual review. S580 is looked up again in Sub13_2_1 and Sub13_3_2.
        /// </summary>
        private static void Sub13_1_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S149", "Prior to the collection of Personal Data from a Data Subject, the organisation will notify the Data Subject and provide the Data Subject with the following:"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S150", "a)\tin instances where the organisation is acting as a \"controller\" the organisation will provide the identity and the contact details of the controller and, where applicable, of the controller's representative"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S151", "b)\tthe contact details of the organisation's Data Protection Officer (DPO), where applicable"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S152", "c)\tthe purposes of the processing for which the Personal Data are intended as well as the legal basis for the processing"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S153", "d)\twhere the processing is based on point (f) EU GDPR Article 6(1), the legitimate interests pursued by the controller or by a third party"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S154", "e)\tthe recipients or categories of recipients of the Personal Data, if any"));
            AddEmptyPara(doc);
            
            // Item f) is a single long paragraph; its length does not affect layout logic, because
            // every item is one AddPara25 call.
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S155", "f)\twhere applicable, the fact that the controller intends to transfer Personal Data to a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in EU GDPR Article 46 or 47, or the second subparagraph of EU GDPR Article 49(1), reference to the appropriate or suitable safeguards and the means by which to obtain a copy of them or where they have been made available"));
            AddEmptyPara(doc);

            // S156 is also looked up in Sub13_2_1 and Sub13_3_1.
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S156", "The organisation's external website(s) will include an online 'Privacy Notice' and an 'Internet Cookie Notice' that are designed to fulfil the Data Subject notification and consent acquisition requirements set forth in the EU GDPR and EU Member State applicable law. "));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S157", "Refer the to organisation's 'Privacy Notice' and 'Internet Cookie Notice' standard templates for guidance. All Privacy and Cookie Notices must be approved by the Data Protection Officer (DPO) prior to publication on any organisation website."));
            AddEmptyPara(doc);
            
            // The same key S580 closes Sub13_2_1 and Sub13_3_2 with the same English text.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S580", "The organisation's \"privacy\" notice and \"cookie\" notice will be reviewed and updated in accordance with EU GDPR provisions on an annual basis or as soon as new provisions of the regulation go into effect."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Puts the 13.2 heading and a blank line ahead of the body written by Sub13_2_1.
        /// </summary>
        private static void Sub13_2(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S158.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S158", "13.2 - NOTIFICATION OF THE DATA SUBJECT OF FAIR AND TRANSPARENT PROCESSING"));
            AddEmptyPara(doc);

            Sub13_2_1(doc);

        }
        /// <summary>
        /// Policy listing six further items a) to f) (S161 to S166), then the same Procedure label
        /// and notice paragraphs as 13.1, under keys S156, S157 and S580.
        /// </summary>
        private static void Sub13_2_1(Independentsoft.Office.Word.WordDocument doc)
        {
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S160", "In addition to the information referred to in policy section 13.1 above, the organisation, when acting as the controller, shall, at the time when Personal Data are obtained, provide the Data Subject with the following further information necessary to ensure fair and transparent processing: "));
            AddEmptyPara(doc);
            
            // S161 is reused as item a) of Article14_2_1.
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S161", "a)\tthe period for which the Personal Data will be stored, or if that is not possible, the criteria used to determine that period"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S162", "b)\tthe existence of the right to request from the controller access to and rectification or erasure of Personal Data or restriction of processing concerning the Data Subject or to object to processing as well as the right to data portability"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S163", "c)\twhere the processing is based on point (a) of EU GDPR Article 6(1) or point (a) of EU GDPR Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S164", "d)\tthe right to lodge a complaint with a supervisory authority"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S165", "e)\twhether the provision of Personal Data is a statutory or contractual requirement necessary to enter into a contract, as well as whether the Data Subject is obliged to provide the Personal Data and of the possible consequences of failure to provide such data"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S166", "f)\tthe existence of automated decision-making, including profiling, referred to in EU GDPR Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the Data Subject"));
            AddEmptyPara(doc);
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S156", "The organisation's external website(s) will include an online 'Privacy Notice' and an 'Internet Cookie Notice' that are designed to fulfil the requirements set forth in the EU GDPR and EU Member State applicable law. "));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S157", "Refer to the organisation's 'Privacy Notice' and 'Internet Cookie Notice' standard templates for guidance. All Privacy and Cookie Notices must be approved by the Data Protection Officer (DPO) prior to publication on any organisation website."));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S580", "The organisation's \"privacy\" notice and \"cookie\" notice will be reviewed and updated in accordance with EU GDPR provisions on an annual basis or as soon as new provisions of the regulation go into effect."));
             
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Heading and blank line, then four parts in order: Policy, a Procedure checklist,
        /// Compliance and Training.
        /// </summary>
        private static void Sub13_3(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S169.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S169", "13.3 - NOTIFICATION OF THE DATA SUBJECT OF FURTHER PROCESSING OF SUBJECT'S PERSONAL DATA"));          
            AddEmptyPara(doc);

            Sub13_3_1(doc);
            Sub13_3_2(doc);
            Sub13_3_3(doc);
            Sub13_3_4(doc);

        }
        /// <summary>
        /// Policy paragraph S171, then S156 and S173 as plain paragraphs, without a Procedure label
        /// in this part.
        /// </summary>
        private static void Sub13_3_1(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S171", "Where the organisation, when acting as the controller, intends to further process the Personal Data for a purpose other than that for which the Personal Data were collected, the organisation shall provide the Data Subject prior to that further processing with information on that other purpose and with any relevant further information as referred to in the policy Section 13.2 above."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S156", "The organisation's external website(s) will include an online 'Privacy Notice' and an 'Internet Cookie Notice' that are designed to fulfil the requirements set forth in the EU GDPR and EU Member State applicable law. "));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S173", "Refer to organisation's 'Privacy Notice' and 'Internet Cookie Notice' standard templates for guidance. All Privacy and Cookie Notices must be approved by the Data Protection Officer (DPO) prior to publication on any organisation website."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Procedure checklist a) to j), each item in the form 'Topic - description'. Article14_3_2
        /// reuses the lead-in S175 and items S176 to S183 for its own a) to h).
        /// </summary>
        private static void Sub13_3_2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S175", "The organisation will use automated assessment and reporting tools to assess Personal Data collection, processing, and use including verification that the privacy notice communicated to the Data Subject by the organisation contains the following information:"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S176", "a)\tIdentity and Contact Details - the identity and the contact details of the controller and, where applicable, the controller's representative"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S177", "b)\tDPO Contact Details - the contact details of the data protection officer, where applicable"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S178", "c)\tPurposes for Processing Personal Data - the purposes of the processing for which the Personal Data are intended as well as the legal basis for its processing"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S179", "d)\tLegitimate Interest - where the processing is based on point (f) of EU GDPR Article 6(1), the legitimate interests pursued by the controller or by a third party"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S180", "e)\tRecipients of Personal Data - the recipients or categories of recipients of the Personal Data, if any"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S181", "f)\tIntent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer Personal Data to a third country or international organisation"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S182", "g)\tRetention Period - the period for which the Personal Data will be stored, or if that is not possible, the criteria used to determine that period"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S183", "h)\tAccess and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of Personal Data"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S186", "i)\tObligation and Consequences to Data Subject - whether the provision of Personal Data is a statutory or contractual requirement, or a requirement"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S187", "j)\tExistence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in EU GDPR Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the Data Subject"));
            AddEmptyPara(doc);
            
            // Review paragraph S580, the third place this key closes a 13.x part.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S580", "The organisation's \"privacy\" notice and \"cookie\" notice will be reviewed and updated in accordance with EU GDPR provisions on an annual basis or as soon as new provisions of the regulation go into effect."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Compliance paragraph: the S83 label with body S190; Article14_3_3 looks up the same body
        /// key.
        /// </summary>
        private static void Sub13_3_3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S190", "The organisation's privacy notice template. Documentation containing the terms of the organisation's Data Retention policy."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Training paragraph S192, the last part of Article 13; Article 14 follows from
        /// Principles.
        /// </summary>
        private static void Sub13_3_4(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S90", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S192", "The organisation's employees, contractors, and third parties will be trained on the implementation and use of the organisation's privacy notice and cookie notice."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Counterpart of Article 13 for data not obtained from the Data Subject: title box (S193,
        /// contents level 1), a Policy paragraph, then subsections 14.1, 14.2 and 14.3 at contents
        /// level 2 (S196, S205, S219).
        /// </summary>
        private static void Article14(Independentsoft.Office.Word.WordDocument doc)
        {
           
            // The contents entry for this title uses key S193 and must carry the same text.
            AddBorderParagraph(doc,IL8N.IL8NHelper._getstring(category, "S193", "ARTICLE 14 - INFORMATION TO BE PROVIDED WHERE PERSONAL DATA HAVE NOT BEEN OBTAINED FROM THE DATA SUBJECT"));

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S195", "When the organisation is provided Personal Data that was not obtained from the Data Subject, the organisation will provide the following information to the Data Subject:"));
            AddEmptyPara(doc);

            Article14_1(doc);
            Article14_2(doc);
            Article14_3(doc);

        }
        /// <summary>
        /// Puts the 14.1 heading and a blank line ahead of the body written by Article14_1_1.
        /// </summary>
        private static void Article14_1(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S196.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S196", "14.1 - NOTIFICATION OF THE DATA SUBJECT AFTER OBTAINING PERSONAL DATA NOT COLLECTED DIRECTLY FROM THE DATA SUBJECT"));
            AddEmptyPara(doc);

            Article14_1_1(doc);

        }
        /// <summary>
        /// Policy list a) to f); items c) and e) reuse keys S152 and S154 from Sub13_1_1, the
        /// others are specific to this section. A Procedure paragraph (S581) follows the list.
        /// </summary>
        private static void Article14_1_1(Independentsoft.Office.Word.WordDocument doc)
        {
           
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S198", "Where Personal Data have not been obtained from the Data Subject, the organisation, when acting as the controller, shall provide the Data Subject with the following information:"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S199", "a)\tthe identity and the contact details of the controller and, where applicable, of the controller's representative"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S200", "b)\tthe contact details of the data protection officer, where applicable"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S152", "c)\tthe purposes of the processing for which the Personal Data are intended as well as the legal basis for the processing"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S202", "d)\tthe categories of Personal Data concerned"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S154", "e)\tthe recipients or categories of recipients of the Personal Data, if any"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S204", "f)\twhere applicable, that the controller intends to transfer Personal Data to a recipient in a third country or international organisation and the existence or absence of an adequacy decision by the Commission, or in the case of transfers referred to in EU GDPR Article 46 or 47, or the second subparagraph of EU GDPR Article 49(1), reference to the appropriate or suitable safeguards and the means to obtain a copy of them or where they have been made available"));
            AddEmptyPara(doc);

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S581", "The organisation, when acting as the controller, will send a notification containing the information outlined within this policy within the time frame specified above. The organisation will notify the Data Subject using a means that is consistent with the availability of the Data Subject's Personal Data."));
            AddEmptyPara(doc);

        }
        private static void Article14_2(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S205.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S205", "14.2 - NOTIFICATION OF THE DATA SUBJECT OF FAIR AND TRANSPARENT PROCESSING"));
            AddEmptyPara(doc);

            Article14_2_1(doc);

        }
        /// <summary>
        /// Policy list a) to g), then a second list a) to c) of deadlines introduced by S215, whose
        /// text refers to items a) and b) of the first list. Both lists restart their lettering at
        /// a), so moving items means checking that reference. Ends with the Procedure paragraph
        /// S582.
        /// </summary>
        private static void Article14_2_1(Independentsoft.Office.Word.WordDocument doc)
        {
           
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S207", "In addition to the information referred to in Section 14.1 above, the organisation, when acting as the controller, shall provide the Data Subject with the following information necessary to ensure fair and transparent processing in respect of the Data Subject:"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S161", "a)\tthe period for which the Personal Data will be stored, or if that is not possible, the criteria used to determine that period"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S209", "b)\twhere the processing is based on point (f) of EU GDPR Article 6(1), the legitimate interests pursued by the controller or by a third party"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S210", "c)\tthe existence of the right to request from the controller access to and rectification or erasure of Personal Data or restriction of processing concerning the Data Subject and to object to processing as well as the right to data portability"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S211", "d)\twhere processing is based on point (a) of EU GDPR Article 6(1) or point (a) of EU GDPR Article 9(2), the existence of the right to withdraw consent at any time, without affecting the lawfulness of processing based on consent before its withdrawal"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S212", "e)\tthe right to lodge a complaint with a supervisory authority"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S213", "f)\tfrom which source the Personal Data originate, and if applicable, whether it came from publicly accessible sources"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S214", "g)\tthe existence of automated decision-making, including profiling, referred to in EU GDPR Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the Data Subject"));
            AddEmptyPara(doc);

            // Plain lead-in for the second lettered list; its text points back at the first list.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S215", "The organisation, when acting as the controller, shall provide the information referred to in paragraphs a) and b) above:"));
            AddEmptyPara(doc);

            // Deadline items use the AddPara25 indent, the same level as the first list.
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S216", "a)\twithin a reasonable period after obtaining the Personal Data, but at the latest within one month, having regard to the specific circumstances in which the Personal Data are processed"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S217", "b)\tif the Personal Data are to be used for communication with the Data Subject, at the latest at the time of the first communication to that Data Subject or"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S218", "c)\tif a disclosure to another recipient is envisaged, at the latest when the Personal Data are first disclosed"));
            AddEmptyPara(doc);

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S582", "The organisation, when acting as the controller, will send a notification containing the information outlined within this policy within the time frame specified above. The organisation will notify the Data Subject using a means that is consistent with the availability of the Data Subject's Personal Data and provide simple instructions to the Data Subject regarding the methods available to withdraw consent of the use of the Data Subject's Personal Data."));
            AddEmptyPara(doc);

        }
        private static void Article14_3(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S219.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S219", "14.3 - NOTIFICATION OF THE DATA SUBJECT OF FURTHER PROCESSING OF SUBJECT'S PERSONAL DATA"));
            AddEmptyPara(doc);

            Article14_3_1(doc);
            Article14_3_2(doc);
            Article14_3_3(doc);
            Article14_3_4(doc);
            
        }
        /// <summary>
        /// Policy paragraph S221, which refers to Section 14.2 by number.
        /// </summary>
        private static void Article14_3_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S221", "Where the organisation, when acting as the controller, intends to further process the Personal Data for a purpose other than that for which the Personal Data were obtained, the organisation, when acting as the controller, shall provide the Data Subject prior to that further processing with information on that other purpose and with any relevant further information as referred to in Section 14.2 above."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Same checklist as Sub13_3_2 for items a) to h), then items i) (S234) and j) (S235)
        /// specific to this section, and a review paragraph under S188 instead of S580.
        /// </summary>
        private static void Article14_3_2(Independentsoft.Office.Word.WordDocument doc)
        {
           
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S175", "The organisation will use automated assessment and reporting tools to assess Personal Data collection, processing, and use including verification that the privacy notice communicated to the Data Subject by the organisation contains the following information:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S176", "a)\tIdentity and Contact Details - the identity and the contact details of the controller and, where applicable, the controller's representative"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S177", "b)\tDPO Contact Details - the contact details of the data protection officer, where applicable"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S178", "c)\tPurposes for Processing Personal Data - the purposes of the processing for which the Personal Data are intended as well as the legal basis for its processing"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S179", "d)\tLegitimate Interest - where the processing is based on point (f) of EU GDPR Article 6(1), the legitimate interests pursued by the controller or by a third party"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S180", "e)\tRecipients of Personal Data - the recipients or categories of recipients of the Personal Data, if any"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S181", "f)\tIntent to Transfer (if applicable) - where applicable, the fact that the controller intends to transfer Personal Data to a third country or international organisation"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S182", "g)\tRetention Period - the period for which the Personal Data will be stored, or if that is not possible, the criteria used to determine that period"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S183", "h)\tAccess and Erasure Rights - the existence of the right to request from the controller access to and rectification or erasure of Personal Data"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S234", "i)\tExistence of Automated Decision-Making - the existence of automated decision-making, including profiling, referred to in EU GDPR Article 22(1) and (4) and, at least in those cases, meaningful information about the logic involved, as well as the significance and the envisaged consequences of such processing for the Data Subject"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S235", "j)\tIndirectly Obtained Personal Data Notice - notice that Personal Data obtained not directly from the Data Subject also conforms to the above provision requirements"));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S188", "The organisation's privacy notice will be reviewed and updated in accordance with EU GDPR provisions on an annual basis or as soon as new provisions of the regulation go into effect."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Compliance paragraph: the S83 label with body key S190, shared with Sub13_3_3.
        /// </summary>
        private static void Article14_3_3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S190", "The organisation's privacy notice template."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Training paragraph under S192, shared with Sub13_3_4; this is the last content of the
        /// Principles group.
        /// </summary>
        private static void Article14_3_4(Independentsoft.Office.Word.WordDocument doc)
        {
           
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S90", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S192", "The organisation's employees, contractors, and third parties will be trained on the implementation and use of the organisation's privacy notice."));
            AddEmptyPara(doc);

        }


        /// <summary>
        /// Third and largest body group: H1 (S241, contents level 0), then Articles 24, 25, 27, 28,
        /// 30, 31, 32, 33, 34, 35, 37, 38 and 39. This order matches the level-1 entries under S241
        /// in TableOfContents.
        /// </summary>
        private static void Controller_Processor(Independentsoft.Office.Word.WordDocument doc)
        {
            // TableOfContents links here at level 0 through key S241.
            AddH1(doc, IL8N.IL8NHelper._getstring(category, "S241", "CONTROLLER AND PROCESSOR"));
            AddEmptyPara(doc);

            Article24(doc);
            Article25(doc);
            Article27(doc);
            Article28(doc);
            Article30(doc);
            Article31(doc);
            Article32(doc);
            Article33(doc);
            Article34(doc);
            Article35(doc);
            Article37(doc);
            Article38(doc);
            Article39(doc);

        }
        /// <summary>
        /// Title box (S242), then Policy, a numbered list of obligations, Procedure, Compliance and
        /// Training, one method each.
        /// </summary>
        private static void Article24(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S242.
            AddBorderParagraph(doc,IL8N.IL8NHelper._getstring(category, "S242", "ARTICLE 24 - RESPONSIBILITY OF THE CONTROLLER"));

            Article24_1(doc);
            Article24_2(doc);
            Article24_3(doc);
            Article24_4(doc);
            Article24_5(doc);

        }
        /// <summary>
        /// Single Policy paragraph under S244.
        /// </summary>
        private static void Article24_1(Independentsoft.Office.Word.WordDocument doc)
        {
           
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S244", "The organisation recognises that when acting as the controller that it has the responsibility to use commercially reasonable efforts to protect Personal Data and the rights of Data Subjects. This policy will be applied to Data Subjects consisting of general natural persons and to persons employed by the organisation. The organisation will exercise its responsibility based upon the guidance provided by the EU GDPR provisions."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Lead-in (S246), then three numbered obligations at the AddPara25 indent; item 3) is
        /// followed by the codes of conduct a) to k) (S250 to S260) at the deeper AddPara50 indent.
        /// Item h) names Articles 24, 25 and 32 of this policy, so its text depends on those
        /// section numbers.
        /// </summary>
        private static void Article24_2(Independentsoft.Office.Word.WordDocument doc)
        {
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S246", "The organisation and its entities shall:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S247", "1)\tTake into account the nature, scope, context and purposes of processing and the risk to the rights and freedoms of natural persons. The controller shall implement appropriate technical and organisational measures to ensure and to be able to demonstrate that processing is performed in accordance with the EU GDPR. Those measures shall be reviewed and updated where necessary."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S248", "2)\tWhere proportionate in relation to processing activities, implement the measures referred to in the paragraph above including the implementation of appropriate data protection policies by the controller."));
            AddEmptyPara(doc);
            
            // Item 3) ends in a colon and introduces the lettered list below it.
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S249", "3)\tAdhere to approved codes of conduct which include the following:"));
            AddEmptyPara(doc);
            
            // Lettered items go through AddPara50, whose indent value 720 is twice AddPara25's
            // 360, placing them under item 3).
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S250", "a)\tfair and transparent processing"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S251", "b)\tthe legitimate interests pursued by controllers in specific contexts"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S252", "c)\tthe collection of Personal Data"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S253", "d)\tthe pseudonymisation of Personal Data"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S254", "e)\tthe information provided to the public and to Data Subjects"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S255", "f)\tthe exercise of the rights of Data Subjects"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S256", "g)\tthe information provided to, and the protection of, children, and the manner in which the consent of the holders of parental responsibility over children is to be obtained"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S257", "h)\tthe measures and procedures referred to in Articles 24 and 25 of this policy and the measures to ensure security of processing referred to in Article 32 of this policy"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S258", "i)\tthe notification of Personal Data breaches to supervisory authorities and the communication of such Personal Data breaches to Data Subjects"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S259", "j)\tthe transfer of Personal Data to third countries or international organisations"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S260", "k)\tout-of-court proceedings and other dispute resolution procedures for resolving disputes between controllers and Data Subjects with regard to processing, without prejudice to the rights of Data Subjects pursuant to European Union EU GDPR Articles 77 and 79."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Procedure paragraph: the S76 label with body S262.
        /// </summary>
        private static void Article24_3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S262", "The organisation, when acting as the controller, will use automated assessment and reporting tools to perform a Data Protection Impact Assessment (DPIA) in compliance with the organisation's Information Security Policy and in compliance with the EU GDPR provisions related to the responsibility of the organisation."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// S263 is a second key holding the 'Compliance Verification Requirements: ' label; it is
        /// used here and in several later parts alongside S83.
        /// </summary>
        private static void Article24_4(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S263", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S264", "Documents containing the organisation's general data protection policy and employee data protection policy."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// S265 likewise holds the 'Training Considerations: ' label, a separate key from S90 with
        /// the same English text.
        /// </summary>
        private static void Article24_5(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S265", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S266", "The organisation's employees, contractors, and third parties will be trained on the implementation and use of this policy and its application to enable the organisation to meet its obligations and responsibilities as detailed in the Codes of Conduct detailed above."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S267), then Policy, Procedure, Compliance and Training parts.
        /// </summary>
        private static void Article25(Independentsoft.Office.Word.WordDocument doc)
        {
            
            // Linked at contents level 1 through key S267.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S267", "ARTICLE 25 - DATA PROTECTION BY DESIGN AND BY DEFAULT"));

            Article25_1(doc);
            Article25_2(doc);
            Article25_3(doc);
            Article25_4(doc);

        }
        /// <summary>
        /// Policy paragraph, two plain paragraphs, and a four-item list (S272 to S275: amount,
        /// extent, storage period, accessibility), followed by three paragraphs on project
        /// approval, the impact assessment and the security policy.
        /// </summary>
        private static void Article25_1(Independentsoft.Office.Word.WordDocument doc)
        {
           
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S269", "The organisation, when acting as the controller, will both at the time of determination of the means for processing and at the time of processing itself implement appropriate technical and organisational measures. Such measures are designed to ensure that, by default, that the rights of Data Subjects are protected and that the organisation complies with the EU GDPR."));
            AddEmptyPara(doc);
            
            AddPara(doc,IL8N.IL8NHelper._getstring(category, "S270", "The organisation shall implement technical and organisational measures for ensuring that, by default, only Personal Data which are necessary for each specific purpose of processing are processed. "));
            AddEmptyPara(doc);
            
            // Short lead-in ending in a colon, introducing the four numbered items below.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S271", "This obligation applies to the:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S272", "1)\tamount of Personal Data collected"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S273", "2)\textent that the Personal Data is processed"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S274", "3)\tperiod of time that the Personal Data is stored"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S275", "4)\taccessibility of the Personal Data"));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S276", "When projects are undertaken that include the designing of new systems and processes and/or when reviewing or modifying existing systems and processes, the organisation will ensure that the Data Protection requirements are identified and addressed in the planning stage of a given project. Before undertaking the development of new systems or processes or the modification of existing systems and processes, approval to proceed must be authorised by the Data Protection Officer (DPO)."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S277", "The organisation must ensure that a Data Protection Impact Assessment (DPIA) is performed in cooperation with the Data Project Officer (DPO). The Data Protection Officer (DPO) must review the uses of technology on the security of Personal Data in order to assess the impact on the Personal Data security prior to approving the implementation of new systems and processes, or the modification to existing systems and processes used to manage and/or secure Personal Data. The organisation's Information Security Policy and Procedures outlines the information security policies, practices, and controls designed and implemented to protect data classified and/or labelled as \"sensitive\" and/or \"confidential\"."));
            AddEmptyPara(doc);
            
            AddPara(doc,IL8N.IL8NHelper._getstring(category, "S583", "The Information Security Policy will be applied by the organisation to protect Personal Data and Data Subject rights."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Procedure paragraph: the S76 label with body S279.
        /// </summary>
        private static void Article25_2(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S279", "The organisation will use automated assessment and reporting tools to perform a Data Protection Impact Assessment (DPIA) in compliance with the organisation's Information Security Policy and in compliance with the EU GDPR provisions related to Personal Data protection by design and default."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Compliance paragraph: the S263 label with body S281.
        /// </summary>
        private static void Article25_3(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S263", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S281", "Records demonstrating that a Data Protection Impact Assessment (DPIA) was performed in conjunction with new system and process designs and/or when reviewing or modifying existing systems and processes."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Training paragraph: the S265 label with body S283.
        /// </summary>
        private static void Article25_4(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S265", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S283", "Employees and contractors that perform duties associated with projects where new systems and processes are designed and/or when reviewing or modifying existing systems will be trained in the organisation's Data Protection Impact Assessment process and associated risk management methodology."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S284), then Policy, Procedure and Training parts.
        /// </summary>
        private static void Article27(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S284.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S284", "ARTICLE 27 - REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNION"));

            Article27_1(doc);
            Article27_2(doc);
            Article27_3(doc);

        }
        /// <summary>
        /// Policy paragraph S286 and two plain follow-up paragraphs about the representative (S287,
        /// S288).
        /// </summary>
        private static void Article27_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S286", "In the case that the organisation or one of its entity's principal place of business is outside of the European Union (EU), but the organisation offers product and services to Data Subjects located within the EU, the organisation shall designate a representative in the EU."));
            AddEmptyPara(doc);
            
             AddPara(doc, IL8N.IL8NHelper._getstring(category, "S287", "The organisation's designated representative will act as the primary contact person responsible for responding to requests and inquiries submitted by Data Subjects and supervisory authorities acting on behalf of the EU or European EU Member States."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S288", "The designated representative shall be established in one of the EU Member States where the Data Subjects, whose Personal Data are processed in relation to the offering of goods or services to them, or whose behaviour is monitored, are located."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Procedure paragraph S290, ending in a colon, then three numbered items S291 to S293.
        /// </summary>
        private static void Article27_2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S290", "The organisation shall designate the representative in writing.  The representative will coordinate with the organisation's Data Protection Officer (DPO) to acquire necessary authorisation and support:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S291", "1)\tin all communications with Data Subjects"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S292", "2)\twhen cooperating with supervisory authorities"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S293", "3)\tall matters pertaining to the sub-processors operating in the European Union that are responding to Data Subject or supervisory authority inquiries"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Training paragraph: the S265 label with body S295.
        /// </summary>
        private static void Article27_3(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S265", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S295", "The designated representative will be trained on the organisation's policies and procedures used to respond to requests from Data Subjects and supervisory authorities."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S296), the article's own Policy and lead-in paragraphs, then five subsections
        /// 28.1 to 28.5. Their AddH2 headings are level-2 contents entries under keys S300, S312,
        /// S319, S322 and S325.
        /// </summary>
        private static void Article28(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S296.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S296", "ARTICLE 28 - PROCESSOR"));

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S298", "The organisation will take steps to ensure that the processing of Personal Data is secure, that Data Subject rights are protected, and that Personal Data processing by the organisation and its sub-processors complies with the organisation's information security policy and with the EU GDPR."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S299", "The organisation will undertake the following policies and procedures to ensure that the processor and its sub-processors comply with policy. These policies and procedures include:"));
            AddEmptyPara(doc);
            
            Article28Sub1(doc);
            Article28Sub2(doc);
            Article28Sub3(doc);
            Article28Sub4(doc);
            Article28Sub5(doc);

        }
        /// <summary>
        /// Puts the 28.1 heading and a blank line ahead of the body written by Article28Sub1_1.
        /// </summary>
        private static void Article28Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S300.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S300", "28.1 - APPOINTMENT OF A PROCESSOR"));
            AddEmptyPara(doc);

            Article28Sub1_1(doc);

        }
        /// <summary>
        /// Policy paragraph, lead-in S303 and eight processor obligations 1) to 8) (S304 to S311),
        /// then a Procedure paragraph S584.
        /// </summary>
        private static void Article28Sub1_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S302", "When the organisation acting as the controller desires to appoint a processer, the processor must agree to ensure compliance with the European Union General Data Protection Regulation (EU GPRR)."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S303", "The organisation, when acting as the controller, shall appoint a processor through written agreement. This written agreement will include the following terms pertaining to Personal Data processing and Data Subject rights protection to which the processor must agree. The processor will:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S304", "1)\tprocess Personal Data only on documented instructions from the controller"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S305", "2)\tensure that persons authorised to process the Personal Data have committed themselves to confidentiality of the relevant data"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S306", "3)\timplement appropriate technical and organisational measures based upon the organisation's Information Security Policy and EU GDPR provisions specifying measures required to protect Personal Data"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S307", "4)\tensure that all EU GDPR provisions with regard to the appointment of sub-processors are enforced through written agreements and in fact"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S308", "5)\tassist the organisation, when it is acting as the controller, by appropriate technical and organisational measures to enable the organisation to comply with Data Subjects' rights"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S309", "6)\tupon relationship termination, return or destroy Personal Data processed on behalf of the organisation, when it is acting as the controller based upon written instructions provided by the organisation"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S310", "7)\twhen required, assist the organisation, when it is acting as the controller in securing approval from supervisory authorities"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S311", "8)\tprovide all information necessary to enable the organisation, when it is acting as the controller to demonstrate compliance with the (EU GDPR) provisions"));
            AddEmptyPara(doc);
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S584", "The organisation will use automated software data collection and report analysis to identify third-party suppliers and/or service providers that provide Cloud-based services and online backup services that are linked to the information processing system. The organisation will use automated software data collection and report analysis to identify Personal Data on servers located outside of the organisation's facilities that may be on physical servers located in a data centre, or through a Cloud service."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Heading followed by three parts: Policy, Procedure and Compliance.
        /// </summary>
        private static void Article28Sub2(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S312.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S312", "28.2 - NOTIFICATION OF CONFLICTS BETWEEN CONTROLLER INSTRUCTIONS AND EU GDPR"));
            AddEmptyPara(doc);

            Article28Sub2_1(doc);
            Article28Sub2_2(doc);
            Article28Sub2_3(doc);

        }
        /// <summary>
        /// Single Policy paragraph under S314.
        /// </summary>
        private static void Article28Sub2_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S314", "In the case where the processor believes that the instructions provided by the controller conflict with EU GDPR provisions or EU Member State national law, the processor will immediately notify the controller."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Single Procedure paragraph under S316.
        /// </summary>
        private static void Article28Sub2_2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S316", "The organisation, when acting as the controller, will promptly respond to any notifications received from workforce members or third-party processors reporting conflicts between controller instructions and EU GDPR provisions or EU Member State national law. When the organisation is acting as the processor and operating on behalf of a third-party controller, the organisation will notify the third-party controller of any suspected conflicts between the third-party controller's instructions and EU GDPR provisions or EU Member State national law."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Compliance paragraph: the S83 label with body S318.
        /// </summary>
        private static void Article28Sub2_3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S318", "The organisation will maintain records of any notifications received from within the organisation or from third-party processers reporting conflicts between controller instructions and EU GDPR provisions or EU Member State national law. The organisation's response (both written and in relation to organisational changes in operating procedures) to any notifications received from third-party controllers and/or processors will be recorded and logged."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Puts the 28.3 heading and a blank line ahead of Article28Sub3_1.
        /// </summary>
        private static void Article28Sub3(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S319.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S319", "28.3 - APPOINTMENT OF SUB-PROCESSORS"));
            AddEmptyPara(doc);

            Article28Sub3_1(doc);

        }
        /// <summary>
        /// Policy and Procedure are written together in one method, the Procedure body under key
        /// S585.
        /// </summary>
        private static void Article28Sub3_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S321", "The organisation, when acting as the processor, may appoint sub-processors only after obtaining written approval from the controller. Approved sub-processors must comply with the same terms pertaining to Personal Data processing and Data Subject rights protection as agreed upon by the processer in its written agreement with the third-party controller."));
            AddEmptyPara(doc);
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S585", "The organisation will appoint sub-processors under written agreement that include the terms set forth between a third-party controller and the organisation when it is acting as the processor."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Puts the 28.4 heading and a blank line ahead of its single Policy paragraph.
        /// </summary>
        private static void Article28Sub4(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 2 through key S322.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S322", "28.4 - CONFIDENTIALITY"));
            AddEmptyPara(doc);

            Article28Sub4_1(doc);

        }
        /// <summary>
        /// One Policy paragraph under S324.
        /// </summary>
        private static void Article28Sub4_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S324", "The organisation, when acting as the processor, must ensure that all Personal Data processed is kept confidential."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Heading followed by four parts: Policy, Procedure, Compliance and Training.
        /// </summary>
        private static void Article28Sub5(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S325.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S325", "28.5 - SECURITY MEASURES"));
            AddEmptyPara(doc);

            Article28Sub5_1(doc);
            Article28Sub5_2(doc);
            Article28Sub5_3(doc);
            Article28Sub5_4(doc);

        }
        /// <summary>
        /// Policy paragraph S327 and four safeguards a) to d) under keys S328 to S331; Article32_1
        /// reuses the same four keys, so one translation serves both.
        /// </summary>
        private static void Article28Sub5_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S327", "The organisation, when acting as the processor, must implement technical and organisational security measures necessary to prevent unlawful or accidental access, disclosure, destruction, alteration or loss of Personal Data. Security measures may include those detailed below as appropriate:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S328", "a)\tthe pseudonymisation and encryption of Personal Data"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S329", "b)\tthe ability to ensure the ongoing confidentiality, integrity, availability and resilience of processing systems and services"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S330", "c)\tthe ability to restore the availability and access to Personal Data in a timely manner in the event of a physical or technical incident"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S331", "d)\ta process for regularly testing, assessing and evaluating the effectiveness of technical and organisational measures for ensuring the security of the processing"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Procedure paragraph S332; Article32_2 has the same English text under its own key S414.
        /// </summary>
        private static void Article28Sub5_2(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S332", "The organisation will use automated assessment and reporting tools to assess compliance with the organisation's Information Security Policy, handling of Personal Data, and the ability for the organisation to restore critical information processing system networks, components, and applications used to securely process, transmit, or store Personal Data."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// The S263 label stands alone as a list header, and the six record items a) to f) (S334 to
        /// S338, S586) carry the content.
        /// </summary>
        private static void Article28Sub5_3(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S263", "Compliance Verification Requirements: "), "");
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S334", "a)\tRecords of agreements between the third-party controller and the organisation when it is acting as the processor"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S335", "b)\tRecord of any authorisations for the organisation where a third-party controller authorised the organisation to appoint a sub-processor."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S336", "c)\tRecords of agreements between the organisation acting as the processor and a sub-processor"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S337", "d)\tRecords of information transferred between the third-party controller and the organisation acting as the processor in response to Data Subject and supervisory authority requests"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S338", "e)\tRecords of organisation when acting as the processor, requesting permission from the third-party controller to approve the organisation's use of a sub-processor of Personal Data supplied by the third-party controller"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S586", "f)\tRecords of organisation, when acting as the processor, security measures performance audits"));
            AddEmptyPara(doc);
            
        }
        /// <summary>
        /// Training label (S90) with lead-in S340, then three audit topics a) to c) (S341 to S343)
        /// at the AddPara25 indent.
        /// </summary>
        private static void Article28Sub5_4(Independentsoft.Office.Word.WordDocument doc)
        {
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S90", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S340", "Employees will be trained on the processes used to audit:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S341", "a)\tagreements between the organisation sub-processors used to act on its behalf"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S342", "b)\trecords containing the details concerning Personal Data transfer between the organisation and third parties, and"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S343", "c)\torganisational and technical measures implemented by the organisation's sub-processors used to protect Personal Data."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Title box (S344) and a Policy paragraph (S346), then subsections 30.1 to 30.4 linked at
        /// contents level 2 through S347, S372, S390 and S393.
        /// </summary>
        private static void Article30(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S344.
            AddBorderParagraph(doc,IL8N.IL8NHelper._getstring(category, "S344", "ARTICLE 30 - RECORDS OF PROCESSING ACTIVITIES"));

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S346", "The organisation will establish practices for the creation, maintenance, and auditing of Personal Data related controller and processor activities the organisation undertakes."));
            AddEmptyPara(doc);

            Article30Sub1(doc);
            Article30Sub2(doc);
            Article30Sub3(doc);
            Article30Sub4(doc);
            
        }
        /// <summary>
        /// Heading, then five parts in order: Policy, the records requirements list, Procedure,
        /// Compliance and Training.
        /// </summary>
        private static void Article30Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S347.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S347", "30.1 - ORGANISATION CONTROLLER RECORDS"));
            AddEmptyPara(doc);

            Article30Sub1_1(doc);
            Article30Sub1_2(doc);
            Article30Sub1_3(doc);
            Article30Sub1_4(doc);
            Article30Sub1_5(doc);

        }
        /// <summary>
        /// Policy paragraph S349 followed by the record contents a) to g), keys S350 to S356.
        /// </summary>
        private static void Article30Sub1_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S349", "The organisation, when acting as the controller, and, where applicable, the organisation's representative, shall maintain a record, in writing and including in electronic form, of processing activities under its responsibility. That record shall contain all of the following information:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S350", "a)\tthe name and contact details of the organisation, when acting as the controller and, where applicable, any joint controllers of the organisation, the organisation representative and the Data Protection Officer"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S351", "b)\tthe purposes of the processing of Personal Data"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S352", "c)\ta description of the categories of Data Subjects and of the categories of Personal Data"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S353", "d)\tthe categories of recipients to whom the Personal Data have been or will be disclosed including recipients in third countries or international organisations"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S354", "e)\twhere applicable, transfers of Personal Data to a third country or an international organisation, including the identification of that third country or international organisation and, in the case of transfers referred to in the second subparagraph of EU GDPR Article 49(1), the documentation of suitable safeguards"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S355", "f)\twhere possible, the envisaged time limits for erasure of the different categories of data"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S356", "g)\twhere possible, a general description of the technical and organisational security measures referred to in EU GDPR Article 32(1)"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// The S357 label stands alone as a list header, followed by eight requirement items a) to
        /// h), keys S358 to S365.
        /// </summary>
        private static void Article30Sub1_2(Independentsoft.Office.Word.WordDocument doc)
        {
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S357", "Controller Records Requirements:"), "");
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S358", "a)\tname and contact details associated with the controller or joint controllers, and the Data Protection Officer"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S359", "b)\tpurposes of processing,"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S360", "c)\tcategories of Data Subjects,"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S361", "d)\tcategories of Personal Data collected or processed,"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S362", "e)\tcategories of recipients of Personal Data where Personal Data will be disclosed to third parties,"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S363", "f)\tlogs detailing the transfer of Personal Data to third countries and international organisations including details of suitable data protection safeguards undertaken,"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S364", "g)\tplanned time limits for when Personal Data is to be erased,"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S365", "h)\ttechnical description of organisational security measures use to protect Personal Data"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Procedure paragraph: the S76 label with body S367.
        /// </summary>
        private static void Article30Sub1_3(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S367", "The organisation will use automated assessment and reporting tools to perform a Data Protection Impact Assessment (DPIA) in compliance with the organisation's Information Security Policy and in compliance with the EU GDPR provisions related to controller records."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Compliance paragraph: the S263 label with body S369.
        /// </summary>
        private static void Article30Sub1_4(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S263", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S369", "An annual audit of the records detailed above will be carried out by the organisation to verify that systems and processing are creating, updating, and storing records in compliance with this policy. A Data Retention Schedule will be created and maintained by the organisation."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Training paragraph: the S265 label with body S371; Article30Sub2_5 uses the same body
        /// key.
        /// </summary>
        private static void Article30Sub1_5(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S265", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S371", "Employees of the organisation will be trained on the policies, procedures, and system used to create, update, and maintain the records necessary to demonstrate compliance with the EU GDPR and EU Member State national law."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Heading, then five parts mirroring 30.1 for processor records.
        /// </summary>
        private static void Article30Sub2(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S372.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S372", "30.2 - ORGANISATION PROCESSOR RECORDS"));
            AddEmptyPara(doc);

            Article30Sub2_1(doc);
            Article30Sub2_2(doc);
            Article30Sub2_3(doc);
            Article30Sub2_4(doc);
            Article30Sub2_5(doc);

        }
        /// <summary>
        /// Policy paragraph S374 followed by four record contents a) to d), keys S375 to S378.
        /// </summary>
        private static void Article30Sub2_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S374", "The organisation, when acting as the processor and, where applicable, the organisation's representative shall maintain a record, in writing and including in electronic form, of all categories of processing activities carried out on behalf of a controller, containing: "));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S375", "a)\tthe name and contact details of the organisation, when acting as the processor, or the organisation's processors and of each third-party controller on behalf of which the organisation acting as the processor is acting, and, where applicable, of the third-party controller's or the organisation processor's representative, and the Data Protection Officer (DPO)"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S376", "b)\tthe categories of the organisation's processing or Personal Data carried out on behalf of each third-party controller"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S377", "c)\twhere applicable, transfers of Personal Data to a third country or an international organisation, including the identification of that third country or international organisation and, in the case of transfers referred to in the second subparagraph of EU GDPR Article 49(1), the documentation of suitable safeguards"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S378", "d)\twhere possible, a general description of the technical and organisational security measures referred to in EU GDPR Article 32(1)"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Label paragraph S379 as a list header, followed by four requirements numbered 1) to 4),
        /// keys S380 to S383.
        /// </summary>
        private static void Article30Sub2_2(Independentsoft.Office.Word.WordDocument doc)
        {
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S379", "Processor Records Requirements"), "");
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S380", "1)\tname and contact details associated with the processor or processors along with the controller on whose behalf the processor is acting, contact information for any representatives for the controller(s) and processor(s) and the respective Data Protection Officer(s)"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S381", "2)\tdetails of the processing performed for each controller"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S382", "3)\tlogs detailing the transfer of Personal Data to third countries and international organisations including details of suitable data protection safeguards undertaken"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S383", "4)\ttechnical description of organisational security measures used to protect Personal Data"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Procedure paragraph: the S76 label with body S385.
        /// </summary>
        private static void Article30Sub2_3(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S385", "The organisation will use automated assessment and reporting tools to perform a Data Protection Impact Assessment (DPIA) in compliance with the organisation's Information Security Policy and in compliance with the EU GDPR provisions related to processor records."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Compliance paragraph: the S263 label with body S370.
        /// </summary>
        private static void Article30Sub2_4(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S263", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S370", "An annual audit of the following records will be carried out by the organisation to verify that systems and processing are creating, updating, and storing records in compliance with this policy. The organisation will create and maintain an Inventory of Processing Activities that will be reviewed and updated on a periodic basis."));
            AddEmptyPara(doc);
            
        }
        /// <summary>
        /// Training paragraph reusing body key S371 from Article30Sub1_5.
        /// </summary>
        private static void Article30Sub2_5(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S265", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S371", "Employees of the organisation will be trained on the policies, procedures, and system used to create, update, and maintain the records necessary to demonstrate compliance with the EU GDPR and EU Member State national law."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Puts the 30.3 heading and a blank line ahead of its single Policy paragraph.
        /// </summary>
        private static void Article30Sub3(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S390.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S390", "30.3 - RECORDS ACCESS BY SUPERVISORY AUTHORITIES"));
            AddEmptyPara(doc);

            Article30Sub3_1(doc);

        }
        /// <summary>
        /// One Policy paragraph under S392.
        /// </summary>
        private static void Article30Sub3_1(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S392", "The organisation when acting as the controller or the processor and, where applicable, the organisation's representative, shall make the records available to the supervisory authority on request."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Heading, then a Policy paragraph and a Procedure with two alternatives.
        /// </summary>
        private static void Article30Sub4(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 2 through key S393.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S393", "30.4 - EXEMPTIONS TO CONTROLLER AND PROCESSING RECORD KEEPING OBLIGATIONS"));
            AddEmptyPara(doc);

            Article30Sub4_1(doc);
            Article30Sub4_2(doc);

        }
        /// <summary>
        /// Policy paragraph S395, which refers to Sections 30.1 and 30.2 of this document by
        /// number.
        /// </summary>
        private static void Article30Sub4_1(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S395", "The organisation recognises that per EU GDPR Article 30, the obligations referred to in this EU GDPR Policies and Procedures Sections 30.1 and 30.2 above shall not apply to an enterprise or an organisation employing fewer than 250 persons unless the processing it carries out is likely to result in a risk to the rights and freedoms of Data Subjects, the processing is not occasional, or the processing includes special categories of data as referred to in EU GDPR Article 9(1) or Personal Data relating to criminal convictions and offences referred to in EU GDPR Article 10."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Procedure paragraph S397 ending in a colon, then two alternatives a) and b) (S398,
        /// S399).
        /// </summary>
        private static void Article30Sub4_2(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S397", "In the case that the organisation deems it is exempt from the obligations set forth in this EU GDPR Policies and Procedures Sections 30.1 and 30.2, the organisation will substantiate the basis of the exemption through either:"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S398", "a)\ta legal opinion acquired by the organisation from a third party that possesses expertise in the application of the provisions contained within the EU GDPR Article 30, or"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S399", "b)\tthrough a written approval acquired by the organisation from a supervisory authority."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S400), then a Policy paragraph and a Procedure paragraph.
        /// </summary>
        private static void Article31(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S400.
            AddBorderParagraph(doc,IL8N.IL8NHelper._getstring(category, "S400", "ARTICLE 31 - COOPERATION WITH THE SUPERVISORY AUTHORITY"));

            Article31Sub1(doc);
            Article31Sub2(doc);

        }
        /// <summary>
        /// One Policy paragraph under S402.
        /// </summary>
        private static void Article31Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S402", "The organisation, when acting as a controller, and the processor and, where applicable, their representatives, shall cooperate, on request, with the supervisory authority in the performance of its tasks."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// One Procedure paragraph under S404.
        /// </summary>
        private static void Article31Sub2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S404", "All organisation efforts to cooperate with supervisory authorities will be documented and logged."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S405), two unheaded parts (Policy, Procedure), then three H2 subsections 32.1
        /// to 32.3 linked at contents level 2 through S415, S424 and S427.
        /// </summary>
        private static void Article32(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S405.
            AddBorderParagraph(doc,IL8N.IL8NHelper._getstring(category, "S405", "ARTICLE 32 - SECURITY OF PROCESSING"));

            Article32_1(doc);
            Article32_2(doc);
            
            // The unheaded Policy and Procedure parts above come before the first 32.x heading, so
            // they appear directly under the title box.
            Article32Sub1(doc);
            Article32Sub2(doc);
            Article32Sub3(doc);

        }
        /// <summary>
        /// Policy paragraph S407 and lead-in S408, then safeguards a) to d) reusing keys S328 to
        /// S331 from Article28Sub5_1.
        /// </summary>
        private static void Article32_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S407", "The organisation will implement appropriate technical and organisational measures based upon the organisation's Information Security Policy which is based upon measures specified in ISO 27001:2013 and other security best practice safeguards to ensure a level of security appropriate to the risk."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S408", "Other security safeguards may include those detailed below as appropriate:"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S328", "a)\tthe pseudonymisation and encryption of Personal Data"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S329", "b)\tthe ability to ensure the ongoing confidentiality, integrity, availability and resilience of processing systems and services"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S330", "c)\tthe ability to restore the availability and access to Personal Data in a timely manner in the event of a physical or technical incident"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S331", "d)\ta process for regularly testing, assessing and evaluating the effectiveness of technical and organisational measures for ensuring the security of the processing"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Procedure paragraph under S414, with the same English text as S332 in Article28Sub5_2.
        /// </summary>
        private static void Article32_2(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S414", "The organisation will use automated assessment and reporting tools to assess compliance with the organisation's Information Security Policy, handling of Personal Data, and the ability for the organisation to restore critical information processing system networks, components, and applications used to securely process, transmit, or store Personal Data."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Puts the 32.1 heading ahead of its Policy and Procedure parts.
        /// </summary>
        private static void Article32Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S415.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S415", "32.1 - ORGANISATION AND THIRD-PARTY SUPPLIER SECURITY SAFEGUARDS"));
            AddEmptyPara(doc);

            Article32Sub1_1(doc);
            Article32Sub1_2(doc);

        }
        /// <summary>
        /// One Policy paragraph under S417.
        /// </summary>
        private static void Article32Sub1_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S417", "In assessing the appropriate level of security, account shall be taken in particular of the risks that are presented by processing, especially from accidental or unlawful destruction, loss, alteration, unauthorised disclosure of, or access to Personal Data transmitted, stored or otherwise processed."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Procedure lead-in S419 ending in a colon, then four assessment items a) to d), keys S420
        /// to S423.
        /// </summary>
        private static void Article32Sub1_2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S419", "The organisation will use automated assessment and reporting tools to assess:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S420", "a)\tthe organisation's implementation of safeguards detailed in the organisation's Information Security Policy"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S421", "b)\tthe security of the organisation's information processing system"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S422", "c)\tthird-party supplier and service provider compliance with the organisation's Information Security Policy"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S423", "d)\tthird-party supplier and service provider compliance with contractual terms and provisions designed to protect Personal Data and the rights of Data Subjects"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Puts the 32.2 heading ahead of its single Policy paragraph.
        /// </summary>
        private static void Article32Sub2(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S424.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S424", "32.2 - ORGANISATION CODE OF CONDUCT"));
            AddEmptyPara(doc);

            Article32Sub2_1(doc);
            
        }
        /// <summary>
        /// One Policy paragraph under S426.
        /// </summary>
        private static void Article32Sub2_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S426", "Adherence to an approved code of conduct as referred to in EU GDPR Article 40 or an approved certification mechanism as referred to in EU GDPR Article 42 which is permitted for use in demonstrating compliance with the above listed Article 31.1 of this policy."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Heading, then Policy, Procedure and Compliance parts.
        /// </summary>
        private static void Article32Sub3(Independentsoft.Office.Word.WordDocument doc)
        {
            // The longest heading in the document; the S427 entry in TableOfContents must hold
            // exactly the same text for the link to reach this bookmark.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S427", "32.3 - EXPLICIT AUTHORISATION OF THIRD PARTIES REQUIRED TO PROCESS PERSONAL DATA HELD BY THE ORGANISATION ACTING AS THE CONTROLLER OR ON ITS BEHALF"));
            AddEmptyPara(doc);

            Article32Sub3_1(doc);
            Article32Sub3_2(doc);
            Article32Sub3_3(doc);

        }
        /// <summary>
        /// One Policy paragraph under S429.
        /// </summary>
        private static void Article32Sub3_1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S429", "The organisation, when acting as the controller, and/or a processor shall take steps to ensure that any natural person acting under the authority of the organisation as the controller or the processor who has access to Personal Data does not process them except on instructions from the organisation as the controller, unless he or she is required to do so by European Union (EU) or EU Member State national law."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// One Procedure paragraph under S431.
        /// </summary>
        private static void Article32Sub3_2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S431", "The organisation will conduct audits upon third-party suppliers and service providers used to process Personal Data on the organisation's behalf to determine compliance with written instructions provided by the organisation to third-party suppliers and service providers."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Compliance paragraph: the S83 label with body S433.
        /// </summary>
        private static void Article32Sub3_3(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S433", "Records of organisation audits of third-party supplier and service provider Personal Data processing activities performed on behalf of the organisation."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S434), then Policy, Procedure, Compliance and Training parts.
        /// </summary>
        private static void Article33(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S434.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S434", "ARTICLE 33 - NOTIFICATION OF A PERSONAL DATA BREACH TO THE SUPERVISORY AUTHORITY"));

            Article33_1(doc);
            Article33_2(doc);
            Article33_3(doc);
            Article33_4(doc);

        }
        /// <summary>
        /// Policy paragraph S436, the notification-deadline paragraph S437, the processor paragraph
        /// S438, a lead-in S439 with four numbered contents items S440 to S443, then the
        /// phased-delivery paragraph S444 and the register paragraph S445.
        /// </summary>
        private static void Article33_1(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S436", "The organisation recognises the regulatory requirement that a supervisory authority is to be notified when the organisation experiences a Personal Data breach."));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S437", "In the case of a Personal Data breach, the organisation will without undue delay and, where feasible, not later than 72 hours after having become aware of it, notify the Personal Data breach to the supervisory authority competent in accordance with General Data Protection Regulation (GDPR) Article 55, unless the Personal Data breach is unlikely to result in a risk to the rights and freedoms of natural persons. Where the notification to the supervisory authority is not made within 72 hours, it shall be accompanied by reasons for the delay."));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S438", "In cases where the organisation acts as a processor for a third-party controller, the organisation will notify the third-party controller without undue delay after becoming aware of a Personal Data breach."));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S439", "The notification will contain information which:"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S440", "1)\tdescribes the nature of the Personal Data breach including where possible, the categories and approximate number of Data Subjects concerned and the categories and approximate number of Personal Data records concerned"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S441", "2)\tcommunicates the name and contact details of the data protection officer or other contact point where more information can be obtained"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S442", "3)\tdescribes the likely consequences of the Personal Data breach"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S443", "4)\tdescribes the measures taken or proposed to be taken by the controller to address the Personal Data breach, including, where appropriate, measures to mitigate its possible adverse effects"));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S444", "Where, and in so far as, it is not possible to provide the information at the same time, the information is to be provided in phases without undue further delay."));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S445", "The organisation will maintain a Data Breach Register that is used to document any Personal Data breaches, comprising the facts relating to the Personal Data breach, its effects and the remedial action taken. That documentation shall enable the supervisory authority to verify compliance with the EU GDPR Article 55."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Procedure paragraph S447 with two numbered items S448 and S449; Article34Sub2 repeats
        /// the same three keys.
        /// </summary>
        private static void Article33_2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S447", "The organisation will conduct post breach reviews and conduct \"forensic\" analysis reviews of suspected and actual breaches of Personal Data assets and information processing systems to:"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S448", "1)\tidentify training, procedural safeguards, and technology options to be used for the further hardening of information processing systems and to protect Data Subject rights and Personal Data"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S449", "2)\tverify that responses to suspected or actual Personal Data breach incidents were  in compliance with organisation policies, European Union regulations, and relevant national and state law"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// The S263 label stands alone as a list header over four numbered records, keys S451 to
        /// S454.
        /// </summary>
        private static void Article33_3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S263", "Compliance Verification Requirements: "), "");
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S451", "1)\tThe organisation's Data Breach Notification Form used to notify supervisory authorities"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S452", "2)\tRecords of any Personal data breach notifications sent to supervisory authorities"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S453", "3)\tRecords of any measures taken or proposed by the organisation to address the Personal Data breach"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S454", "4)\tData Breach Register and any additional records associated with any known Personal Data breaches"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// The Training label gets no body run; the training text follows as a separate plain
        /// paragraph (S455) rather than as the label's second run.
        /// </summary>
        private static void Article33_4(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S265", "Training Considerations: "), "");
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S455", "Employees will be trained on how to: a) document known Personal Data breach incidents and associated facts, b) prepare and submit Personal Data breach notifications to supervisory authorities, and c) document measures taken or proposed by the organisation to address a Personal Data breach."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S456), then Policy, Procedure, Compliance and Training parts.
        /// </summary>
        private static void Article34(Independentsoft.Office.Word.WordDocument doc)
        {
           
            // Linked at contents level 1 through key S456.
            AddBorderParagraph(doc,IL8N.IL8NHelper._getstring(category, "S456", "ARTICLE 34 - COMMUNICATION OF A PERSONAL DATA BREACH TO THE DATA SUBJECT"));

            Article34Sub1(doc);
            Article34Sub2(doc);
            Article34Sub3(doc);
            Article34Sub4(doc);

        }
        /// <summary>
        /// Policy paragraph and two plain paragraphs, then items 1) to 3) at the AddPara25 indent,
        /// with a) to c) under item 2) at the AddPara50 indent. Item 3) returns to the outer level
        /// after that sub-list.
        /// </summary>
        private static void Article34Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S458", "The organisation recognises the regulatory requirement whereby when the organisation experiences a Personal Data breach that the affected Data Subjects are to be notified of the Personal Data breach incident."));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S459", "When the Personal Data breach is likely to result in a high risk to the rights and freedoms of natural persons of the European Union (EU), the organisation will communicate the Personal Data breach to the Data Subject without undue delay. In the event the individual notification would result in disproportionate effort, the organisation will instead provide a public communication or similar measure whereby the Data Subjects are informed in an equally effective manner."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S460", "Such notifications are to be performed in accordance with the following requirements:"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S461", "1)\tIn the event that the organisation determines that a Personal Data breach is likely to result in a high risk to the rights and freedoms of natural persons, the organisation shall communicate the Personal Data breach to the Data Subjects affected by such a breach without undue delay."));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S462", "2)\tThe communication to the Data Subject of the Personal Data breach will describe in clear and plain language the nature of the Personal Data breach and contain at least the information and measures referred to below:"));
            AddEmptyPara(doc);
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S463", "a)\tthe name and contact details of the organisation's data protection officer and/or other contact point where more information can be obtained."));
            AddEmptyPara(doc);
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S464", "b)\ta description of the potential consequences of the Personal Data breach"));
            AddEmptyPara(doc);
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S465", "c)\ta description of the measures taken or proposed to be taken by the organisation, when acting as the controller, to address the Personal Data breach including measures, where possible, to mitigate the breach's possible adverse effects"));
            AddEmptyPara(doc);
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S466", "3)\tThe organisation will document all Personal Data breach notifications sent to affected Data Subjects, maintain a log of Data Subject breach notifications sent to Data Subjects, and any correspondences between the organisation and Data Subjects concerning the Personal Data breach."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Same Procedure block as Article33_2, keys S447, S448 and S449.
        /// </summary>
        private static void Article34Sub2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S447", "The organisation will conduct post breach reviews and conduct \"forensic\" analysis reviews of suspected and actual breaches of Personal Data assets and information processing systems to:"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S448", "1)\tidentify training, procedural safeguards, and technology options to be used for the further hardening of information processing systems and to protect Data Subject rights and Personal Data"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S449", "2)\tverify that responses to suspected or actual Personal Data breach incidents were  in compliance with organisation policies, European Union regulations, and relevant national and state law"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Compliance paragraph: the S263 label with body S472, which lists its records inline as
        /// a) to d) rather than as separate paragraphs.
        /// </summary>
        private static void Article34Sub3(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S263", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S472", "Records of: a) Personal Data breach notifications sent to Data Subjects, b) Data Breach Notification to Data Subjects form used to communicate Personal Data breach incidents to Data Subjects, c) Personal Data breach notification logs d) copies of all correspondences sent to Data Subjects concerning Personal Data breach incidents"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Training paragraph: the S265 label with body S474, again with inline a) to c).
        /// </summary>
        private static void Article34Sub4(Independentsoft.Office.Word.WordDocument doc)
        {

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S265", "Training Considerations: "), IL8N.IL8NHelper._getstring(category, "S474", "Employees will be trained on how to a) prepare and submit Personal Data breach notifications to Data Subjects, b) create and maintain a Personal Data breach notification log, and, c) respond to correspondence to Data Subjects concerning incidents involving Personal Data."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S475), then the Policy part and a combined Procedure/Compliance/Source part.
        /// </summary>
        private static void Article35(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S475.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S475", "ARTICLE 35 - DATA PROTECTION IMPACT ASSESSMENT"));

            Article35Sub1(doc);
            Article35Sub2(doc);

        }
        /// <summary>
        /// Policy paragraph and two plain paragraphs, five numbered assessment items (S480 to
        /// S484), a lead-in S485, then 14 review topics a) to n) at the AddPara50 indent (S486 to
        /// S498, then S589), and a closing paragraph S499.
        /// </summary>
        private static void Article35Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S477", "The organisation will, prior to the processing of Personal Data, carry out an assessment of the impact of the envisaged processing operations on the protection of Personal Data."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S478", "As required under the EU GDPR, the Data Protection Impact Assessment process will include a review to assess if Personal Data processing is performed in accordance with the data protection impact assessment at least when there is a change of the risk represented by processing operations."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S479", "The Data Protection Impact Assessment will cover the following:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S480", "1)\ta systematic description of the envisaged processing operations and the purposes of the processing, including, where applicable, the legitimate interests pursued by the organisation, when acting as the controller"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S481", "2)\tan assessment of the necessity and proportionality of the processing operations in relation to the purposes"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S482", "3)\tan assessment of the risks to the rights and freedoms of Data Subjects"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S483", "4)\tthe measures envisaged to address the risks, including safeguards, security measures and mechanisms to ensure the protection of Personal Data and to demonstrate compliance with this Regulation taking into account the rights and legitimate interests of Data Subjects and other persons concerned."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S484", "5)\tWhere necessary, the organisation, when acting as the controller, shall carry out a review to assess if processing is performed in accordance with the data protection impact assessment at least when there is a change of the risk represented by processing operations."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S485", "This review should cover the following:"));
            AddEmptyPara(doc);
            
            // Review topics use AddPara50, one indent level deeper than the numbered items above,
            // although the plain lead-in S485 sits between them.
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S486", "a)\tdata minimisation"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S487", "b)\tde-identification"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S488", "c)\ttechnical and organisational measures"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S489", "d)\tprivacy by design"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S490", "e)\tadding extra transparency"));
            AddEmptyPara(doc);

            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S491", "f)\tadditional layers of encryption"));
            AddEmptyPara(doc);

            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S492", "g)\tmulti-factor authentication"));
            AddEmptyPara(doc);

            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S493", "h)\tdata retention limits"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S494", "i)\trestricted access"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S495", "j)\topt-out options"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S496", "k)\tanonymisation"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S497", "l)\tencryption, hashing, salting"));
            AddEmptyPara(doc);

            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S498", "m)\tother technical security methods used to protect"));
            AddEmptyPara(doc);

            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S589", "n)\tdata minimisation"));
            AddEmptyPara(doc);

            // Closing paragraph S499 after the last review topic n).
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S499", "Then the organisation will reduce the risks and vulnerabilities to an appropriate and reasonable level or to the greatest extent possible though ongoing management. The risk analysis will be performed following industry best practice standards. A Data Protection Impact Assessment will be completed no less than one time a year or after successful implementation of any major system change. Major system change would include an office relocation, replacement of system components containing confidential, sensitive, and personally identifiable information, etc."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Procedure (S76 with S500), Compliance (S83 with S587) and the Article 35 Source line
        /// S501, all written in this one method.
        /// </summary>
        private static void Article35Sub2(Independentsoft.Office.Word.WordDocument doc)
        {
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S500", "The organisation will use automated assessment and reporting tools to perform a Data Protection Impact Assessment (DPIA) in compliance with the organisation's Information Security Policy and in compliance with the EU GDPR Article 35. The organisation will maintain a Data Protection Impact Assessment register that logs when assessments are performed and summarises the outcome of each assessment performed by the organisation."));
            AddEmptyPara(doc);

            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S587", "Periodic review of the organisation's Data Protection Impact Assessment register."));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S501", "Source: GDPR Article 35"));

            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S502), then one part holding Policy and Compliance.
        /// </summary>
        private static void Article37(Independentsoft.Office.Word.WordDocument doc)
        {
            
            // Linked at contents level 1 through key S502.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S502", "ARTICLE 37 - DESIGNATION OF THE DATA PROTECTION OFFICER"));

            Article37Sub1(doc);

        }
        /// <summary>
        /// Policy paragraph S504 and Compliance paragraph S588; Article38Sub3 has the same English
        /// Compliance text under key S517.
        /// </summary>
        private static void Article37Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S504", "The organisation will appoint an individual as the organisation's Data Protection Officer (DPO). The Data Protection Officer (DPO) will be required by the organisation to possess the knowledge and qualifications necessary to enable the organisation to protect Personal Data, identify and mitigate risks to Personal Data protection, and facilitate the organisation's compliance with EU GDPR provisions and EU Member State national law."));
            AddEmptyPara(doc);
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S588", "Maintain a record of the name and contact details for the Data Protection Officer and a summary of appointed Data Protection Officer's qualifications."));
             
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S505), then Policy, Procedure and Compliance parts.
        /// </summary>
        private static void Article38(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S505.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S505", "ARTICLE 38 - POSITION OF THE DATA PROTECTION OFFICER"));

            Article38Sub1(doc);
            Article38Sub2(doc);
            Article38Sub3(doc);

        }
        /// <summary>
        /// Policy paragraph S507 and six role items S508 to S513, numbered in the '1.' form rather
        /// than '1)'.
        /// </summary>
        private static void Article38Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S507", "The organisation will enable the Data Protection Officer (DPO) to perform the following role within the organisation in an effort to protect Personal Data and Data Subject rights:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S508", "1.\tThe organisation shall ensure that the Data Protection Officer (DPO) is involved, properly and in a timely manner, in all issues which relate to the protection of Personal Data."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S509", "2.\tThe organisation shall support the Data Protection Officer (DPO) in performing the tasks referred to in EU GDPR Article 39 by providing resources necessary to carry out those tasks and access to Personal Data and processing operations, and to maintain his or her expert knowledge."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S510", "3.\tThe organisation shall ensure that the Data Protection Officer (DPO) does not receive any instructions regarding the exercise of those tasks. He or she shall not be dismissed or penalised by the controller or the processor for performing his tasks. The Data Protection Officer (DPO) shall directly report to the highest management level of the controller or the processor."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S511", "4.\tData subjects may contact the Data Protection Officer (DPO) with regard to all issues related to processing of their Personal Data and to the exercise of their rights under the EU GDPR."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S512", "5.\tThe Data Protection Officer (DPO) shall be bound by secrecy or confidentiality concerning the performance of his or her tasks, in accordance with European Union (EU) or EU Member State law."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S513", "6.\tThe Data Protection Officer (DPO) may fulfil other tasks and duties. The controller or processor shall ensure that any such tasks and duties do not result in a conflict of interests."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// One Procedure paragraph under S515.
        /// </summary>
        private static void Article38Sub2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S515", "The organisation will ensure that any employment agreement or any written agreement with a third party to act as the Data Protection Officer (DPO) clearly specifies the roles and responsibilities that are to be undertaken by the Data Protection Officer (DPO) necessary to oversee the protection of Personal Data and Data Subject rights."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Compliance paragraph: the S83 label with body S517.
        /// </summary>
        private static void Article38Sub3(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S83", "Compliance Verification Requirements: "), IL8N.IL8NHelper._getstring(category, "S517", "Maintain a record of the name and contact details for the Data Protection Officer and a summary of appointed Data Protection Officer's qualifications."));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Title box (S518), the unheaded Policy part from Article39Sub1, then the two H2
        /// subsections from Article39_1 (key S528) and Article39_3 (key S533), whose heading texts
        /// number them 39.1 and 39.2.
        /// </summary>
        private static void Article39(Independentsoft.Office.Word.WordDocument doc)
        {

            // Linked at contents level 1 through key S518.
            AddBorderParagraph(doc, IL8N.IL8NHelper._getstring(category, "S518", "ARTICLE 39 - TASKS OF THE DATA PROTECTION OFFICER"));

            Article39Sub1(doc);
            Article39_1(doc);
            Article39_3(doc);

        }
        /// <summary>
        /// Policy paragraph S520, item 1. (S521) with tasks a) to e) (S522 to S526) at the
        /// AddPara50 indent, then item 2. (S527) back at the AddPara25 indent.
        /// </summary>
        private static void Article39Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S520", "The organisation's Data Protection Officer (DPO), or a third party appointed the role of the Data Protection Officer (DPO) will be required to perform tasks that are intended to implement safeguards consistent with this policy and with the provisions contained within the EU GDPR."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S521", "1.\tThe Data Protection Officer (DPO) shall have at least the following tasks: "));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S522", "a)\tto inform and advise the controller or the processor and the employees who carry out processing of their obligations pursuant to EU GDPR and to other Union or Member State data protection provisions; "));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S523", "b)\tto monitor compliance with this Regulation, with other European Union (EU) or EU Member State data protection provisions and with the policies of the controller or processor in relation to the protection of Personal Data, including the assignment of responsibilities, awareness-raising and training of staff involved in processing operations, and the related audits; "));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S524", "c)\tto provide advice where requested as regards the data protection impact assessment and monitor its performance pursuant to EU GDPR Article 35; "));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S525", "d)\tto cooperate with the supervisory authority; "));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S526", "e)\tto act as the contact point for the supervisory authority on issues relating to processing, including the prior consultation referred to in EU GDPR Article 36, and to consult, where appropriate, with regard to any other matter."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S527", "2.\tThe Data Protection Officer (DPO) shall in the performance of his or her tasks have due regard to the risk associated with processing operations, taking into account the nature, scope, context and purposes of processing."));
            AddEmptyPara(doc);
            
        }
        /// <summary>
        /// Puts the 39.1 heading ahead of its Policy part.
        /// </summary>
        private static void Article39_1(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S528.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S528", "39.1 - POLICY DISSEMINATION"));
            AddEmptyPara(doc);

            Article39_1Sub1(doc);

        }
        /// <summary>
        /// Policy label with lead-in S530, then two responsibilities numbered 1. and 2. (S531,
        /// S532).
        /// </summary>
        private static void Article39_1Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S530", "The Data Protection Officer (DPO) will be responsible for:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S531", "1.\teducating organisation employees and third parties about this policy"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S532", "2.\ttraining employees and third parties in the execution of the policy's procedures designed to safeguard Personal Data and protect Data Subject Rights"));
            AddEmptyPara(doc);

        }
        /// <summary>
        /// Puts the heading keyed S533 ahead of its Policy and Procedure parts; the heading text
        /// reads 39.2.
        /// </summary>
        private static void Article39_3(Independentsoft.Office.Word.WordDocument doc)
        {
            // Linked at contents level 2 through key S533.
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S533", "39.2 - PERSONAL DATA RISK ASSESSMENT AND COMPLIANCE MONITORING"));
            AddEmptyPara(doc);

            Article39_3Sub1(doc);
            Article39_3Sub2(doc);

        }
        /// <summary>
        /// One Policy paragraph under S535.
        /// </summary>
        private static void Article39_3Sub1(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S58", "Policy: "), IL8N.IL8NHelper._getstring(category, "S535", "The organisation's Data Protection Officer (DPO) will monitor the organisation's compliance with the protection of Personal Data and Data Subject rights specified in the organisation's EU GDPR Policies and Procedures."));
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Procedure S537, lead-in S538, audit item 1. (S539) with a) to d) (S540 to S543) below
        /// it, items 2. to 7. (S544 to S549), then the two closing paragraphs S550 and S551. These
        /// are the last text written into the body.
        /// </summary>
        private static void Article39_3Sub2(Independentsoft.Office.Word.WordDocument doc)
        {
            
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S76", "Procedure: "), IL8N.IL8NHelper._getstring(category, "S537", "The organisation's Data Protection Officer (DPO) will perform ongoing data protection impact and risk assessments and perform an annual Data Protection compliance audit of the organisation itself and third parties that process Personal Data on the organisation's behalf."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S538", "This audit will assess the following:"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S539", "1.\tThe adherence to Data Protection policy will be assessed through a review of operational practices including:"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S540", "a)\tData Subject rights"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S541", "b)\tTransfers of Personal Data"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S542", "c)\tManagement and response to Personal Data incidents"));
            AddEmptyPara(doc);
            
            AddPara50(doc, IL8N.IL8NHelper._getstring(category, "S543", "d)\tHandling of complaints pertaining to Personal Data"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S544", "2.\tAbility to understand Data Protection policies and Privacy Notices"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S545", "3.\tVerification that Data Protection and Privacy Notice are current"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S546", "4.\tStored Personal Data accuracy"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S547", "5.\tConfirmation that Data Processor activities comply with Data Protection policy and operational procedures"));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S548", "6.\tResponses to instances of substandard policy compliance and Personal Data Breach incidents."));
            AddEmptyPara(doc);
            
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S549", "7.\tVerification that the organisation, its suppliers and service providers, processors, and sub-processors comply with the organisation's Data Protection and Information Security policies."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S550", "Identified lapses in the organisation's EU GDPR Policies and Procedures compliance along with supporting operational procedure deficiencies will be addressed through a plan and schedule timeline devised by the Data Protection Officer (DPO) and the organisation's stakeholders."));
            AddEmptyPara(doc);
            
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S551", "Actions taken to address deficiencies will be executed within a reasonable time frame.  Major lapses in policy and operational procedure execution identified will be brought to the attention of the organisation's management team."));
            AddEmptyPara(doc);


        }
        private static void InventoryOfLogs(Independentsoft.Office.Word.WordDocument doc)
        {
            
          
        }


        
        /// <summary>
        /// Adds the bookmark first, then the paragraph in the style named 'Heading 1'; the level-0
        /// contents entries link to headings made here.
        /// </summary>
        public static void AddH1(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }
        /// <summary>
        /// Same bookmark-then-paragraph sequence as AddH1, but applies the style named 'Heading 3';
        /// its headings are the level-2 contents entries.
        /// </summary>
        public static void AddH2(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }
        /// <summary>
        /// Bookmarks the title, then appends the shaded box from CreateBorderParagraph; every
        /// 'ARTICLE n' title goes through here and appears at level 1 in the contents list.
        /// </summary>
        public static void AddBorderParagraph(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }
        /// <summary>
        /// Builds one paragraph of two runs, the label from boldtext followed by normaltext, so the
        /// output reads 'Label Body' on one line. Callers put a trailing space in the label to
        /// separate the runs; when the body is blank, the paragraph works as a header for the list
        /// that follows.
        /// </summary>
        public static void AddParaBoldNormal(Independentsoft.Office.Word.WordDocument doc, string boldtext, string normaltext)
        {
            var justNewParagraph = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run(boldtext);
            run.Bold = Independentsoft.Office.ExtendedBoolean.False;
            justNewParagraph.Add(run);
            // The body run gets no formatting of its own, so it takes the document's default run
            // look.
            justNewParagraph.Add(new Independentsoft.Office.Word.Run(normaltext));
            doc.Body.Add(justNewParagraph);
        }
        /// <summary>
        /// Left-aligned paragraph through OfficeWordAPIUtil.AddParagraph with three false flags and
        /// no indent argument; used for unlisted body text.
        /// </summary>
        public static void AddPara(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
        }
        /// <summary>
        /// Same call with the extra value 360; used for first-level list items such as '1)' and
        /// most 'a)' lists.
        /// </summary>
        public static void AddPara25(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 360);
        }
        /// <summary>
        /// Passes 720, twice AddPara25's value, for items nested under a first-level item, for
        /// example Article3's a) and b) under 2).
        /// </summary>
        public static void AddPara50(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 720);
        }
        /// <summary>
        /// The blank paragraph that nearly every section call places after its text; the gaps
        /// between paragraphs in the body come from these calls.
        /// </summary>
        public static void AddEmptyPara(Independentsoft.Office.Word.WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
        

        /// <summary>
        /// Builds but does not append the article title box: one run of the text, sized to
        /// Header2Size under report modernisation, recoloured through ChangeParagraphTextColor,
        /// shaded with a fixed RGB background, and spaced 120 before and 240 after.
        /// AddBorderParagraph appends it after bookmarking.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph CreateBorderParagraph(string text)
        {

            var justNewParagraph = new Independentsoft.Office.Word.Paragraph();

            Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run(text)
            {
                Bold = Independentsoft.Office.ExtendedBoolean.False

            };

            // The font size changes only when report modernisation is on; otherwise the run keeps
            // the default size.
            if(OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                run.FontSize = OfficeWordAPIUtil.Header2Size;
            }

            justNewParagraph.Add(run);
            OfficeWordAPIUtil.ChangeParagraphTextColor(justNewParagraph, new RunContentColor(OfficeWordAPIUtil.SetColor("")));

            // The Clear shading pattern fills the paragraph with the background colour only, with
            // no pattern drawn over it.
            Shading shading = new Independentsoft.Office.Word.Shading(ShadingPattern.Clear);
            // The colour is given as three RGB components; the box uses this same fill in every
            // theme, since no theme value is read here.
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            justNewParagraph.Shading = shading;
            justNewParagraph.Spacing = new Independentsoft.Office.Word.Spacing();
            // The After value is twice the Before value, so the gap under the title box is larger
            // than the gap above it.
            justNewParagraph.Spacing.Before = 120;
            justNewParagraph.Spacing.After = 240;

            return justNewParagraph;
        }


        /// <summary>
        /// Computes the bookmark id with the same SurveyResults.GetBookmarkId that AddBM applies to
        /// headings, then writes one link line. indent is the contents level, 0, 1 or 2 as
        /// TableOfContents uses it, and it drives both the styling and the indentation.
        /// </summary>
        public static void AddBookmarkHyperlink(Independentsoft.Office.Word.WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            // The id comes from the visible link text, so the link only reaches its heading if
            // that heading's resolved text is identical.
            string bookmarkId = global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(hyperlinkText);

            AddHyperlinkToBookmarkGDPRPP(bookmarkId, hyperlinkText, nonBMText, doc, indent);

        }

        /// <summary>
        /// Writes one contents line: a plain run for nonHyperlinkText, then an internal hyperlink
        /// anchored on bookmarkId with the tooltip 'Jump to ' plus the text. Under report
        /// modernisation the run is styled by level; otherwise every level gets HyperLinkColor and
        /// the default size.
        /// </summary>
        public static void AddHyperlinkToBookmarkGDPRPP(string bookmarkId, string hyperlinkText, string nonHyperlinkText, Independentsoft.Office.Word.WordDocument document, int indent)
        {
            var justNewParagraph = new Independentsoft.Office.Word.Paragraph();
            // This first spacing is replaced by the spacing assigned near the end, so the line
            // ends up with an After value of 150 rather than 0.
            justNewParagraph.Spacing = new Independentsoft.Office.Word.Spacing() { After = 0 };
            var nonHyperlinkRun = new Independentsoft.Office.Word.Run();
            // PreserveSpace keeps leading and trailing spaces in the prefix text, which Word would
            // otherwise drop.
            Independentsoft.Office.Word.Text nonHyperlinkTextObj = new Independentsoft.Office.Word.Text(nonHyperlinkText) { PreserveSpace = true };
            nonHyperlinkRun.Add(nonHyperlinkTextObj);
            justNewParagraph.Add(nonHyperlinkRun);

            // With the Auto rule, a Line value of 240 is single line spacing in Word's format;
            // After 150 sets the gap below each contents line.
            Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();
            spacing.After = 150;
            spacing.Line = 240;
            spacing.LineRule = Independentsoft.Office.Word.LineSpacingRule.Auto;

            var run = new Independentsoft.Office.Word.Run();

            // Anchor makes the link jump to the bookmark named bookmarkId inside this document
            // instead of opening an address; History false means the link is not recorded as
            // visited.
            var hyperLink = new Independentsoft.Office.Word.Hyperlink() { History = Independentsoft.Office.ExtendedBoolean.False, Anchor = bookmarkId, ToolTip = "Jump to " + hyperlinkText };

            Independentsoft.Office.Word.Text hyperlinkTextObj = new Independentsoft.Office.Word.Text(hyperlinkText);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Font sizes by level: level 0 gets 40, level 1 gets 32, and any other level (the
                // contents list only uses 2) gets 24, so each step down is 8 smaller.
                if (indent == 0)
                {
                    run.FontSize = 40;
                    // Level-0 entries use a fixed ReportModernUtil colour constant rather than the
                    // theme colour used by the deeper levels.
                    run.Color = new Independentsoft.Office.Word.RunContentColor(global::NetworkAssessment.Reports.Util.ReportModernUtil.BLACK_70_PERCENT_WELREDEX);
                }
                else if (indent == 1)
                {
                    // Level-1 entries take size 32 and the lighter theme secondary colour.
                    run.Bold = Independentsoft.Office.ExtendedBoolean.False;
                    run.FontSize = 32;
                    run.Color = new Independentsoft.Office.Word.RunContentColor(global::NetworkAssessment.Reports.Util.ReportModernUtil.GetThemeSecondaryColorLighter());
                    if (global::NetworkAssessment.Reports.Util.ReportModernUtil.IsTheme2020ModernBlack())
                    {
                        run.Color = new Independentsoft.Office.Word.RunContentColor(global::NetworkAssessment.Reports.Util.ReportModernUtil.GetThemeSecondaryColorLighter());
                    }
                }
                else
                {
                    // Any level other than 0 and 1 falls here with size 24 and the same lighter
                    // theme colour as level 1.
                    run.Bold = Independentsoft.Office.ExtendedBoolean.False;
                    run.FontSize = 24;
                    run.Color = new Independentsoft.Office.Word.RunContentColor(global::NetworkAssessment.Reports.Util.ReportModernUtil.GetThemeSecondaryColorLighter());
                    if (global::NetworkAssessment.Reports.Util.ReportModernUtil.IsTheme2020ModernBlack())
                    {
                        run.Color = new Independentsoft.Office.Word.RunContentColor(global::NetworkAssessment.Reports.Util.ReportModernUtil.GetThemeSecondaryColorLighter());
                    }
                }
            }
            else
            {
                // Without modernisation no font size is set, so all levels share the default size
                // and differ only in the indentation applied below.
                run.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.HyperLinkColor);
            }

            // The text object goes into the run, the run into the hyperlink, and the hyperlink
            // into the paragraph after the prefix run, so the prefix always precedes the link
            // text.
            run.Add(hyperlinkTextObj);
            hyperLink.Add(run);
            justNewParagraph.Add(hyperLink);
            // Mirror indents make Word treat the left and right indents as inside and outside
            // margins.
            justNewParagraph.MirrorIndents = Independentsoft.Office.ExtendedBoolean.True;
            // The same indent number that chose the font size sets the paragraph indentation, so
            // the level appears visually for both styling branches.
            OfficeWordAPIUtil.ParagraphIndentation(justNewParagraph, indent);
            // Final spacing assignment, replacing the one set when the paragraph was created.
            justNewParagraph.Spacing = spacing;
            document.Body.Add(justNewParagraph);

        }

        /// <summary>
        /// Shared by AddH1, AddH2 and AddBorderParagraph: converts the heading text through
        /// SurveyResults.GetBookmarkId, the function AddBookmarkHyperlink also uses, so heading and
        /// link agree only when given identical text. Two headings with identical text would
        /// request the same id.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(global::NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }

        /// <summary>
        /// Contents list written by hand, not generated from the body. Each entry repeats one
        /// heading's key, English text and level: 0 for AddH1 groups, 1 for AddBorderParagraph
        /// article titles, 2 for AddH2 subsections. Adding, renaming or moving a heading in a
        /// section method needs the matching change here, or the link points at an id that no
        /// bookmark carries.
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc)
        {
            // Level-0 entry matching the AddH1 call in GeneralProvisions (key S3); every entry
            // passes no prefix text, so each line consists of the link alone.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S3", "GENERAL PROVISIONS"), 0);
            // Level-1 entries follow in body order: Articles 1, 3 and 4 as written by
            // GeneralProvisions.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S4", "ARTICLE 1 - SUBJECT-MATTER AND OBJECTIVES"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S11", "ARTICLE 3 - TERRITORIAL SCOPE"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S20", "ARTICLE 4 - DEFINITIONS"), 1);
            
            // Level-0 entry for the Principles group, matching the AddH1 in Principles through key
            // S57.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S57", "PRINCIPLES"), 0);
            // Article 5 title at level 1, followed by its seven principle headings at level 2.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S60", "ARTICLE 5 - PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA"), 1);
            // Principle entries at level 2 match the AddH2 calls in Principle1 to Principle7, keys
            // S61 to S73.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S61", "PRINCIPLE 1 - LAWFULNESS, FAIRNESS, AND TRANSPARENCY"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S63", "PRINCIPLE 2 - PURPOSE LIMITATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S65", "PRINCIPLE 3 - DATA MINIMISATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S67", "PRINCIPLE 4 - ACCURACY"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S69", "PRINCIPLE 5 - STORAGE LIMITATION"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S71", "PRINCIPLE 6 - INTEGRITY AND CONFIDENTIALITY"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S73", "PRINCIPLE 7 - ACCOUNTABILITY"), 2);
            // Articles 6 to 9 have no H2 subsections, so each appears only as a level-1 entry.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S569", "ARTICLE 6 - LAWFULNESS OF PROCESSING"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S93", "ARTICLE 7 - CONDITIONS FOR CONSENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S115", "ARTICLE 8 - CONDITIONS APPLICABLE TO CHILD'S CONSENT IN RELATION TO INFORMATION SOCIETY SERVICES"), 1);
            // The text keeps the trailing space found in Article9's title, so both derive the same
            // bookmark id.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S126", "ARTICLE 9 - PROCESSING OF SPECIAL CATEGORIES OF PERSONAL DATA "), 1);
            // Article 13 title at level 1, followed by its three 13.x headings at level 2.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S144", "ARTICLE 13 - INFORMATION TO BE PROVIDED WHERE PERSONAL DATA ARE COLLECTED FROM THE DATA SUBJECT"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S147", "13.1 - NOTIFICATION OF THE DATA SUBJECT DURING PERSONAL DATA COLLECTION"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S158", "13.2 - NOTIFICATION OF THE DATA SUBJECT OF FAIR AND TRANSPARENT PROCESSING"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S169", "13.3 - NOTIFICATION OF THE DATA SUBJECT OF FURTHER PROCESSING OF SUBJECT'S PERSONAL DATA"), 2);
            // Article 14 title at level 1, followed by its three 14.x headings at level 2.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S193", "ARTICLE 14 - INFORMATION TO BE PROVIDED WHERE PERSONAL DATA HAVE NOT BEEN OBTAINED FROM THE DATA SUBJECT"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S196", "14.1 - NOTIFICATION OF THE DATA SUBJECT AFTER OBTAINING PERSONAL DATA NOT COLLECTED DIRECTLY FROM THE DATA SUBJECT"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S205", "14.2 - NOTIFICATION OF THE DATA SUBJECT OF FAIR AND TRANSPARENT PROCESSING"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S219", "14.3 - NOTIFICATION OF THE DATA SUBJECT OF FURTHER PROCESSING OF SUBJECT'S PERSONAL DATA"), 2);
            
            // Level-0 entry for the third group, matching the AddH1 in Controller_Processor
            // through key S241.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S241", "CONTROLLER AND PROCESSOR"), 0);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S242", "ARTICLE 24 - RESPONSIBILITY OF THE CONTROLLER"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S267", "ARTICLE 25 - DATA PROTECTION BY DESIGN AND BY DEFAULT"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S284", "ARTICLE 27 - REPRESENTATIVES OF CONTROLLERS OR PROCESSORS NOT ESTABLISHED IN THE UNION"), 1);
            // Article 28 at level 1, followed by its five 28.x subsection headings at level 2, in
            // the order Article28 calls them.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S296", "ARTICLE 28 - PROCESSOR"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S300", "28.1 - APPOINTMENT OF A PROCESSOR"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S312", "28.2 - NOTIFICATION OF CONFLICTS BETWEEN CONTROLLER INSTRUCTIONS AND EU GDPR"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S319", "28.3 - APPOINTMENT OF SUB-PROCESSORS"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S322", "28.4 - CONFIDENTIALITY"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S325", "28.5 - SECURITY MEASURES"), 2);
            // Article 30 at level 1, followed by subsections 30.1 to 30.4 at level 2.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S344", "ARTICLE 30 - RECORDS OF PROCESSING ACTIVITIES"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S347", "30.1 - ORGANISATION CONTROLLER RECORDS"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S372", "30.2 - ORGANISATION PROCESSOR RECORDS"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S390", "30.3 - RECORDS ACCESS BY SUPERVISORY AUTHORITIES"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S393", "30.4 - EXEMPTIONS TO CONTROLLER AND PROCESSING RECORD KEEPING OBLIGATIONS"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S400", "ARTICLE 31 - COOPERATION WITH THE SUPERVISORY AUTHORITY"), 1);
            // Article 32 at level 1; only its three H2 headings appear at level 2, not the
            // unheaded Policy and Procedure parts before them.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S405", "ARTICLE 32 - SECURITY OF PROCESSING"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S415", "32.1 - ORGANISATION AND THIRD-PARTY SUPPLIER SECURITY SAFEGUARDS"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S424", "32.2 - ORGANISATION CODE OF CONDUCT"), 2);
            // This text must stay character-for-character equal to the heading in Article32Sub3
            // for the link to land.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S427", "32.3 - EXPLICIT AUTHORISATION OF THIRD PARTIES REQUIRED TO PROCESS PERSONAL DATA HELD BY THE ORGANISATION ACTING AS THE CONTROLLER OR ON ITS BEHALF"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S434", "ARTICLE 33 - NOTIFICATION OF A PERSONAL DATA BREACH TO THE SUPERVISORY AUTHORITY"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S456", "ARTICLE 34 - COMMUNICATION OF A PERSONAL DATA BREACH TO THE DATA SUBJECT"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S475", "ARTICLE 35 - DATA PROTECTION IMPACT ASSESSMENT"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S502", "ARTICLE 37 - DESIGNATION OF THE DATA PROTECTION OFFICER"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S505", "ARTICLE 38 - POSITION OF THE DATA PROTECTION OFFICER"), 1);
            // Article 39 at level 1, followed by its two H2 headings, keys S528 and S533.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S518", "ARTICLE 39 - TASKS OF THE DATA PROTECTION OFFICER"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S528", "39.1 - POLICY DISSEMINATION"), 2);
            // Last contents entry, matching the heading written by Article39_3 through key S533.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S533", "39.2 - PERSONAL DATA RISK ASSESSMENT AND COMPLIANCE MONITORING"), 2);


        }
    }

}
