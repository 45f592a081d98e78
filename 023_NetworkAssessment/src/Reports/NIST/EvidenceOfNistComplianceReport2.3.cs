/*
 * Writes the anti-virus evidence part of a Word report from two lists of computer names: machines
 * where automated detection could not finish, and machines found without anti-virus. If both lists
 * are empty, a single centered "No issues found." line is written. Otherwise, each non-empty list
 * gets a red summary sentence with its count, followed by one list paragraph per name. Every
 * visible string is looked up through IL8NHelper._getstring using a category key, with English
 * fallback text. Either way, the section always ends with the Risk Treatment Plan sentence.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.NIST
{
    public partial class EvidenceOfNistComplianceReport2
    {

        /// <summary>
        /// Both lists must be non-null, because their Count is read before any other check.
        /// </summary>
        public static void ProtectionAgainstMaliciousSoftwareAvOutputNist(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData ad, List<string> notDetected, List<string> missingAv)
        {
            string Category = category;
            // Two empty lists are the only case that takes the short "no issues" path.
            if (notDetected.Count == 0 && missingAv.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(Category, "S887", "No issues found."), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            else
            {
                if (notDetected.Count > 0)
                {
                    Paragraph p = new Paragraph();
                    Run r1 = OfficeWordAPIUtil.CreateRunColor(NetworkAssessment.IL8N.IL8NHelper._getstring(Category, "S888", "Automated detection was unable to be completed on "), true, false, false, "red");
                    Run r2 = new Run();
                    // The noun follows the count. For example, 3 names give "3 computers" and 1
                    // name gives "1 computer". A count of 0 never reaches this point.
                    if (notDetected.Count > 1)
                        r2 = OfficeWordAPIUtil.CreateRunColor(notDetected.Count.ToString() + NetworkAssessment.IL8N.IL8NHelper._getstring(Category, "S889", " computers"), true, false, true, "red");
                    else
                        r2 = OfficeWordAPIUtil.CreateRunColor(notDetected.Count.ToString() + NetworkAssessment.IL8N.IL8NHelper._getstring(Category, "S891", " computer"), true, false, true, "red");
                    // r1, r2 and r3 form one sentence in a single paragraph: lead-in, bold count
                    // and noun, then the advice text.
                    Run r3 = OfficeWordAPIUtil.CreateRunColor(NetworkAssessment.IL8N.IL8NHelper._getstring(Category, "S893", ". The computers should be investigated to assure proper anti-virus detection."), true, false, false, "red");
                    p.Add(r1);
                    p.Add(r2);
                    p.Add(r3);
                    doc.Body.Add(p);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Names are written in list order at level 0, and any duplicates are written
                    // again.
                    foreach (string notDetectedItem in notDetected)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, notDetectedItem, 0, false, "", false, false, false);
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }

                // The break run is built even when missingAv is empty. It is only added to the
                // document inside the block below.
                Run lineBreakRun = new Run();
                lineBreakRun.Add(new Break());
                if (missingAv.Count > 0)
                {
                    Paragraph missingAvNotes = new Paragraph();
                    Run r1 = new Run();
                    Run r2 = new Run();
                    // This block runs only for a count of at least 1, so the else branch covers 2
                    // or more. It reuses the same noun keys, S891 and S889, as the notDetected
                    // sentence.
                    if (missingAv.Count == 1)
                    {
                        r1 = OfficeWordAPIUtil.CreateRunColor(missingAv.Count.ToString() + NetworkAssessment.IL8N.IL8NHelper._getstring(Category, "S891", " computer"), true, false, true, "red");
                        r2 = OfficeWordAPIUtil.CreateRunColor(NetworkAssessment.IL8N.IL8NHelper._getstring(Category, "S892", " was detected as having no anti-virus."), true, false, false, "red");
                    }
                    else
                    {
                        r1 = OfficeWordAPIUtil.CreateRunColor(missingAv.Count.ToString() + NetworkAssessment.IL8N.IL8NHelper._getstring(Category, "S889", " computers"), true, false, true, "red");
                        r2 = OfficeWordAPIUtil.CreateRunColor(NetworkAssessment.IL8N.IL8NHelper._getstring(Category, "S890", " were detected as having no anti-virus."), true, false, false, "red");
                    }
                    missingAvNotes.Add(r1);
                    missingAvNotes.Add(r2);
                    // The trailing break ends the summary line inside the same paragraph, before
                    // the name list is added.
                    missingAvNotes.Add(lineBreakRun);
                    doc.Body.Add(missingAvNotes);
                    foreach (string missingAvItem in missingAv)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, missingAvItem, 0, false, "", false, false, false);
                    }
                }
            }
            // This sits outside the if/else, so the Risk Treatment Plan sentence is added even
            // when no issues were found.
            AddEmptyPara(doc);
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(new List<string>() { NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S42", "The issue is noted in the "), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<string>() { NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<string>() { NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S42", "The issue is noted in the "), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S11", "Risk Treatment Plan") }, new List<string>() { "" }, null));
        }
    }
}
