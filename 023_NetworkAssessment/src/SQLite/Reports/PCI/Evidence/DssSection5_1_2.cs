/*
 * Writes the PCI DSS 5.1.2 evidence section: a bookmark, a heading, and a bordered block holding
 * the requirement and its guidance. It then adds one of two conclusions, chosen from a single
 * answer in the survey titled by PciConstants.TITLE_PRESQ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using Ionic.Zlib;
using NetworkAssessment.Survey.Builders.PCI;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public static class DssSection5_1_2
    {
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.5.1.2", doc);

            OfficeApiUtil.AddParagraph(doc, "2.5.1.2 Review systems not commonly affected by malicious software to confirm that systems do not require anti-virus software", "Heading41", PciEvidence._defaultFontName);

            List<Paragraph> paras = new List<Paragraph>();
            paras.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("5.1.2", "For systems considered to be not commonly affected by malicious software, perform periodic evaluations to identify and evaluate evolving malware threats in order to confirm whether such systems continue to not require anti-virus software.", PciEvidence._defaultFontName, 22));
            // The empty paragraph separates the requirement from the guidance inside the same
            // bordered block.
            paras.Add(new Paragraph());
            paras.Add(OfficeApiUtil.GetPCiDssGuidanceParagraph("Typically, mainframes, mid-range computers (such as AS/400) and similar systems may not currently be commonly targeted or affected by malware. However, industry trends for malicious software can change quickly, so it is important for organizations to be aware of new malware that might affect their systems- for example, by monitoring third-party security notices and anti-virus news groups to determine whether their systems might be coming under threat from new and evolving malware. Trends in malicious software should be included in the identification of new security vulnerabilities, and methods to address new trends should be incorporated into the company's configuration standards and protection mechanisms as needed.", PciEvidence._defaultFontName, 22));

            OfficeApiUtil.AddBorderedTextBlock(doc, paras);

            OfficeApiUtil.AddEmptyParagraph(doc);

            // Both lookups take element [0] without checks, so the survey and the MALWARE_UNCOMMON
            // topic must exist; a null response would also throw at ToUpper, and nothing here
            // catches it.
            Survey.Model.Survey s = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];
            Topic malware = SurveyHelper.GetTopicWithId(s, "MALWARE_UNCOMMON")[0];
            // The comparison ignores case: only an answer of no, in any case, gives the two red
            // remediation paragraphs. Every other answer, including an empty one, gives the
            // compliance statement.
            if (malware.Response.ToUpper() == "NO")
            {
                OfficeApiUtil.AddParagraph(doc, "Due to a lapse in performing the periodic evaluation mandated by this requirement, the Cardholder Data Environment may potentially be exposed to unknown security vulnerabilities.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true, OfficeApiUtil.redRunColor);
                OfficeApiUtil.AddEmptyParagraph(doc);
                OfficeApiUtil.AddParagraph(doc, "Urgent action should be undertaken to perform a review and evaluation of the system components to execute actions necessary to remediate this situation.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true, OfficeApiUtil.redRunColor);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "Upon assessment of this policy's execution and the interviews performed with personnel, it has been determined that periodic reviews and evaluations are being undertaken in compliance with this security policy and requirement.", HorizontalAlignmentType.Justified, PciEvidence._defaultFontName, 22, true, true);
            }
        }
    }

}
