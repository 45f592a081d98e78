/*
 * Builds the Environment chapter of a HIPAA evidence-of-compliance Word document from on-site
 * survey answers. Each helper call appends to doc immediately, so the order of calls is the order
 * of the content in the document. After a bookmark, a heading and the facility access controls
 * subsection, four Heading 3 blocks follow the same pattern, each tied to one survey topic. In
 * each block the topic's selected choice picks either a plain finding sentence for "NO" or a red
 * one for any other answer. flagFound then carries that result into a loop that prints each topic
 * entry's note in the matching colour.
 */
using System.Collections.Generic;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        
        /// <summary>
        /// Writes the whole chapter into doc in one pass and returns nothing.
        /// </summary>
        private static void PhysicalEnvironment(Independentsoft.Office.Word.WordDocument doc, Survey.Model.Survey onSiteSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // The bookmark goes in before the heading, so a jump to "Environment" lands on the
            // chapter title rather than below it.
            OfficeWordAPIUtil.AddBookmark("Environment", doc, null, null);
            // Every visible string is looked up by key (here S57) in _category, and the English
            // text shown in the code is passed along with the key.
            OfficeWordAPIUtil.AddParagraphStyle(doc,
                IL8NHelper._getstring(_category,"S57","3 - Environment"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Facility Access Controls
            OfficeWordAPIUtil.AddBookmark("FacilityAccessControls", doc, null, null);
            // The subsection gets its own bookmark and a Heading 2, so it sits one level under the
            // chapter heading.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category,"S58","3.1 - Facility Access Controls"),
                "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The regulation quote is built as a single paragraph made of two runs: the citation
            // run, which is the only one with its first flag set, followed by the requirement
            // text.
            var bar = new Independentsoft.Office.Word.Paragraph();
            var run = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstringSectional(_category,"S102","§164.310(a)(1): "), true, false, false);
            var textRun = OfficeWordAPIUtil.CreateRun(
                IL8NHelper._getstring(_category,"S59","Implement policies and procedures to limit physical access to its electronic information systems and the facility or facilities in which they are housed, while ensuring that properly authorized access is allowed."),
                false, false, false);
            bar.Add(run);
            bar.Add(textRun);
            // AddBorderedTextBlock takes a list of paragraphs, so the one quote paragraph is
            // wrapped in a single-item list.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph> { bar });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Justified statement of practice printed under the bordered quote.
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(_category,"S60","We implement procedures that are designed to allow authorized access and deny unauthorized access, to and within facilities, to limit access to devices that can access or store ePHI."),
                Independentsoft.Office.Word.HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // Computers
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category,"S61","Computers"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // flagFound records whether the current block reported a problem, so that its notes
            // below are coloured the same way as its finding.
            bool flagFound = false;
            // The choice is upper-cased before the comparison, so "No", "no" and "NO" all select
            // the plain sentence. Any other value, such as "Yes" or an empty string, falls through
            // to the red finding.
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onSiteSurvey, "OSS_TP1000").ToUpper() == "NO")
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(_category,"S62","During a physical walkthrough, we did not find any computers that did not have protection against theft in place."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true);
            else
            {
                flagFound = true;
                // The trailing "red" argument is what makes this finding stand out from the plain
                // "NO" sentence.
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(_category,"S63","During a physical walkthrough, we found some computers that did not have protection against theft in place."), 
                    Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red");
            }
            
            // Spacer between the finding sentence and any comments below it.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The same topic id is read again, this time as a sequence of entries. Each entry can
            // add its own "Comments:" paragraph, so a topic with three noted entries prints three
            // comment lines.
            var phyEnvList = SurveyHelper.GetTopicWithId(onSiteSurvey, "OSS_TP1000");
            foreach (var phySurveyObj in phyEnvList)
            {
                // Entries whose note is null or empty print nothing, so a topic with no notes
                // leaves only the finding sentence.
                if (!string.IsNullOrEmpty(phySurveyObj.GetNote()))
                {
                    // Notes are red only when the finding above them is red, which keeps comments
                    // visually tied to their block.
                    if (flagFound)
                        OfficeWordAPIUtil.AddParagraph(doc,
                            IL8NHelper._getstring(_category,"S64","Comments:")+" "+phySurveyObj.Note, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red");
                    else
                        OfficeWordAPIUtil.AddParagraph(doc,
                            IL8NHelper._getstring(_category,"S64","Comments:")+" "+phySurveyObj.Note, Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                            true, false, false, "");
                    // Two empty paragraphs separate each comment from the next comment or the next
                    // heading.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }

            // Data Storage Devices
            OfficeWordAPIUtil.AddParagraphStyle(doc,IL8NHelper._getstring(_category,"S65","Data Storage Devices"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Reset here so that a red result from the computers block cannot colour this block's
            // notes.
            flagFound = false;
            // Same check as for computers, applied to topic OSS_TP1001 for data storage devices.
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onSiteSurvey, "OSS_TP1001").ToUpper() == "NO")
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(_category,"S66","During a physical walkthrough, we did not find any data storage devices that did not have protection against theft in place."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true);
            else
            {
                flagFound = true;
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(_category,"S67","During a physical walkthrough, we found some data storage devices that did not have protection against theft in place."), 
                    Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red");
            }
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Reads the data storage topic's entries to list their notes, exactly as for
            // computers.
            var phyEnvList2 = SurveyHelper.GetTopicWithId(onSiteSurvey, "OSS_TP1001");
            foreach (var phySurveyObj in phyEnvList2)
            {
                if (!string.IsNullOrEmpty(phySurveyObj.GetNote()))
                {
                    // For the plain branch below, this block passes only the alignment and first
                    // flag, with no colour argument, unlike the empty colour string given in the
                    // other three blocks.
                    if (flagFound)
                        OfficeWordAPIUtil.AddParagraph(doc,
                            IL8NHelper._getstring(_category,"S64","Comments:")+" "+phySurveyObj.Note, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red");
                    else
                        OfficeWordAPIUtil.AddParagraph(doc,
                            IL8NHelper._getstring(_category,"S64","Comments:")+" "+phySurveyObj.Note, Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                            true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }

            // Public Viewable Screens
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category,"S68","Public Viewable Screens"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Reset before evaluating topic OSS_TP1002.
            flagFound = false;
            // Here "NO" means no screens that could show ePHI to the public were seen; any other
            // answer produces the red finding.
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onSiteSurvey, "OSS_TP1002").ToUpper() == "NO")
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(_category,"S69","During a physical walkthrough, we did not find any screens that could potentially display ePHI viewable by the public."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true);
            else
            {
                flagFound = true;
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(_category,"S70","During a physical walkthrough, we found some screens that could potentially display ePHI viewable by the public."), 
                    Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red");
            }
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Notes for the public screens topic, printed in the same colour as the finding above
            // them.
            var phyEnvList3 = SurveyHelper.GetTopicWithId(onSiteSurvey, "OSS_TP1002");
            foreach (var phySurveyObj in phyEnvList3)
            {
                if (!string.IsNullOrEmpty(phySurveyObj.GetNote()))
                {
                    if (flagFound)
                        OfficeWordAPIUtil.AddParagraph(doc,
                            IL8NHelper._getstring(_category,"S64","Comments:")+" "+phySurveyObj.Note, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red");
                    else
                        OfficeWordAPIUtil.AddParagraph(doc,
                            IL8NHelper._getstring(_category,"S64","Comments:")+" "+phySurveyObj.Note, Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                            true, false, false, "");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }

            // Retired/Decommissioned/Failed Systems or Storage Devices
            OfficeWordAPIUtil.AddParagraphStyle(doc,
                IL8NHelper._getstring(_category,"S71","Retired/Decommissioned/Failed Systems or Storage Devices"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Reset before the last block, which covers retired, decommissioned or failed systems
            // and storage devices.
            flagFound = false;
            // For topic OSS_TP1003, "NO" means none of these devices were found. Any other answer
            // reports that some were found, in red.
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onSiteSurvey, "OSS_TP1003").ToUpper() == "NO")
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(_category,"S72","During a physical walkthrough, we did not find any retired/decommissioned/failed systems or storage devices."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true);
            else
            {
                flagFound = true;
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(_category,"S73","During a physical walkthrough, we found some retired/decommissioned/failed systems or storage devices."), 
                    Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red");
            }
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The last notes loop. Nothing is added after it, so the chapter ends with the final
            // comment and its two spacer paragraphs, or with the spacer after the finding if no
            // entry has a note.
            var phyEnvList4 = SurveyHelper.GetTopicWithId(onSiteSurvey, "OSS_TP1003");
            foreach (var phySurveyObj in phyEnvList4)
            {
                if (!string.IsNullOrEmpty(phySurveyObj.GetNote()))
                {
                    if (flagFound)
                        OfficeWordAPIUtil.AddParagraph(doc,
                            IL8NHelper._getstring(_category,"S64","Comments:")+" "+phySurveyObj.Note, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false, "red");
                    else
                        OfficeWordAPIUtil.AddParagraph(doc,
                            IL8NHelper._getstring(_category,"S64","Comments:")+" "+phySurveyObj.Note, Independentsoft.Office.Word.HorizontalAlignmentType.Justify,
                            true, false, false, "");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }
        }
    }
}
