/*
 * Writes the opening section of the evidence report into a Word document: an overview heading, the
 * security officer's name and contact details taken from survey topics, and an overall-risk
 * paragraph that points to a separate risk analysis document. Each heading is preceded by a
 * bookmark so other parts of the report can refer to it. Every visible string goes through the
 * localisation helper with an English fallback.
 */
using Independentsoft.Office.Word;
using System;
using System.Collections.Generic;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection1
{
    public class EvidenceSection1
    {
        /// <summary>
        /// Key under which the localisation helper looks up this section's strings S1 to S9.
        /// </summary>
        private static string category = "EvidenceSection1";

        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys)
        {
            // Overview
            OfficeWordAPIUtil.AddBookmark("Section1", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "1 - Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S2", "This document provides evidence of policy compliance."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Security Officer
            OfficeWordAPIUtil.AddBookmark("Section1.1", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "1.1 - Security Officer"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            string name = string.Empty;
            string contactInfo = string.Empty;

            // If several surveys hold a topic with this id, the loop keeps overwriting, so the
            // note of the last one found is used; with none found the name stays empty and an
            // empty run is written.
            foreach (var topic in SurveyHelper.GetTopicWithId(surveys, "SECOFF_NAME"))
            {
                name = topic.GetNote().Trim();
            }

            foreach (var topic in SurveyHelper.GetTopicWithId(surveys, "SECOFF_CONTACT"))
            {
                contactInfo = topic.GetNote().Trim();
            }

            Paragraph par1 = new Paragraph();
            Run run1_1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S4", "Name of Security Officer:") + " ", false, false, false);
            par1.Add(run1_1);
            doc.Body.Add(par1);

            Paragraph par11 = new Paragraph();
            Run run11_1 = OfficeWordAPIUtil.CreateRun(name);
            par11.Add(run11_1);
            OfficeWordAPIUtil.ParagraphIndentation(par11, 1);
            doc.Body.Add(par11);


            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "Contact Information for Security Officer:") + " ");
            // Splitting on each character separately turns a CR LF break into an empty entry, so
            // "Street" CR LF "City" gives "Street", "", "City"; the empty check below drops those,
            // so each real line becomes its own indented paragraph and empty contact info adds
            // none.
            var lines = contactInfo.Split(new char[] { '\r', '\n' });
            foreach (var line in lines)
            {
                if (string.IsNullOrEmpty(line))
                    continue;
                var p = OfficeWordAPIUtil.CreateParagraph(line);
                OfficeWordAPIUtil.ParagraphIndentation(p, 1);
                doc.Body.Add(p);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //Overall Risk
            OfficeWordAPIUtil.AddBookmark("Section1.2", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S6", "1.2 - Overall Risk"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph par8 = new Paragraph();
            // The sentence, the document title and the closing word are separate runs so the title
            // can be created with a different last CreateRun flag from the text around it.
            Run run8_1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S7", "We have performed a Risk Assessment as part of our routine PCI DSS version 3.2 compliance review. See the attached")  + " ", false, false, false);
            Run run8_2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S8", "PCI DSS Risk Analysis and Management Plan"), false, false, true);
            Run run8_3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S9", "document."), false, false, false);
            par8.Add(run8_1);
            par8.Add(run8_2);
            par8.Add(run8_3);
            doc.Body.Add(par8);

        }

    }
}
