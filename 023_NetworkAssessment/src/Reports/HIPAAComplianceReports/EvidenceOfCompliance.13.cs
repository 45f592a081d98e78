/*
 * Writes sections 5.2 and 5.3 of a HIPAA evidence-of-compliance Word document: an application and
 * data criticality analysis built from on-site survey answers, then disk encryption and USB drive
 * findings built from assessment data and ccw issue records. ApplicationAnalysis appends straight
 * to the given WordDocument, so the order of its calls decides the order of text in the report.
 * Survey topics are looked up by ID, and their selected choice is compared in upper case against
 * "YES" to decide which subsections appear. USB findings are split into mitigated entries, listed
 * in the ccw color with an asterisk, and unmitigated entries, listed in red.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment;
using Ionic.Zip;
using System.Windows.Forms;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {

        /// <summary>
        /// Appends the 5.2 and 5.3 content at the current end of doc, so it must be called after
        /// the preceding sections are written. Every localized string is fetched by key from
        /// _category with an English default passed alongside. ccwIssue supplies both the mitigated
        /// and unmitigated drive strings and the per-issue resolved and blanketText flags that pick
        /// the heading color.
        /// </summary>
        private static void ApplicationAnalysis(WordDocument doc, AssessmentData ad, Survey.Model.Survey onsiteSecuritySurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // The bookmark is added before the heading, so it marks the start of section 5.2 in
            // the document.
            OfficeWordAPIUtil.AddBookmark("Servers2", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S269", "5.2 - Application and Data Criticality Analysis"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph applicationAndDataCriticPara = new Paragraph();
            // The citation run is bold and the description run is plain. Both go into one
            // paragraph, which is then wrapped in a bordered block.
            Run applicationAndDataCriticRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S270", "§164.308(a)(7)(ii)(e): "), text_bold: true, text_underline: false, text_italic: false);
            Run applicationAndDataCriticRun2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S271", "Application and Data Criticality Analysis - Assess the relative criticality of specific applications and data in support of other contingency plan components."), text_bold: false, text_underline: false, text_italic: false);
            applicationAndDataCriticPara.Add(applicationAndDataCriticRun1);
            applicationAndDataCriticPara.Add(applicationAndDataCriticRun2);
            // AddBorderedTextBlock takes a list of paragraphs, so the single citation paragraph is
            // wrapped in a one-element list.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { applicationAndDataCriticPara });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S272", "The following is an analysis of the environment looking for other areas where PHI may be found in order to identify the associated risks."),
                HorizontalAlignmentType.Both, italic: false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // answer is reused later for the cloud EHR topic. It starts empty so that a missing
            // topic makes the "YES" checks fail instead of throwing on ToUpper.
            string answer = string.Empty;
            string Note = string.Empty;

            // This single superscript " *" run is appended to the heading paragraph of each
            // ccw-colored USB finding, marking it as covered by the Security Exception Worksheet.
            var runAstrick = OfficeWordAPIUtil.CreateRun(" *");
            runAstrick.VerticalAlignment = VerticalAlignment.Superscript;

            // The four lists are filled only in the USB part of section 5.3. They are declared
            // here, at method scope, so that both the USB drive block and the unencrypted drive
            // block can read them.
            List<string> removeableFixedStrings;
            List<string> removeableCCIFixedStrings;
            List<string> drivesFixedStrings;
            List<string> drivesCCIFixedStrings;

            // If several topics match, the last one's choice wins. Note keeps the last non-empty
            // note, so a later topic with an empty note does not clear an earlier one.
            foreach (var topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_TP1004"))
            {
                answer = topic.GetSelectedChoice();
                if (!string.IsNullOrEmpty(topic.GetNote()))
                {
                    Note = topic.Note;
                }
            }

            //copiers and multi-function printers
            if (answer.ToUpper() == "YES")
            {

                // This subsection appears only when the copier topic's answer is "YES" in any
                // letter case. Any other answer, or no matching topic, leaves the report without a
                // copier entry.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S273", "Copiers and Multi-function Printers")
                    , HorizontalAlignmentType.Both, bold: true, underline: true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Paragraph emrnotelocalserverPara = new Paragraph();
                Run emrnotelocalserverRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S274", "Our company uses copiers and multi-function printers. ")
                    , text_bold: false, text_underline: false, text_italic: false);
                emrnotelocalserverPara.Add(emrnotelocalserverRun1);

                // A non-empty note is taken as the list of copier model numbers. With no note, the
                // report says the devices are in use but undocumented.
                if (!string.IsNullOrEmpty(Note))
                {
                    // The intro paragraph goes into the body before the note lines, so it precedes
                    // the indented model list in the output.
                    doc.Body.Add(emrnotelocalserverPara);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    Run emrnotelocalserverRun2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S275", "The model numbers are listed below:")
                        , text_bold: false, text_underline: false, text_italic: false);

                    // Each newline-separated line of the note becomes its own indented paragraph.
                    // For example, the note "A100\nB200" yields two paragraphs, "A100" and "B200",
                    // each indented one level.
                    List<string> noteList = Note.Split('\n').ToList();

                    foreach (string noteText in noteList)
                    {
                        // Every note line is added as it stands, so an empty line in the note
                        // produces an empty indented paragraph.
                        Paragraph notePara = OfficeWordAPIUtil.CreateParagraph(noteText, HorizontalAlignmentType.Both, text_bold: false, text_underline: false, text_italic: false);
                        OfficeWordAPIUtil.ParagraphIndentation(notePara, 1);
                        doc.Body.Add(notePara);
                    }

                    emrnotelocalserverPara.Add(emrnotelocalserverRun2);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S276", "The copiers above should be tagged as having non-volatile storage (such as HDD, SSD, or Flash memory).  When the devices are decommissioned, they should be disposed of properly."),
                        HorizontalAlignmentType.Both, italic: false); ;
                }
                else
                {
                    // This fallback reports that copiers and multi-function printers are in use,
                    // but not which models.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S793", "Copiers and/or Multi-function Printers are in use, but have not been documented in the On-Site Survey.")
                        , HorizontalAlignmentType.Both, bold: false, underline: false, italic: false);
                }
                
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // answer1 holds the local-EHR topic's choice, answer2 the physical-security topic's
            // choice, and Note2 that topic's comment. All start empty, so a missing topic counts
            // as not "YES".
            string answer1 = string.Empty;
            string answer2 = string.Empty;
            string Note2 = string.Empty;
            //Local EHR System
            foreach (var topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_EHR1000"))
            {
                answer1 = topic.GetSelectedChoice();
            }

            // This topic is read with a different lookup helper than the other topics in this
            // method. The last matching topic's choice is kept, along with the last non-empty
            // note.
            foreach (var topic in SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSecuritySurvey, "OSS_EHR1001"))
            {
                answer2 = topic.GetSelectedChoice();
                if (!string.IsNullOrEmpty(topic.Note))
                {
                    Note2 = topic.Note;
                }
            }

            // The physical-security result is only reported when a local EHR system is in use.
            // Otherwise answer2 and Note2 are read but never written.
            if (answer1.ToUpper() == "YES")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S277", "Local EHR System")
                    , HorizontalAlignmentType.Both, bold: true, underline: true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S278", "Our company hosts its own EHR system locally.")
                    , HorizontalAlignmentType.Both, bold: false, underline: false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Only an exact case-insensitive "YES" counts as secured. Any other choice,
                // including an empty one from a missing topic, takes the red deficiency branch.
                if (answer2.ToUpper() == "YES")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S279", "We have examined the physical security and have confirmed the server is properly secured.")
                        , HorizontalAlignmentType.Both, bold: false, underline: false, italic: false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    // The deficiency statement is bold and red. The comment line that follows is
                    // red but not bold.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S280", "We have examined the physical security and have deficiencies in the physical security."),
                        HorizontalAlignmentType.Both, bold: true, underline: false, italic: false, textColor: "red"); ;
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // "Comments: " is printed even when Note2 is empty, which gives a bare label
                    // in that case.
                    OfficeWordAPIUtil.AddParagraph(doc, "Comments: " + Note2, HorizontalAlignmentType.Both, bold: false, underline: false, italic: false, textColor: "red"); ;
                }
            }

            // answer is reset so the copier topic's choice cannot leak into the cloud EHR check
            // when topic OSS_EHR1002 is absent.
            answer = string.Empty;
            string provider = string.Empty;

            // The note of the cloud EHR topic is treated as the provider name. The last non-empty
            // note across matching topics is kept.
            foreach (var topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_EHR1002"))
            {
                answer = topic.GetSelectedChoice();
                if (!string.IsNullOrEmpty(topic.GetNote()))
                {
                    provider = topic.GetNote();
                }
            }

            // This block is independent of the local EHR block, so a report can list both a local
            // and a cloud EHR system.
            if (answer.ToUpper() == "YES")
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S281", "Cloud-based EHR System")
                    , HorizontalAlignmentType.Both, bold: true, underline: true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S282", "Our company uses a cloud-based EHR system.")
                    , HorizontalAlignmentType.Both, bold: false, underline: false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The provider line is added only when a note was given. The "Provider: " label
                // itself is not localized.
                if (!string.IsNullOrEmpty(provider))
                {
                    OfficeWordAPIUtil.AddParagraph(doc, "Provider: " + provider, HorizontalAlignmentType.Both, bold: false, underline: false, italic: false);
                }
            }

            // Two empty paragraphs separate section 5.2 from the 5.3 bookmark and heading.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddBookmark("Servers3", doc, null, null);
            // Section 5.3 follows the same pattern as 5.2: a bookmark, then a Heading 2, then a
            // bordered citation block.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S440", "5.3 - Disk Encryption Analysis of ePHI Computers"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            Paragraph EncryptionPara = new Paragraph();
            Run EncryptionRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S441", "§164.312(a)(2)(iv): "), text_bold: true, text_underline: false, text_italic: false);
            Run EncryptionRun2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S442", "Encryption and Decryption - Implement a mechanism to encrypt and decrypt electronic protected health information."), text_bold: false, text_underline: false, text_italic: false);
            EncryptionPara.Add(EncryptionRun1);
            EncryptionPara.Add(EncryptionRun2);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { EncryptionPara });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S443", "Computer Disk Encryption")
                    , HorizontalAlignmentType.Both, bold: true, underline: true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The disk encryption finding is always the same fixed text pointing to the separate
            // Disk Encryption report. No disk data is read for it here.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S444", "A disk encryption analysis has been performed on accessible computer endpoints available on the network during the assessment process. To review the results of this analysis, please refer to the Disk Encryption report.")
                    , HorizontalAlignmentType.Both, bold: false, underline: false, italic: false); ;

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S445", "USB Drive Use")
                    , HorizontalAlignmentType.Both, bold: true, underline: true);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // "UnencryptedUsbDrives" feeds the unencrypted-drive block below, and "UsbDrives"
            // feeds the general USB drive block. Unmitigated strings are later printed in red, and
            // mitigated strings in ccw with a trailing " *".
            removeableFixedStrings = HIPAAIssueUtil.GetUnmitigatedStrings(ccwIssue, "UnencryptedUsbDrives");
            removeableCCIFixedStrings = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "UnencryptedUsbDrives");
            drivesFixedStrings = HIPAAIssueUtil.GetUnmitigatedStrings(ccwIssue, "UsbDrives");
            drivesCCIFixedStrings = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "UsbDrives");

            // Each entry's two-space " Drive: " separator is widened to three spaces, in place.
            // For example, "PC1  Drive: E:" becomes "PC1   Drive: E:". Entries without that exact
            // substring are left unchanged.
            for (int x = 0; x < removeableFixedStrings.Count; x++) removeableFixedStrings[x] = removeableFixedStrings[x].Replace("  Drive: ", "   Drive: ");
            for (int x = 0; x < removeableCCIFixedStrings.Count; x++) removeableCCIFixedStrings[x] = removeableCCIFixedStrings[x].Replace("  Drive: ", "   Drive: ");
            for (int x = 0; x < drivesFixedStrings.Count; x++) drivesFixedStrings[x] = drivesFixedStrings[x].Replace("  Drive: ", "   Drive: ");
            for (int x = 0; x < drivesCCIFixedStrings.Count; x++) drivesCCIFixedStrings[x] = drivesCCIFixedStrings[x].Replace("  Drive: ", "   Drive: ");

            // Whether USB drives are reported depends on the physical-disk data in ad, not on the
            // ccw strings. A non-empty string list with no disks still prints "No USB drives
            // found".
            bool removeableDriveBool = false;
            try
            {
                // If the lookup throws, the exception is logged and removeableDriveBool stays
                // false. The report then shows the "No USB drives found" text instead of failing.
                List<global::NetworkAssessment.PhysicalDisk> pdList = ad.GetPhysicalDisks(true);
                removeableDriveBool = pdList.Count > 0;
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }

            // There are three ways to render the finding: a red heading when no entries are
            // mitigated, a ccw heading with an asterisk when the issue is resolved or has blanket
            // text, and otherwise a red heading. In all three, mitigated entries still list in
            // ccw.
            if (removeableDriveBool)
            {
                Paragraph p = new Paragraph();
                var run1 = new Run();
                var run2 = new Run();
                // With no mitigated entries, the ccw list loop below adds nothing, so only red
                // unmitigated entries appear and no worksheet footnote is written.
                if (drivesCCIFixedStrings.Count == 0)
                {
                    run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S447", "USB Drives Detected in Use on the Network - "), text_bold: true, text_underline: false, text_italic: false, text_color: "red");
                    run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S448", "The use of USB drives increases the chance of data loss through theft and should be discouraged to the extent possible. Reduce or eliminate the use of USB drives in the environment."), text_bold: true, text_underline: false, text_italic: false, text_color: "red");
                    p.Add(run1);
                    p.Add(run2);
                    doc.Body.Add(p);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S449", "Refer to the Disk Encryption report for more details."), HorizontalAlignmentType.Both, true, false, false, "red");

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // Mitigated entries are listed before unmitigated ones, each with " *"
                    // appended to match the worksheet footnote.
                    foreach (var item in drivesCCIFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item + " *", 0, text_bold: false, text_color: "ccw", text_italic: false, text_underline: false);
                    foreach (var item in drivesFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item, 0, text_bold: false, text_color: "red", text_italic: false, text_underline: false);
                }
                else
                {
                    // The issue record is looked up by its code, matching the code used to fetch
                    // the mitigated strings above.
                    var inCcwRemove = ccwIssue.Find(x => x.issueCodeId == "UsbDrives");
                    // A resolved issue, or one with any blanket text (even an empty string), makes
                    // the heading, reference line and asterisk render in the ccw color.
                    if (inCcwRemove.resolved || inCcwRemove.blanketText != null)
                    {
                        //we are showing the paragraph in the ccw color.
                        run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S447", "USB Drives Detected in Use on the Network - "), text_bold: true, text_underline: false, text_italic: false, text_color: "ccw");
                        run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S448", "The use of USB drives increases the chance of data loss through theft and should be discouraged to the extent possible. Reduce or eliminate the use of USB drives in the environment."), text_bold: true, text_underline: false, text_italic: false, text_color: "ccw");

                        p.Add(run1);
                        p.Add(run2);
                        // The superscript asterisk is appended only in this branch, so only a
                        // ccw-colored heading carries it.
                        p.Add(runAstrick);
                        // The whole paragraph, including the asterisk run that was created without
                        // a color, is recolored to ccw.
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                        doc.Body.Add(p);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S449", "Refer to the Disk Encryption report for more details."), HorizontalAlignmentType.Both, true, false, false, "ccw");

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (var item in drivesCCIFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item + " *", 0, text_bold: false, text_color: "ccw", text_italic: false, text_underline: false);
                        foreach (var item in drivesFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item, 0, text_bold: false, text_color: "red", text_italic: false, text_underline: false);

                        // The footnote explains the asterisks on the mitigated entries listed just
                        // above.
                        if (drivesCCIFixedStrings.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Both, false, false, false, "ccw", true);
                        }
                    }
                    else
                    {
                        // Here the issue is neither resolved nor blanket-covered, so the heading
                        // is red and has no asterisk. Mitigated entries are still listed in ccw
                        // with their asterisk.
                        run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S447", "USB Drives Detected in Use on the Network - "), text_bold: true, text_underline: false, text_italic: false, text_color: "red");
                        run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S448", "The use of USB drives increases the chance of data loss through theft and should be discouraged to the extent possible. Reduce or eliminate the use of USB drives in the environment."), text_bold: true, text_underline: false, text_italic: false, text_color: "red");
                        p.Add(run1);
                        p.Add(run2);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                        doc.Body.Add(p);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S449", "Refer to the Disk Encryption report for more details."), HorizontalAlignmentType.Both, true, false, false, "red");

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // The list order matches the other branches: ccw-mitigated entries first,
                        // then red unmitigated ones.
                        foreach (var item in drivesCCIFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item + " *", 0, text_bold: false, text_color: "ccw", text_italic: false, text_underline: false);
                        foreach (var item in drivesFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item, 0, text_bold: false, text_color: "red", text_italic: false, text_underline: false);
                        if (drivesCCIFixedStrings.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Both, false, false, false, "ccw", true);
                        }
                    }

                }


            }
            else
            {
                // This text also appears when the physical-disk lookup throws, since that leaves
                // removeableDriveBool false.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S446", "No USB drives found"), HorizontalAlignmentType.Both, false, true, false);
            }

            // This block is checked separately from the general USB block, so a report can show
            // both findings, one, or neither.
            bool removeableDriveUnencryptedBool = false;
            try
            {
                // A failed lookup is logged and treated as having no unencrypted drives.
                List<NetworkAssessment.SQLite.Data.EncryptedDrive> edList = ad.GetRemovableUnencryptedDrives();
                removeableDriveUnencryptedBool = edList.Count > 0;
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }
            // Unlike the general USB block, this one writes nothing at all when no unencrypted
            // drives are found.
            if (removeableDriveUnencryptedBool)
            {

                // Two empty paragraphs separate this finding from the USB drive finding above.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                Paragraph p = new Paragraph();
                var run1 = new Run();
                var run2 = new Run();
                // The branches mirror the USB drive block but use the UnencryptedUsbDrives
                // strings, issue code and texts.
                if (removeableCCIFixedStrings.Count == 0)
                {
                    run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S450", "Unencrypted USB Drives Detected in Use on the Network - "), text_bold: true, text_underline: false, text_italic: false, text_color: "red");
                    run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S451", "Theft is the most common form of data breach. Unencrypted USB drives in an environment with ePHI may allow data loss through theft. Eliminate the use of unencrypted USB drives."), text_bold: true, text_underline: false, text_italic: false, text_color: "red");
                    p.Add(run1);
                    p.Add(run2);
                    doc.Body.Add(p);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S449", "Refer to the Disk Encryption report for more details."), HorizontalAlignmentType.Both, true, false, false, "red");

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    foreach (var item in removeableCCIFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item + " *", 0, text_bold: false, text_color: "ccw", text_italic: false, text_underline: false);
                    foreach (var item in removeableFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item, 0, text_bold: false, text_color: "red", text_italic: false, text_underline: false);
                }
                else
                {
                    // The issue is looked up by the same code used to fetch
                    // removeableCCIFixedStrings.
                    var inCcwRemove = ccwIssue.Find(x => x.issueCodeId == "UnencryptedUsbDrives");
                    // A resolved issue, or one with any blanket text, turns the heading and
                    // reference line ccw and adds the superscript asterisk.
                    if (inCcwRemove.resolved || inCcwRemove.blanketText != null)
                    {
                        //we are showing the paragraph in the ccw color.
                        run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S450", "Unencrypted USB Drives Detected in Use on the Network - "), text_bold: true, text_underline: false, text_italic: false, text_color: "ccw");
                        run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S451", "Theft is the most common form of data breach. Unencrypted USB drives in an environment with ePHI may allow data loss through theft. Eliminate the use of unencrypted USB drives."), text_bold: true, text_underline: false, text_italic: false, text_color: "ccw");

                        p.Add(run1);
                        p.Add(run2);
                        p.Add(runAstrick);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                        doc.Body.Add(p);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S449", "Refer to the Disk Encryption report for more details."), HorizontalAlignmentType.Both, true, false, false, "ccw");

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Mitigated unencrypted drives come first, in ccw with " *", followed by
                        // the red unmitigated ones.
                        foreach (var item in removeableCCIFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item + " *", 0, text_bold: false, text_color: "ccw", text_italic: false, text_underline: false);
                        foreach (var item in removeableFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item, 0, text_bold: false, text_color: "red", text_italic: false, text_underline: false);

                        if (removeableCCIFixedStrings.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Both, false, false, false, "ccw", true);
                        }
                    }
                    else
                    {
                        // This is the red heading for an unresolved issue that has no blanket
                        // text, even though some entries are mitigated.
                        run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S450", "Unencrypted USB Drives Detected in Use on the Network - "), text_bold: true, text_underline: false, text_italic: false, text_color: "red");
                        run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S451", "Theft is the most common form of data breach. Unencrypted USB drives in an environment with ePHI may allow data loss through theft. Eliminate the use of unencrypted USB drives."), text_bold: true, text_underline: false, text_italic: false, text_color: "red");
                        p.Add(run1);
                        p.Add(run2);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                        doc.Body.Add(p);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S449", "Refer to the Disk Encryption report for more details."), HorizontalAlignmentType.Both, true, false, false, "red");

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (var item in removeableCCIFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item + " *", 0, text_bold: false, text_color: "ccw", text_italic: false, text_underline: false);
                        foreach (var item in removeableFixedStrings) OfficeWordAPIUtil.AddListParagraph(doc, item, 0, text_bold: false, text_color: "red", text_italic: false, text_underline: false);
                        // The footnote is added so the asterisks on the ccw entries point to the
                        // Security Exception Worksheet.
                        if (removeableCCIFixedStrings.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Both, false, false, false, "ccw", true);
                        }
                    }

                }



            }
        }
    }
}
