/*
 * Writes the first two top-level sections of the PCI evidence Word document into the supplied
 * WordDocument, in call order. EvidenceSection1 reads the security officer's name and contact
 * notes from survey topics, then lays out an overview, the officer details and an overall-risk
 * pointer. EvidenceSection2 writes the section 2 heading and passes the same document to
 * DssSection1 through DssSection11 in turn. Their output therefore appears in that order,
 * separated by page breaks.
 */
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Openvas.OpenVas7;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class EvidenceSection1
    {
        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys)
        {

            //Security officer
            OfficeApiUtil.AddBookmark("Section1", doc);
            OfficeApiUtil.AddParagraph(doc, "1 - Overview", "Heading11", PciEvidence._defaultFontName);
            OfficeApiUtil.AddParagraph(doc, "This document provides evidence of policy compliance.", Independentsoft.Office.Word.HorizontalAlignmentType.Left, PciEvidence._defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);
            OfficeApiUtil.AddBookmark("Section1.1", doc);
            OfficeApiUtil.AddParagraph(doc, "1.1 Security Officer", "Heading21", PciEvidence._defaultFontName);

            // Both stay empty when no matching topic exists. The name label is then followed by
            // nothing, and no contact lines are written.
            string secOfficer = string.Empty;
            string secOfficerContact = string.Empty;

            // If several topics carry this id, each one overwrites the last, so the final topic
            // returned wins. The note is trimmed of surrounding whitespace.
            foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(surveys, "SECOFF_NAME"))
            {
                secOfficer = t.GetNote().Trim();
            }

            foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(surveys, "SECOFF_CONTACT"))
            {
                secOfficerContact = t.GetNote().Trim();
            }


            // The label and the value go in as two runs of one paragraph so that they share a
            // line.
            var officerName = new Independentsoft.Office.Word.Paragraph();
            var officerPart1 = OfficeApiUtil.CreateRun("Name of Security Officer:    ", PciEvidence._defaultFontName, 22, false, false);
            var officerPart2 = OfficeApiUtil.CreateRun(secOfficer, PciEvidence._defaultFontName, 22, false, false);
            officerName.Add(officerPart1);
            officerName.Add(officerPart2);
            doc.Body.Add(officerName);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            OfficeApiUtil.AddParagraph(doc, "Contact Information for Security Officer: ", Independentsoft.Office.Word.HorizontalAlignmentType.Left, PciEvidence._defaultFontName, 22, false, false);




            // Splitting on both CR and LF turns a Windows line break into an empty entry. For
            // example, "Line A\r\nLine B" gives "Line A", "", "Line B". The empty check below
            // drops that entry, so each real line becomes its own paragraph and an empty contact
            // yields no paragraphs.
            var splitSecContact = secOfficerContact.Split('\r', '\n');
            foreach (var s in splitSecContact)
            {
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }
                OfficeApiUtil.AddParagraph(doc, $"{s}", Independentsoft.Office.Word.HorizontalAlignmentType.Left, PciEvidence._defaultFontName, 22, false, false);
            }

            OfficeApiUtil.AddEmptyParagraph(doc);

            OfficeApiUtil.AddBookmark("Section1.2", doc);
            OfficeApiUtil.AddParagraph(doc, "1.2 Overall Risk", "Heading21", PciEvidence._defaultFontName);

            var paraRisk = new Independentsoft.Office.Word.Paragraph();

            var overallRiskRun1 = OfficeApiUtil.CreateRun("We have performed a Risk Assessment as part of our routine PCI DSS version 3.2 compliance review. See the attached ", PciEvidence._defaultFontName, 22, false, false);
            // The middle run passes one more boolean argument than its neighbours, which is the
            // only formatting difference within this paragraph.
            var overallRiskRun2 = OfficeApiUtil.CreateRun("PCI DSS Risk Analysis and Management Plan", PciEvidence._defaultFontName, 22, false, false, true);
            var overallRiskRun3 = OfficeApiUtil.CreateRun(" document.", PciEvidence._defaultFontName, 22, false, false);

            paraRisk.Add(overallRiskRun1);
            paraRisk.Add(overallRiskRun2);
            paraRisk.Add(overallRiskRun3);

            doc.Body.Add(paraRisk);
        }
    }

   

    public static class EvidenceSection2
    {
        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData na, List<OpenVas7Scan> externalScans, List<OpenVas7Scan> internalScans, string[] savedServices)
        {

            //DSS Section 2
            OfficeApiUtil.AddBookmark("Section2", doc);
            OfficeApiUtil.AddParagraph(doc, "2 PCI DSS Evidence of Compliance", "Heading11", PciEvidence._defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Each subsection appends directly to doc, so the call order is the section order.
            // Sections 7 and 8 take the assessment data before the security assessment, and
            // section 10 takes the surveys last.
            DssSection1.AddReportSection(doc, surveys, sa, na); //1
            OfficeApiUtil.AddPageBreak(doc);
            DssSection2.AddReportSection(doc, surveys, sa, na); // 2
            OfficeApiUtil.AddPageBreak(doc);
            DssSection3.AddReportSection(doc, surveys, sa, na); // 3
            OfficeApiUtil.AddPageBreak(doc);
            DssSection4.AddReportSection(doc, surveys, sa, na); // 4
            OfficeApiUtil.AddPageBreak(doc);
            // Only section 5 receives the saved services list.
            DssSection5.AddReportSection(doc, surveys, sa, na, savedServices); // 5
            OfficeApiUtil.AddPageBreak(doc);
            DssSection6.AddReportSection(doc, surveys, sa, na); // 6
            OfficeApiUtil.AddPageBreak(doc);
            DssSection7.AddReportSection(doc, surveys, na, sa); // 7
            OfficeApiUtil.AddPageBreak(doc);
            DssSection8.AddReportSection(doc, surveys, na, sa);// 8
            OfficeApiUtil.AddPageBreak(doc);
            DssSection9.AddReportSection(doc, surveys); // 9
            OfficeApiUtil.AddPageBreak(doc);
            DssSection10.AddReportSection(doc, na, sa, surveys); // 10
            OfficeApiUtil.AddPageBreak(doc);
            // Only section 11 gets the external and internal scan lists, and no page break follows
            // it.
            DssSection11.AddReportSection(doc, surveys, externalScans, internalScans); // 11
            
        }
    }

    
}
