/*
 * Builds CMMC report content: helpers read survey worksheet tables to collect hosts, accounts and
 * devices with flagged statuses, and writer methods turn those lists into Word paragraphs. The
 * Populate methods return their results through ref lists. Two of them also set a PASS or FAIL
 * string, chosen by whether any entries were flagged.
 * ProtectionAgainstMaliciousSoftwareAvOutputCmmc renders the two host lists that
 * PopulateNotDetectedMissingAv fills. GetSpecialFormattingParagraphAddPeriod builds paragraphs
 * whose runs are formatted by matching their text. The bookmark helpers link to sections through
 * ids computed from heading text, and all report wording comes from IL8NHelper with English
 * fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Docx;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using NetworkAssessment.SQLite;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using MindFusion.Diagramming;
using NetworkAssessment.Survey.Model;
using System.Linq;
using NetworkAssessment.Survey.Util;
using Independentsoft.Office.Odf;

using Independentsoft.Office;
namespace NetworkAssessment.Reports.CMMC.Util
{
    public partial class CMMCEoCHelperNA
    {
        /// <summary>
        /// Writes the anti-virus findings section: either a single "no issues" line or up to two
        /// red blocks, each a count sentence followed by one list item per host. It always ends
        /// with an empty paragraph and the Risk Treatment Plan sentence, so that sentence appears
        /// even when nothing was found.
        /// </summary>
        public static void ProtectionAgainstMaliciousSoftwareAvOutputCmmc(WordDocument doc, AssessmentData ad, List<string> notDetected, List<string> missingAv)
        {
            // Both lists empty is the only case that produces the "no issues" text; if either list
            // has entries, the else branch writes a block for each non-empty list.
            if (notDetected.Count == 0 && missingAv.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "No issues found."),
                    HorizontalAlignmentType.Left, false, false, false);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            }
            else
            {
                if (notDetected.Count > 0)
                {
                    Paragraph notDetectedp = new Paragraph();
                    Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S10", "Automated detection was unable to be completed on "), true, false, false, "red");
                    Run compMidRed = new Run();
                    // A count of 1 selects the singular noun. For example, 3 hosts produce "3
                    // computers" and 1 host produces "1 computer".
                    if (notDetected.Count > 1)
                    {
                        // The count and the noun share one run, so the number gets the same red
                        // styling as the word and the flag that differs from run1 and run3.
                        compMidRed = OfficeWordAPIUtil.CreateRunColor($"{notDetected.Count.ToString()}{IL8NHelper._getstring(category, "S11", " computers")}", true, false, true, "red");
                    }
                    else
                    {
                        compMidRed = OfficeWordAPIUtil.CreateRunColor($"{notDetected.Count.ToString()}{IL8NHelper._getstring(category, "S12", " computer")}", true, false, true, "red");
                    }
                    // The three runs are added in order, so the sentence reads prefix, count with
                    // noun, then the advice text.
                    Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S14", ". The computers should be investigated to assure proper anti-virus detection."), true, false, false, "red");
                    notDetectedp.Add(run1);
                    notDetectedp.Add(compMidRed);
                    notDetectedp.Add(run3);

                    doc.Body.Add(notDetectedp);

                    // The empty paragraph separates the sentence from the host list. The missingAv
                    // block below uses a line break inside its paragraph for this instead.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (string item in notDetected)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, item, 0, false, "", false, false, false);
                     }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                }
                
                // theBreak is a run holding a single line break. It is built once and appended
                // only to the missingAv paragraph.
                Run theBreak = new Run();
                theBreak.Add(new Break());

                if (missingAv.Count > 0)
                {
                    Paragraph missingAvp = new Paragraph();
                    Run run4 = new Run();
                    Run run5 = new Run();
                    // This check sits inside the Count > 0 guard, so != 1 here means two or more
                    // and has the same effect as the > 1 test used for notDetected.
                    if (missingAv.Count !=1)

                    {
                        run4 = OfficeWordAPIUtil.CreateRunColor($"{missingAv.Count.ToString()}{IL8NHelper._getstring(category, "S15", " computers")}", true, false, true, "red");
                        // The verb changes with the noun, giving "were" for plural counts and
                        // "was" for a single computer.
                        run5 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S17", " were detected as having no anti-virus."), true, false, false, "red");
                    }
                    else
                    {
                        run4 = OfficeWordAPIUtil.CreateRunColor($"{missingAv.Count.ToString()}{IL8NHelper._getstring(category, "S18", " computer")}", true, false, true, "red");
                        run5 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S20", " was detected as having no anti-virus."), true, false, false, "red");
                    }

                    missingAvp.Add(run4);
                    missingAvp.Add(run5);
                    // The trailing break ends the count sentence before the per-host list items
                    // that follow.
                    missingAvp.Add(theBreak);

                    doc.Body.Add(missingAvp);

                    foreach (string item in missingAv)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, item, 0, false, "", false, false, false);
                     }
                }
            }

            AddEmptyPara(doc);
            // Passes the two sentence parts as runs. Only the "Risk Treatment Plan" run is
            // underlined, and both runs are italic. The bold list holds only an empty string, so
            // it matches no non-empty run. The default addPeriod appends the period run.
            doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                new List<string>() {
                    IL8NHelper._getstring(category, "S1052", "The issue is noted in the "), 
                    IL8NHelper._getstring(category, "S1053", "Risk Treatment Plan"),

                }
                ,
                new List<string>() { IL8NHelper._getstring(category, "S1053", "Risk Treatment Plan") },
                new List<string>() {
                    IL8NHelper._getstring(category, "S1052", "The issue is noted in the "),
                    IL8NHelper._getstring(category, "S1053", "Risk Treatment Plan")
                },
                new List<string>() { "" }
                ));
        }

        /// <summary>
        /// Scans the anti-virus worksheet and appends each hostname whose result column reads
        /// exactly "Not Detected" or "Verified Not Present" to the matching list. The lists are
        /// appended to, not recreated, so the caller must pass non-null lists; any existing entries
        /// are kept and sorted along with the new ones.
        /// </summary>
        public static void PopulateNotDetectedMissingAv(Survey.Model.Survey wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET, ref List<string> notDetected, ref List<string> missingAv)
        {
            if (wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET != null)
            {
                if (wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET.Categories != null)
                {
                    foreach (Survey.Model.Category cat in wsTITLE_ANTIVIRUS_VERIFICATION_WORKSHEET.Categories)
                    {
                        if (cat.Topics != null)
                        {
                            foreach (Survey.Model.Topic t in cat.Topics)
                            {
                                if (t != null)
                                {
                                    // Only topics styled as tables are scanned; other topic styles
                                    // are skipped even if they carry table data.
                                    if (t.Style == SurveyHelper.TopicStyle.Table)
                                    {
                                        foreach (InformTableRow row in t.Table.Rows)
                                        {
                                            if (row != null)
                                            {
                                                // Rows need at least five cells because the result
                                                // is read from index 4. Shorter rows are ignored
                                                // rather than causing an index error.
                                                if (row.Cells.Count > 4)
                                                {
                                                    // Null cell values become empty strings, so a row
                                                    // without a hostname can still add an empty entry to
                                                    // a list.
                                                    string hostname = row.Cells[0].Value?.ToString() ?? "";
                                                    string os = row.Cells[1].Value?.ToString() ?? "";
                                                    string userAccount = row.Cells[2].Value?.ToString() ?? "";
                                                    string engineRunning = row.Cells[3].Value?.ToString() ?? "";
                                                    string result = row.Cells[4].Value?.ToString() ?? "";
                                                    if (!string.IsNullOrEmpty(result))
                                                    {
                                                        // The match is exact and case-sensitive; any other
                                                        // text, such as a differently cased "not detected",
                                                        // leaves the host in neither list.
                                                        if (result.Equals("Not Detected"))
                                                        {
                                                            // The Contains check keeps each hostname once. For
                                                            // example, results for hosts B, A, B all "Not
                                                            // Detected" give [B, A] here and [A, B] after the
                                                            // sort.
                                                            if (!notDetected.Contains(hostname))
                                                            {
                                                                notDetected.Add(hostname);
                                                            }
                                                        }
                                                        if(result.Equals("Verified Not Present"))
                                                        {
                                                            if (!missingAv.Contains(hostname))
                                                            {
                                                                missingAv.Add(hostname);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Sorting runs even when the worksheet is null, so the caller's lists always come back
            // in default string order.
            notDetected.Sort();
            missingAv.Sort();
        }

        /// <summary>
        /// Builds the set of enabled domain users and local accounts from the assessment data,
        /// reads former users and third parties from the access-review worksheet, and reports which
        /// former entries still match an enabled account. All the list outputs are recreated here,
        /// so their incoming contents are discarded.
        /// </summary>
        public static void PopulateTerminatedUsersWithEnabledAccounts(AssessmentData ad, Survey.Model.Survey wsTITLE_USERACCESSREVIEWWORKSHEET, ref List<string> enabledUsers, ref List<string> enabledLocalAccounts, ref List<string> formerUsers, ref List<string> formerThirdParties, ref List<string> formerUsersEnabled, ref List<string> formerThirdPartiesEnabled, ref int totalFormerEnabled, ref string passFailTerminatedUsersWithEnabledAccounts)
        {
            enabledUsers = new List<string>();
            enabledLocalAccounts = new List<string>();
            foreach (SqlDomain domain in ad.GetDomains())
            {
                List<User> domainUsers = ad.GetEnabledUsersForDomain(domain.id);
                List<LocalAccount> domainLocalAccounts = ad.GetEnabledLocalAccountsForDomain(domain.id);
                foreach (User u in domainUsers)
                {
                    // Domain users are keyed as "domain/user" and local accounts as
                    // "domain/computer/account", so they can be compared with the worksheet keys
                    // built below.
                    string userName = domain.Name + @"/" + u.UserName;
                    if (!enabledUsers.Contains(userName))
                    {
                        enabledUsers.Add(userName);
                    }
                }
                foreach (LocalAccount la in domainLocalAccounts)
                {
                    string localAccountName = domain.Name + @"/" + la.ComputerName + @"/" + la.Name;
                    if (!enabledLocalAccounts.Contains(localAccountName))
                    {
                        enabledLocalAccounts.Add(localAccountName);
                    }
                }
            }

            formerUsers = new List<string>();
            formerThirdParties = new List<string>();
            if (wsTITLE_USERACCESSREVIEWWORKSHEET != null)
            {
                if (wsTITLE_USERACCESSREVIEWWORKSHEET.Categories != null)
                {
                    foreach (Survey.Model.Category cat in wsTITLE_USERACCESSREVIEWWORKSHEET.Categories)
                    {
                        foreach (Survey.Model.Topic t in cat.Topics)
                        {
                            if (t != null)
                            {
                                if (t.Table != null)
                                {
                                    foreach (InformTableRow row in t.Table.Rows)
                                    {
                                        if (row != null)
                                        {
                                            if (row.Cells != null)
                                            {
                                                if (row.Cells.Count > 0)
                                                {
                                                    string status = row.Cells[4].Value?.ToString() ?? "";
                                                    // Worksheet keys are the category name plus "/" plus
                                                    // cell 0. A former user matches an enabled account
                                                    // only when the category name equals the domain name
                                                    // exactly. A null cell 0 leaves the key ending in
                                                    // "/".
                                                    string userName = cat.Name + @"/" + row.Cells[0].Value?.ToString();
                                                    // The status is read from cell index 4 and compared
                                                    // exactly; rows with any other status are not
                                                    // collected.
                                                    if (status.Equals("Former User"))
                                                    {
                                                        if (!formerUsers.Contains(userName))
                                                        {
                                                            formerUsers.Add(userName);
                                                        }
                                                    }
                                                    if (status.Equals("Former Third Party"))
                                                    {
                                                        if (!formerThirdParties.Contains(userName))
                                                        {
                                                            formerThirdParties.Add(userName);
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }

            formerUsersEnabled = new List<string>();
            formerThirdPartiesEnabled = new List<string>();
            foreach(string fu in formerUsers)
            {
                // An entry counts as still enabled if it matches either a domain user or a local
                // account key. The else-if avoids a second lookup once a domain match is found.
                if (enabledUsers.Contains(fu))
                {
                    if (!formerUsersEnabled.Contains(fu))
                    {
                        formerUsersEnabled.Add(fu);
                    }
                }
                else if (enabledLocalAccounts.Contains(fu))
                {
                    if (!formerUsersEnabled.Contains(fu))
                    {
                        formerUsersEnabled.Add(fu);
                    }
                }
            }
            foreach (string fu in formerThirdParties)
            {
                if (enabledUsers.Contains(fu))
                {
                    if (!formerThirdPartiesEnabled.Contains(fu))
                    {
                        formerThirdPartiesEnabled.Add(fu);
                    }
                }
                else if (enabledLocalAccounts.Contains(fu))
                {
                    if (!formerThirdPartiesEnabled.Contains(fu))
                    {
                        formerThirdPartiesEnabled.Add(fu);
                    }
                }
            }

            // Example: former user "CORP/user1" is found in enabledUsers and no third parties
            // match, so the total is 1 and the result is FAIL. A total of 0 gives PASS.
            totalFormerEnabled = formerUsersEnabled.Count + formerThirdPartiesEnabled.Count;
            passFailTerminatedUsersWithEnabledAccounts = totalFormerEnabled < 1 ? IL8NHelper._getstring(category, "S604", "PASS") : IL8NHelper._getstring(category, "S602", "FAIL");
            
        }

        /// <summary>
        /// Collects devices from the hardware asset inventory whose status column reads exactly
        /// "Not Authorized". The list is recreated on each call, and the PASS or FAIL result
        /// depends only on whether it ended up empty.
        /// </summary>
        public static void PopulateUnauthorizedDevices(Survey.Model.Survey wsTITLE_ASSETINVENTORYWORKSHEET, ref List<string> notAuthorizedDevices, ref string passFailUnauthorizedDevices)
        {
            notAuthorizedDevices = new List<string> ();
            if (wsTITLE_ASSETINVENTORYWORKSHEET != null) //Hardware Asset Inventory
            {
                if (wsTITLE_ASSETINVENTORYWORKSHEET.Categories != null)
                {
                    foreach (Survey.Model.Category cat in wsTITLE_ASSETINVENTORYWORKSHEET.Categories)
                    {
                        foreach (Survey.Model.Topic t in cat.Topics)
                        {
                            if (t != null)
                            {
                                if (t.Table != null)
                                {
                                    foreach (InformTableRow row in t.Table.Rows)
                                    {
                                        if (row != null)
                                        {
                                            if (row.Cells != null)
                                            {
                                                if (row.Cells.Count > 0)
                                                {
                                                    // The status comes from cell index 9. The device key
                                                    // is the category name, "/" and cell 0, and the
                                                    // Contains check below keeps each key once.
                                                    string status = row.Cells[9].Value?.ToString() ?? "";
                                                    string authorization = cat.Name + @"/" + row.Cells[0].Value?.ToString();
                                                    if (status.Equals("Not Authorized"))
                                                    {
                                                        if (!notAuthorizedDevices.Contains(authorization))
                                                        {
                                                            notAuthorizedDevices.Add(authorization);
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            passFailUnauthorizedDevices = notAuthorizedDevices.Count < 1 ? IL8NHelper._getstring(category, "S604", "PASS") : IL8NHelper._getstring(category, "S602", "FAIL");
        }

        /// <summary>
        /// Builds one paragraph with a run for each string in allRuns. A run is formatted when its
        /// text equals an entry in the matching list, so every run with that same text gets the
        /// same style. Null format lists leave all runs plain, and one color object is shared by
        /// every run when textColor is given.
        /// </summary>
        public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null, List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null, bool addPeriod = true)
        {
            Independentsoft.Office.Word.Color color = null;
            RunContentColor rColor = null;
            if (!string.IsNullOrEmpty(textColor))
            {
                color = OfficeWordAPIUtil.SetColor(textColor);
                // The color is built once, before the loop, and the same RunContentColor instance
                // is then assigned to each run.
                rColor = new RunContentColor(color);
            }
            
            
                

            Paragraph p = new Paragraph();
            foreach (string r in allRuns)
            {
                Run run = new Run(r);
                if (underlineRuns != null)
                {
                    // Matching is by string value, not position, so a run is formatted only when
                    // its text is identical to a listed entry.
                    if (underlineRuns.Contains(r))
                    {
                        run.Underline = singleUnderline;
                    }
                }
                if (italicRuns != null)
                {
                    if (italicRuns.Contains(r))
                    {
                        run.Italic = italicOn;
                    }
                }
                if (boldRuns != null)
                {
                    if (boldRuns.Contains(r))
                    {
                        run.Bold = italicOn;
                    }
                }
                if (!string.IsNullOrEmpty(textColor))
                {
                    run.Color = rColor;
                }
                p.Add(run);
            }
            // When addPeriod is true, the class's shared periodRun is appended after all the text
            // runs.
            if (addPeriod)
            {
                p.Add(periodRun);
            }
            return p;
        }

        /// <summary>
        /// Formats a section number with a trailing " - ". Each optional level is appended only
        /// when it is above -1, and each level is checked on its own. Examples: NumDots(3) gives "3
        /// - ", NumDots(3, 2) gives "3.2 - ", and NumDots(1, -1, 4) gives "1.4 - ".
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1, int count4 = -1)
        {
            string result = count.ToString() ?? "";
            if (count2 > -1)
            {
                result = result + "." + count2.ToString();
            }
            if (count3 > -1)
            {
                result = result + "." + count3.ToString();
            }
            if (count4 > -1)
            {
                result = result + "." + count4.ToString();
            }

            result = result + " - ";
            return result;
        }

        /// <summary>
        /// Adds a paragraph made of two runs: boldtext first, then normaltext, with no separator
        /// between them, so any spacing must be in the strings.
        /// </summary>
        public static void AddParaBoldNormal (WordDocument doc, string boldtext, string normaltext)
        {
            Paragraph para = new Paragraph();
            Run run1 = new Run(boldtext);
            run1.Bold = ExtendedBoolean.False;
            para.Add(run1);
            Run run2 = new Run(normaltext);
            para.Add(run2);
            doc.Body.Add(para);
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text,
                HorizontalAlignmentType.Left, false, false, false);
        }

        /// <summary>
        /// Calls the same AddParagraph as AddPara, differing only in the fifth argument, which is
        /// true here.
        /// </summary>
        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text,
                HorizontalAlignmentType.Left, false, true, false);
        }

        /// <summary>
        /// Uses AddParagraphRed with the fourth argument set to true. AddParaCCWBold passes the
        /// same flags to AddParagraphCCW.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text,
                HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaCCWBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphCCW(doc, text,
               HorizontalAlignmentType.Left, true, false, false);
        }
        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// The bookmark id is computed from the link text alone and passed to the utility with the
        /// plain-text prefix and the indent.
        /// </summary>
        public static void AddBookmarkHyperlink (WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string bookmarkId = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// The id is computed from "num - text". For example, num 4 and "Access Control" give
        /// GetBookmarkId("4 - Access Control"), the same prefix shape that NumDots(4) produces. The
        /// optional subsections are passed to the report utility unchanged.
        /// </summary>
        public static void AddBookmarkHyperlinkReportModernization(Independentsoft.Office.Word.WordDocument doc, int num, string hyperlinkText, List<KeyValuePair<string, string>> subsections = null)
        {
            string bookmarkId = SurveyResults.GetBookmarkId(num.ToString() + " - " + hyperlinkText);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(bookmarkId, hyperlinkText, num, doc, subsections, null);
        }

    }
}
