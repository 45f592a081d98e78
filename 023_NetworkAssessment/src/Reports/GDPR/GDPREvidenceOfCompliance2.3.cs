/*
 * Writes three numbered sections of a GDPR evidence-of-compliance Word document: child consent,
 * special categories of personal data, and privacy policy review. Each method appends to the same
 * WordDocument in a fixed sequence: a bookmark, a Heading 1 with a hard-coded number (6, 7, 8), a
 * bordered box naming the GDPR articles, then statements chosen from questionnaire answers, and
 * finally a page break. The order in which the methods are called therefore decides the order of
 * the sections. Where an answer shows a gap, the method looks up compensating-control entries for
 * a fixed issue text. If one is resolved, the statement gets an asterisk and is followed by a
 * Compensating Control block and a footnote; otherwise the statement is written in red.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using c = NetworkAssessment.Reports.ComplianceHelper;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {

        /// <summary>
        /// Builds section 6 from the child-consent questionnaire, which is read by position: the
        /// first answer says whether data from under-16s is collected, and the second says whether
        /// parental consent is obtained.
        /// </summary>
        public static void ChildConsent(Independentsoft.Office.Word.WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("ChildConsent", doc);
            // The "6 - " prefix is fixed here rather than computed, so the section number only
            // stays right if this method runs as the sixth section.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "6 - " + IL8NHelper._getstring(category, "S35", "CHILD CONSENT"), "Heading 1");

            List<string> childConsent = new List<string>() { IL8NHelper._getstring(category, "S36", "GDPR – Chapter 2 Article 8:  Conditions applicable to child's consent in relation to information society services") };
            doc.Body.Add(CreateBorderParagraph(childConsent));

            // Entries are read with ElementAt, so their meaning depends on the dictionary's
            // enumeration order. The dictionary needs at least one entry, and a second one
            // whenever the first answer is not No.
            Dictionary<string, string> childConsentStuff = surveyHelper.GDPRComplianceQuestionnaire_Child_Consent();
            // An unanswered first question counts the same as No. The comparison is done on
            // translated, upper-cased text, so "no" and "No" both match the localized No string.
            if (childConsentStuff.ElementAt(0).Value == "" || c.TranslationsExteral(childConsentStuff.ElementAt(0).Value, category).ToUpper() == IL8NHelper._getstring(category, "S338", "No").ToUpper())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S37", "Our organisation does not collect data from children under the age of 16."), HorizontalAlignmentType.Left);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "Our organisation collects data from children under the age of 16."), HorizontalAlignmentType.Left);
                AddEmptyPara(doc);
                // Only an explicit, non-empty Yes counts as parental consent. An empty second
                // answer falls through to the compensating-control lookup below.
                if (c.TranslationsExteral(childConsentStuff.ElementAt(1).Value, category).ToUpper() == IL8NHelper._getstring(category, "S207", "Yes").ToUpper() && childConsentStuff.ElementAt(1).Value != "")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S39", "Consent is always acquired through the holder of parental responsibility."), HorizontalAlignmentType.Left);
                }
                else
                {
                    // Collects every compensating-control entry filed under this exact upper-case
                    // issue text. The result list feeds both the resolved check and the mitigation
                    // list printed further down.
                    List<CCWResolved> childConsent_output = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PARENTAL CONSENT NOT PROVIDED FOR THE COLLECTION OF DATA FROM MINORS");
                    // The resolved flag decides between the asterisk-and-mitigation presentation
                    // and the plain red statement.
                    bool resolved = GDPRCCWHelper.GDPR_Resovled(childConsent_output);
                    if (resolved)
                    {
                        Paragraph paragraph = new Paragraph();

                        Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S40", "Consent is not always acquired through the holder of parental responsibility."));

                        // The trailing asterisk run points the reader to the footnote added after
                        // the mitigation list.
                        Run run2 = OfficeWordAPIUtil.CreateRun("* ", true);
                        paragraph.Add(run);
                        paragraph.Add(run2);

                        doc.Body.Add(paragraph);


                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // Only entries flagged as resolved have their mitigation printed, even if the
                    // list also holds unresolved entries for the same issue.
                    foreach (CCWResolved item in childConsent_output)
                    {
                        if (item.resolved)
                        {
                            Paragraph paragraph5 = OfficeWordAPIUtil.CreateParagraph("");
                            Run run5 = OfficeWordAPIUtil.CreateRun(item.mitigation);
                            paragraph5.Add(run5);
                            doc.Body.Add(paragraph5);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // Adds the footnote that explains the asterisk, using the localized title of
                    // the issue.
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S415", "Parental Consent Not Provided for the Collection of Data from Minors")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    }
                    else
                    {
                    // With no resolved compensating control, the gap is shown in red with no
                    // footnote.
                    OfficeWordAPIUtil.AddParagraphRed(doc, IL8NHelper._getstring(category, "S40", "Consent is not always acquired through the holder of parental responsibility."), HorizontalAlignmentType.Left);
                }
            }
            }

            // Every path ends here, so the next section always starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Builds section 7 from the special-categories questionnaire, using the same
        /// position-based reading as ChildConsent: the first answer says whether such data is
        /// collected, and the second says whether explicit consent is obtained.
        /// </summary>
        public static void SpecialCategories(Independentsoft.Office.Word.WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("SpecialCategoriesOfPersonalData", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "7 - " + IL8NHelper._getstring(category, "S41", "SPECIAL CATEGORIES OF PERSONAL DATA"), "Heading 1");

            List<string> childConsent = new List<string>() { IL8NHelper._getstring(category, "S42", "GDPR - Chapter 2 Article 9:  Processing of special categories of personal data") };
            doc.Body.Add(CreateBorderParagraph(childConsent));

            Dictionary<string, string> specialCategoriesStuff = surveyHelper.GDPRComplianceQuestionnaire_Special_Categories();
            // An empty or No first answer produces the statement that no special-category data is
            // collected, and nothing else is checked.
            if (specialCategoriesStuff.ElementAt(0).Value == "" || c.TranslationsExteral(specialCategoriesStuff.ElementAt(0).Value, category).ToUpper() == IL8NHelper._getstring(category, "S338", "No").ToUpper())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S43", "Our organisation does not collect data that would reveal racial or ethnic origin, political opinions, religious or philosophical beliefs, or trade union membership, and the processing of genetic data, biometric data for the purpose of uniquely identifying a natural person, data concerning health or data concerning a natural person's sex life or sexual orientation."), HorizontalAlignmentType.Left);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S44", "Our organisation collects data that would reveal the racial or ethnic origin, political opinions, religious or philosophical beliefs, trade union membership, genetic data, biometric data for the purpose of uniquely identifying a natural person, and/or data concerning health or a natural person's sex life or sexual orientation."), HorizontalAlignmentType.Left);
                AddEmptyPara(doc);
                // Unlike the child-consent check, an empty second answer is treated here as Yes,
                // so the "explicit consent is always acquired" statement is printed.
                if (specialCategoriesStuff.ElementAt(1).Value == ""  || c.TranslationsExteral(specialCategoriesStuff.ElementAt(1).Value, category).ToUpper() == IL8NHelper._getstring(category, "S207", "Yes").ToUpper())
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S45", "Explicit consent is always acquired."), HorizontalAlignmentType.Left);
                }
                else
                {
                    // Looks up compensating-control entries by this fixed issue text. The list is
                    // used both to decide resolution and to print mitigations.
                    List<CCWResolved> specialCategories_output = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "CONSENT NOT PROVIDED FOR THE COLLECTION OF SPECIAL CATEGORIES OF PERSONAL DATA");
                    bool resolved = GDPRCCWHelper.GDPR_Resovled(specialCategories_output);
                    if (resolved)
                    {


                        Paragraph paragraph = new Paragraph();
                        Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S46", "Explicit consent is not always acquired."));
                        // Asterisk marker linking the statement to the footnote written after the
                        // mitigations.
                        Run run2 = OfficeWordAPIUtil.CreateRun("*", true);
                        paragraph.Add(run);
                        paragraph.Add(run2);
                        doc.Body.Add(paragraph);
                        AddEmptyPara(doc);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    foreach (CCWResolved item in specialCategories_output)
                    {
                        if (item.resolved)
                        {
                            Paragraph paragraph5 = OfficeWordAPIUtil.CreateParagraph("");
                            Run run5 = OfficeWordAPIUtil.CreateRun(item.mitigation);
                            // The mitigation text is forced to black here, which ChildConsent does
                            // not do for its mitigation runs.
                            run5.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            paragraph5.Add(run5);
                            doc.Body.Add(paragraph5);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // Footnote for the asterisk, titled with the localized special-categories
                    // issue name.
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S416", "Consent Not Provided for the Collection of Special Categories of Personal Data")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                    else
                    {
                    // When nothing is resolved, only the red statement is written, without a
                    // Compensating Control block.
                    OfficeWordAPIUtil.AddParagraphRed(doc, IL8NHelper._getstring(category, "S46", "Explicit consent is not always acquired."), HorizontalAlignmentType.Left);
                }
            }
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Builds section 8 in two parts. The first part reports which required privacy-policy
        /// elements are missing; the second reports whether data not obtained from the subject is
        /// covered. A shared Compensating Control block follows if either part has a resolved
        /// entry.
        /// </summary>
        public static void PolicyReview(Independentsoft.Office.Word.WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("PrivacyPolicyReview", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "8 - " + IL8NHelper._getstring(category, "S47", "PRIVACY POLICY REVIEW"), "Heading 1");

            List<string> childConsent = new List<string>() { IL8NHelper._getstring(category, "S48", "GDPR - Chapter 3 Article 13:  Information to be provided where personal data are collected from the data subject"), IL8NHelper._getstring(category, "S49", "GDPR - Chapter 3 Article 14:  Information to be provided where personal data have not been obtained from the data subject") };
            doc.Body.Add(CreateBorderParagraph(childConsent));

            // These answers are not read directly here; they are passed later to the second
            // compensating-control check.
            Dictionary<string, string> policyReviewStuff = surveyHelper.GDPRComplianceQuestionnaire_Privacy_Policy();

            bool policyReview_output = false;
            bool dataObtained_output = false;

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S50", "To ensure the rights of the data subject as laid out in GDPR (Chapter 3 - Rights of the data subject), we have conducted a review of the company's privacy policy."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Each string in this list is a missing element. An empty list means the policy passed
            // the first check.
            List<string> policyReview = surveyHelper.Check_GDPRComplianceQuestionaire_Policy_Review();
            List<CCWResolved> policyReview_result_raw = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PRIVACY POLICY MISSING REQUIRED ELEMENTS");
            // This resolved flag is computed even when the list is empty. It also gates the
            // Compensating Control block at the end of the method, alongside the second check's
            // flag.
            policyReview_output = GDPRCCWHelper.GDPR_Resovled(policyReview_result_raw);


            // No missing elements gives a single positive paragraph that points to the
            // questionnaire.
            if (policyReview.Count == 0)
            {
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("");
                Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S51", "Our review indicates that our privacy policy, provided to the data subject at time of consent, clearly identifies the rights of the data subject as laid out in GDPR Chapter 3 Article 13/14. Details on the review can be found in the "));
                Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S345", "GDPR Compliance Questionnaire"), false,false, true);
                Run run3 = OfficeWordAPIUtil.CreateRun(".");
                paragraph.Add(run);
                paragraph.Add(run2);
                paragraph.Add(run3);

                doc.Body.Add(paragraph);

            }
            else
            {
                // Missing elements with at least one resolved compensating control: the intro
                // paragraph mentions exceptions, and then each element is listed individually.
                if (policyReview_output)
                {
                    Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("");
                    Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S52", "Our review indicates that our privacy policy, provided to the data subject at time of consent, clearly identifies the rights of the data subject as laid out in GDPR Chapter 3 Article 13/14.  Details on the review can be found in the "));
                    Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S345", "GDPR Compliance Questionnaire"), false, false, true);
                    Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S344", " with some exceptions noted in the "));
                    Run run4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S342", "Compensating Control Worksheet"), false, false, true);
                    Run run5 = OfficeWordAPIUtil.CreateRun(".");
                    paragraph.Add(run);
                    paragraph.Add(run2);
                    paragraph.Add(run3);
                    paragraph.Add(run4);
                    paragraph.Add(run5);
                    doc.Body.Add(paragraph);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // A single superscript asterisk run is created once and added to every list
                    // paragraph whose element has a resolved control.
                    Run zRun = OfficeWordAPIUtil.CreateRun(" *", true);
                    zRun.VerticalAlignment = VerticalAlignment.Superscript;
                    foreach (string item in policyReview)
                    {
                        // The element is translated for display, but the match on the next line
                        // uses the untranslated text against issueText.
                        string row = RiskTreatment.Translations(item);
                        // An element gets the asterisk only if some entry has exactly the same
                        // issue text and is resolved. For example, with two missing elements and
                        // only the first resolved, the first is listed with an asterisk and the
                        // second in red.
                        if (policyReview_result_raw.Any(x => x.issueText == item && x.resolved))
                        {
                            Independentsoft.Office.Word.Paragraph paragraph2 = new Paragraph();
                            Run run6 = OfficeWordAPIUtil.CreateRun(row);
                            paragraph2.Add(run6);
                            paragraph2.Add(zRun);
                            OfficeWordAPIUtil.AddListParagraph(doc, paragraph2, 0, "ccw");
                        }
                        else OfficeWordAPIUtil.AddListParagraph(doc, row, 0, false, "red");
                    }
                }
                else
                {
                    // No resolved control for this issue, so the intro and every missing element
                    // are written in red.
                    OfficeWordAPIUtil.AddParagraphRed(doc, IL8NHelper._getstring(category, "S53", "Our review indicates that our privacy policy, provided to the data subject at time of consent, does not clearly identify the rights of the data subject as laid out in GDPR Chapter 3 Article 13/24 for the following items:"), HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (string item in policyReview)
                    {
                        string row = RiskTreatment.Translations(item);
                        OfficeWordAPIUtil.AddListParagraph(doc, row, 0, false, "red");
                    }
                }
            }
            AddEmptyPara(doc);

            // Builds a second list of compensating-control entries from both the control records
            // and the policy answers, under the same issue text as the first check.
            List<CCWResolved> dataObtained_result_raw = GDPRCCWHelper.CCW_Privacy_PolicyCheck2CCWResolved(surveyHelper.Compensating,policyReviewStuff, "PRIVACY POLICY MISSING REQUIRED ELEMENTS");
         
            dataObtained_output = GDPRCCWHelper.GDPR_Resovled(dataObtained_result_raw);
            // True means data collected indirectly is covered, so only the affirmative sentence is
            // written.
            bool dataObtained = surveyHelper.Check_GDPRComplianceQuestionaire_Privacy_Policy_2();
            if (dataObtained)
            {
                AddPara(doc, IL8NHelper._getstring(category, "S54", "In cases where information is not directly obtained from the data subject, we affirm that such data collection also conforms to the provisions laid out in GDPR Chapter 3 Article 13/14. "));
            }
            else
            {
                // Not covered, but a resolved control exists, so the sentence notes exceptions and
                // points to the Compensating Control Worksheet.
                if (dataObtained_output)
                {
                    Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("");
                    Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S55", "In cases where information is not directly obtained from the data subject, we affirm that such data collection also conforms to the provisions laid out in GDPR Chapter 3 Article 13/14 with some exceptions noted in the "));

                    Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S342", "Compensating Control Worksheet"), false, false, true);
                    Run run3 = OfficeWordAPIUtil.CreateRun(".");

                    paragraph.Add(run);
                    paragraph.Add(run2);
                    paragraph.Add(run3);
                    doc.Body.Add(paragraph);


                }
                else
                {
                    // Not covered and nothing resolved, so the statement is written in red bold.
                    AddParaRedBold(doc, IL8NHelper._getstring(category, "S56", "In cases where information is not directly obtained from the data subject, a notice that such data also conforms to the provisions laid out in GDPR Chapter 3 Article 13/14 is not present."));
                }
            }

            // The block is written if either check has a resolved control. Entries from both lists
            // are merged into it.
            if (policyReview_output || dataObtained_output)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Holds the translated issue rows already written from the first list, so that the
                // same issue found by the second check is not printed twice.
                HashSet<string> added=new HashSet<string>();
                foreach (CCWResolved item in policyReview_result_raw)
                {
                    if (item.resolved)
                    {
                        string row = RiskTreatment.Translations(item.issueText);
                        added.Add(row);
                        Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("");
                        // Every period in the translated issue text becomes a colon, not only the
                        // last one. For example, "Contact details." becomes "Contact details: "
                        // and is then followed by the mitigation text.
                        Run run = OfficeWordAPIUtil.CreateRun(row.Replace('.',':') + " ",true);
                        run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run run2 = OfficeWordAPIUtil.CreateRun(item.mitigation);
                        run2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        paragraph.Add(run);
                        paragraph.Add(run2);
                        doc.Body.Add(paragraph);
                  
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }

                foreach (CCWResolved item in dataObtained_result_raw)
                {
                    if (item.resolved)
                    {
                        string row = RiskTreatment.Translations(item.issueText);
                        // A row already written from the first list is skipped here, so an issue
                        // that is resolved in both lists appears once.
                        if (added.Contains(row)){
                            continue;
                        }
                        Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("");
                        Run run = OfficeWordAPIUtil.CreateRun(row.Replace('.', ':') + " ",true);
                        run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run run2 = OfficeWordAPIUtil.CreateRun(item.mitigation);
                        run2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        paragraph.Add(run);
                        paragraph.Add(run2);
                        doc.Body.Add(paragraph);
                       
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // One footnote covers both lists, because both use the same privacy-policy issue.
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S417", "Privacy Policy Missing Required Elements")));
            }






            // The page break is written on every path, so whatever follows this section starts on
            // a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }


    }





}
