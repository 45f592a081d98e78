/*
 * Writes the 11.5 change-detection section: a heading, the requirement in a bordered block, a note
 * paragraph, then findings drawn from the pre-questionnaire surveys. Answers are combined across
 * every pre-questionnaire survey: each flag becomes true if any survey answers yes, and the
 * description comes from the last survey that has one. The 11.5.1 subsection is appended at the
 * end, after this section's findings.
 */
namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    using Independentsoft.Office.Word;
    using NetworkAssessment.Survey.Builders.PCI;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Util;
    using System.Collections.Generic;

    /// <summary>
    /// 11.5	Deploy a change-detection mechanism to alert personnel to unauthorized modification of critical system 
    /// files, configuration files, or content files
    /// </summary>
    public class DssSection11_5
    {
        // Static class only
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Adds the 11.5 report section to the PCI Word doc
        /// </summary>
        /// <param name="doc">The PCI Word doc</param>
        /// <param name="surveys">The associated PCI Surveys</param>
        static public void AddReportSection(WordDocument doc, List<Survey> surveys)
        {
            // Add Header
            OfficeApiUtil.AddBookmark("Section2.11.2", doc);
            // The Section2.11.2 bookmark added just above sits immediately before this heading.
            OfficeApiUtil.AddParagraph(doc, "2.11.2\tDeploy a change-detection mechanism to alert personnel to unauthorized modification of critical system " +
                "files, configuration files, or content files", "Heading21", PciEvidence._defaultFontName);

            List<Paragraph> pciEvidence = new List<Paragraph>();
            Paragraph section11_5 = OfficeApiUtil.GetPCiDssRequirementParagraph("11.5", "Deploy a change-detection mechanism (for example, file-integrity monitoring " +
                "tools) to alert personnel to unauthorized modification of critical system files, configuration files, or content files; and " +
                "configure the software to perform critical file comparisons at least weekly.",
                PciEvidence._defaultFontName, PciEvidence.BULLET_TEXT_SIZE);
            pciEvidence.Add(section11_5);

            OfficeApiUtil.AddBorderedTextBlock(doc, pciEvidence);

            OfficeApiUtil.AddEmptyParagraph(doc);
            // The note is built from two runs in one paragraph, so the "Note: " label can take
            // different formatting flags from the guidance text.
            Run noteRun = OfficeApiUtil.CreateRun("Note: ", _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, true);
            Run guidanceExplainsRun = OfficeApiUtil.CreateRun("For change-detection purposes, critical files are usually those that do not regularly change, but the modification of which could " +
                "indicate a system compromise or risk of compromise. Change-detection mechanisms such as file-integrity monitoring products " +
                "usually come pre-configured with critical files for the related operating system. Other critical files, such as those for " +
                "custom applications, must be evaluated and defined by the entity (that is, the merchant or service provider).",
                _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, true);
            Paragraph guidanceExplains = new Paragraph();
            guidanceExplains.Add(noteRun);
            guidanceExplains.Add(guidanceExplainsRun);
            doc.Body.Add(guidanceExplains);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // With these defaults, if there is no pre-questionnaire survey or no matching topic,
            // both findings below are written in red as not in place and no description is shown.
            bool foundIdentifiesResponse = false;
            bool foundConfiguresResponse = false;
            string foundDescription = string.Empty;
            foreach (Survey survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ))
            {
                foreach (Topic topic in SurveyHelper.GetTopicWithId(survey, "CHANGE_AUTOMATED"))
                {
                    // ToUpper makes the check case-insensitive, so "yes" and "Yes" both count. The
                    // break leaves only the inner loop, and later surveys cannot reset a flag once
                    // it is true.
                    if (topic.Response.ToUpper() == "YES")
                    {
                        foundIdentifiesResponse = true;
                        break;
                    }
                }

                // CHANGE_CONFIGED and CHANGE_DESC are looked up with
                // GetTopicOrFollowupTopicWithId, unlike CHANGE_AUTOMATED above.
                foreach (Topic topic in SurveyHelper.GetTopicOrFollowupTopicWithId(survey, "CHANGE_CONFIGED"))
                {
                    if (topic.Response.ToUpper() == "YES")
                    {
                        foundConfiguresResponse = true;
                        break;
                    }
                }

                // Only the first CHANGE_DESC topic of each survey is read. Each survey that has
                // one overwrites the earlier value, even when its response is empty.
                foreach (Topic topic in SurveyHelper.GetTopicOrFollowupTopicWithId(survey, "CHANGE_DESC"))
                {
                    foundDescription = topic.Response;
                    break;
                }
            }

            
            if (foundIdentifiesResponse)
            {
                OfficeApiUtil.AddParagraph(doc, "We employ a change-detection mechanism.", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, false);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "A mechanism for change-detection is not in place and should be remediated.", HorizontalAlignmentType.Both, _defaultFontName,
                    PciEvidence.BULLET_TEXT_SIZE, true, true, new Color("red"));
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // A null or empty description skips both the label and its trailing blank line.
            if(!string.IsNullOrEmpty(foundDescription))
            {
                OfficeApiUtil.AddParagraph(doc, "Description of Mechanism:", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, false);
                OfficeApiUtil.AddParagraph(doc, foundDescription, HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
            }                        

            // Same pattern as the first finding: a plain line when any survey answered yes,
            // otherwise a red line.
            if (foundConfiguresResponse)
            {
                OfficeApiUtil.AddParagraph(doc, "The change-detection is configured properly to perform critical file comparisons at least weekly.", HorizontalAlignmentType.Both, _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, false);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "The change-detection is not configured properly to perform critical file comparisons at least weekly.", HorizontalAlignmentType.Both,
                    _defaultFontName, PciEvidence.BULLET_TEXT_SIZE, true, true, new Color("red"));
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // Add Sub sections
            DssSection11_5_1.AddReportSection(doc, surveys);       
        }
    }
}
