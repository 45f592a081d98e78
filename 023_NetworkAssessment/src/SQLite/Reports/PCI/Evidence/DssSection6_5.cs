/*
 * Writes the PCI DSS requirement 6.5 block into a Word document. It adds a bookmark and heading,
 * then a bordered box that holds the requirement text and two bullet statements. After that it
 * adds narrative taken from the first survey whose title matches the pre-survey constant. Three
 * yes/no topics in that survey decide which paragraphs appear, and a follow-up topic supplies the
 * list of third parties. When no matching survey exists, only the header, the box and one blank
 * paragraph are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NLog;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection6_5
    {
        public static void AddReportSection(WordDocument doc, AssessmentData data, List<Survey.Model.Survey> surveys)
        {
            // The bookmark id uses the same "Section" plus section-number pattern as the other
            // section bookmarks in this folder.
            OfficeApiUtil.AddBookmark("Section2.6.4", doc);

            OfficeApiUtil.AddParagraph(doc, "2.6.4 Address common code vulnerabilities", "Heading31", PciEvidence._defaultFontName);

            Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("6.5",
                "Address common coding vulnerabilities in software-development processes as follows:",
                PciEvidence._defaultFontName);
            // This empty paragraph is the blank line inside the box between the requirement
            // statement and the two bullets.
            Paragraph space = new Paragraph();

            // The bullet text is centred and passed at size 22 with both trailing flags false, the
            // same arguments used for the plain body paragraphs later in this method.
            Paragraph p2 = OfficeApiUtil.CreateParagraph(
                "* Train developers at least annually in up-to-date secure coding techniques, including how to avoid common coding vulnerabilities.",
                HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false);


            Paragraph p3 = OfficeApiUtil.CreateParagraph(
                "* Develop applications based on secure coding guidelines.",
                HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false);

            // The box content runs in this order: the requirement, a blank line, then the training
            // bullet and the guidelines bullet.
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p1, space, p2, p3 });

            OfficeApiUtil.AddEmptyParagraph(doc);

            // Only the first survey with the pre-survey title is read. If there is none, the whole
            // narrative below is skipped.
            var presq = NetworkAssessment.Survey.Util.SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);

            if (presq != null)
            {
                // Each lookup gives the selected choice text for a topic id, or null. The null
                // checks below treat null the same as a No answer.
                var doWeDevelopApplications = SurveyHelper.GetSelectedChoiceForTopicWithId(presq, "DEV_DOWE");
                var devTrained = SurveyHelper.GetSelectedChoiceForTopicWithId(presq, "DEV_TRAINED");
                var devOutSource = SurveyHelper.GetSelectedChoiceForTopicWithId(presq, "DEV_OUTSOURCE");

                // Answers are compared after ToUpper, so "Yes", "yes" and "YES" all become true.
                // Any other text, and null, gives false.
                var develop = doWeDevelopApplications != null && doWeDevelopApplications.ToUpper() == "YES";
                var trained = devTrained != null && devTrained.ToUpper() == "YES";
                var out_source = devOutSource != null && devOutSource.ToUpper() == "YES";

                // This starts as an empty string so that the Split in the out-source branch still
                // has a value when no third-party response is found.
                var thirdpartiesstr = string.Empty;
                // Only the first returned topic counts. The loop breaks after one element whether
                // or not its Response is set, so a null first response leaves the string empty.
                var thirdparties = SurveyHelper.GetTopicOrFollowupTopicWithId(presq, "DEV_THIRDPARTIES");
                foreach (var tp in thirdparties)
                {
                    if (tp.Response != null)
                        thirdpartiesstr = tp.Response;
                    break;
                }

                // The two develop branches exclude each other. Not developing gives this single
                // sentence. Developing gives either the trained branch (black list) or the
                // untrained branch (red list). The out-source block after them does not depend on
                // these branches.
                if (!develop)
                {
                    OfficeApiUtil.AddParagraph(doc, "Our organization does not develop applications involving cardholder data.",
                        HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false);
                    OfficeApiUtil.AddEmptyParagraph(doc);
                }

                // For trained developers, a positive statement comes first, followed by the
                // vulnerability list in black.
                if (develop && trained)
                {
                    OfficeApiUtil.AddParagraph(doc,
                        "Our organization does develop applications involving cardholder data. " +
                        "Our developers are trained in developing applications based on secure coding guidelines " +
                        "to protect applications from, at a minimum, the following vulnerabilities",
                        HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false);

                    OfficeApiUtil.AddEmptyParagraph(doc, 1);

                    // Each list entry names a vulnerability class and the PCI sub-requirement it
                    // refers to. The level argument is 0 and the colour is "black" for every entry
                    // in this branch.
                    OfficeApiUtil.AddListParagraph(doc, "Injection flaws, particularly SQL injection. " +
                                                        "Also consider OS Command Injection, LDAP and XPath injection flaws " +
                                                        "as well as other injection flaws as referenced in PCI Requirement 6.5.1", 0, PciEvidence._defaultFontName, false, "black");
                    OfficeApiUtil.AddListParagraph(doc, "Buffer overflow as referenced in PCI Requirement 6.5.2", 0, PciEvidence._defaultFontName, false, "black");
                    OfficeApiUtil.AddListParagraph(doc, " Cross-site scripting (XSS)" +
                                                        "as referenced in PCI Requirement 6.5.7", 0, PciEvidence._defaultFontName, false, "black");

                    OfficeApiUtil.AddListParagraph(doc, "Improper access control as referenced in PCI Requirement 6.5.8", 0, PciEvidence._defaultFontName, false, "black");
                    OfficeApiUtil.AddListParagraph(doc, "Cross-site request forgery as referenced in PCI Requirement 6.5.9", 0, PciEvidence._defaultFontName, false, "black");

                    OfficeApiUtil.AddListParagraph(doc, "Broken authentication and session management " +
                                                        "as referenced in PCI Requirement 6.5.10" +
                                                        "Our organization does develop applications involving cardholder data. " +
                                                        "Our developers are trained in developing applications based on secure coding guidelines " +
                                                        "to protect applications from, at a minimum, the following vulnerabilities", 0, PciEvidence._defaultFontName, false, "black");
                    OfficeApiUtil.AddEmptyParagraph(doc);
                }

                // For untrained developers, the content mirrors the trained branch, but the
                // statement and every list entry are red.
                if (develop && !trained)
                {
                    // The statement is built by hand from three runs, not through AddParagraph,
                    // because the runs use different flags. The paragraph is added straight to
                    // doc.Body.
                    Paragraph p0 = new Paragraph();
                    Run notestr =
                        OfficeApiUtil.CreateRun(
                            "Our organization does develop applications involving cardholder data. " +
                            "Our developers ", PciEvidence._defaultFontName, 22, true, true, false, new Color("red"));
                    // This middle run is the only one created with the third boolean flag set,
                    // which marks "have not received" apart from the text around it.
                    Run notrain =
                        OfficeApiUtil.CreateRun("have not received", PciEvidence._defaultFontName, 22,
                            true, true, true, new Color("red"));
                    Run notestr2 =
                        OfficeApiUtil.CreateRun(
                            " training in developing applications based on secure coding guidelines " +
                            "to protect applications from, at a minimum, the following vulnerabilities",
                            PciEvidence._defaultFontName, 22, true, true, false, new Color("red"));
                    p0.Add(notestr);
                    p0.Add(notrain);
                    p0.Add(notestr2);
                    doc.Body.Add(p0);

                    OfficeApiUtil.AddEmptyParagraph(doc, 1);

                    OfficeApiUtil.AddListParagraph(doc, "Injection flaws, particularly SQL injection. " +
                                                        "Also consider OS Command Injection, LDAP and XPath injection flaws " +
                                                        "as well as other injection flaws as referenced in PCI Requirement 6.5.1", 0, PciEvidence._defaultFontName, false, "red");
                    OfficeApiUtil.AddListParagraph(doc, "Buffer overflow as referenced in PCI Requirement 6.5.2",
                            0, PciEvidence._defaultFontName, false, "red");
                    OfficeApiUtil.AddListParagraph(doc, " Cross-site scripting (XSS)" +
                                                        "as referenced in PCI Requirement 6.5.7", 0, PciEvidence._defaultFontName, false, "red");

                    OfficeApiUtil.AddListParagraph(doc, "Improper access control as referenced in PCI Requirement 6.5.8",
                            0, PciEvidence._defaultFontName, false, "red");
                    OfficeApiUtil.AddListParagraph(doc, "Cross-site request forgery as referenced in PCI Requirement 6.5.9",
                                                                                0, PciEvidence._defaultFontName, false, "red");

                    OfficeApiUtil.AddListParagraph(doc, "Broken authentication and session management " +
                                                        "as referenced in PCI Requirement 6.5.10" +
                                                        "Our organization does develop applications involving cardholder data. " +
                                                        "Our developers are trained in developing applications based on secure coding guidelines " +
                                                        "to protect applications from, at a minimum, the following vulnerabilities"
                        , 0, PciEvidence._defaultFontName, false, "red");

                    OfficeApiUtil.AddEmptyParagraph(doc);
                }

                // This block runs whenever outsourcing was answered Yes, whatever the develop and
                // trained answers were.
                if (out_source)
                {
                    OfficeApiUtil.AddParagraph(doc, "Development of applications related to cardholder data is performed by the following third parties:",
                        HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 22, false, false);
                    // The third-party response is split on Environment.NewLine with empty entries
                    // kept, and each piece becomes one list item. For example, "A" + NewLine + "B"
                    // gives two items, "A" and "B". An empty response gives one empty item.
                    foreach (var item in thirdpartiesstr.Split(new[] { Environment.NewLine },
                         StringSplitOptions.None))
                        OfficeApiUtil.AddListParagraph(doc, item, 0, PciEvidence._defaultFontName, false, "black");
                }
            }
        }

    }
}
