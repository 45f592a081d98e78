/*
 * Writes sections 5.2 and 5.3 of a HIPAA evidence report into a Word document, adding headings,
 * bordered regulation quotes and findings in the order the reader sees them. Section 5.2 reads
 * on-site survey answers about copiers, a locally hosted EHR and a cloud EHR, and adds each
 * subsection only when its answer is "YES". Section 5.3 combines two things: drive detection from
 * the assessment data, and issue lists split into mitigated and unmitigated entries. From these it
 * reports USB drive use and unencrypted USB drives. The state of the matching issue record picks
 * the colours: "ccw" for a resolved issue or one with blanket text, and red otherwise. Every
 * helper call appends to the document body, so the order of the statements is the order of the
 * output.
 */
using Independentsoft.Office.Word;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using MindFusion.Diagramming.Serialization;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {

        /// <summary>
        /// Adds both sections to the end of doc. Survey answers come from onsiteSecuritySurvey,
        /// detected drives from ad, and per-issue mitigation data from ccwIssue. Issue codes
        /// "UsbDrives" and "UnencryptedUsbDrives" are looked up in ccwIssue by issueCodeId.
        /// </summary>
        private static void ApplicationAnalysis(WordDocument doc, AssessmentData ad, NetworkAssessment.Survey.Model.Survey onsiteSecuritySurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // The bookmark is added before the heading, so a jump to "Servers2" lands at the start
            // of section 5.2.
            OfficeWordAPIUtil.AddBookmark("Servers2", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S269", "5.2 - Application and Data Criticality Analysis"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph paragraph1 = new Paragraph();
            // The bold citation run and the plain description run share one paragraph. That
            // paragraph is wrapped in the bordered block that both sections use for quoting the
            // regulation.
            Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(EvidenceOfCompliance2._category, "S270", "§164.308(a)(7)(ii)(e): "), true, false, false);
            Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S271", "Application and Data Criticality Analysis - Assess the relative criticality of specific applications and data in support of other contingency plan components."), false, false, false);
            paragraph1.Add(run);
            paragraph1.Add(run2);
            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>()
            {
        paragraph1
            });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S272", "The following is an analysis of the environment looking for other areas where PHI may be found in order to identify the associated risks."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // str1 holds the copier answer and str2 its note. Both start empty, so a missing topic
            // reads as "not YES" and the copier subsection is skipped.
            string str1 = string.Empty;
            string str2 = string.Empty;
            // A superscript " *" marker. It is appended only to the USB headings whose issue
            // counts as resolved or has blanket text, tying them to the "* See Security Exception
            // Worksheet" footnote.
            Run run1 = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            run1.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;
            // If several topics match, the last one's choice wins. The note is only overwritten by
            // a non-empty note, so str2 keeps the last non-empty note seen.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_TP1004"))
            {
                str1 = topic.GetSelectedChoice();
                if (!string.IsNullOrEmpty(topic.GetNote()))
                    str2 = topic.Note;
            }
            // ToUpper makes the comparison case-insensitive, so "yes" and "Yes" both open the
            // copier subsection.
            if (str1.ToUpper() == "YES")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S273", "Copiers and Multi-function Printers"), bold: true, underline: true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph paragraph2 = new Paragraph();
                Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S274", "Our company uses copiers and multi-function printers. "), false, false, false);
                paragraph2.Add(run3);
                // The copier note is treated as the list of model numbers. With no note, the
                // fallback sentence is written instead of the usage sentence.
                if (!string.IsNullOrEmpty(str2))
                {
                    // paragraph2 is placed in the body before the model lines. This keeps the
                    // usage sentence above the indented list, even though its lead-in run is
                    // attached later.
                    doc.Body.Add(paragraph2);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    Run run4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S275", "The model numbers are listed below:"), false, false, false);
                    // Each line of the note becomes its own indented paragraph. For example, the
                    // note "X100\nY200" produces two indented lines, "X100" and "Y200".
                    var model_arr = str2.Split(new char[1] { '\n' }).ToList();
                    foreach (var model in model_arr)
                    {
                        var modelParagraph = OfficeWordAPIUtil.CreateParagraph(model);
                        OfficeWordAPIUtil.ParagraphIndentation(modelParagraph, 1);
                        doc.Body.Add(modelParagraph);
                    }
                    // The "listed below" run is appended to paragraph2 after the model paragraphs,
                    // so it follows the usage sentence inside that same paragraph.
                    paragraph2.Add(run4);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S276", "The copiers above should be tagged as having non-volatile storage (such as HDD, SSD, or Flash memory).  When the devices are decommissioned, they should be disposed of properly.")); ;
                }
                else
                {
                    // Only this notice appears on this path, because paragraph2 with the usage
                    // sentence is never added to the body.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S793", "Copiers and/or Multi-function Printers are in use, but have not been documented in the On-Site Survey."));
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // str3 is the local-EHR answer, str4 the physical-security answer and str5 its
            // comment. All default to empty, so absent topics behave like a non-YES answer.
            string str3 = string.Empty;
            string str4 = string.Empty;
            string str5 = string.Empty;
            foreach (Topic topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_EHR1000"))
                str3 = topic.GetSelectedChoice();
            // The security question may be asked as a follow-up topic, so this lookup also
            // searches follow-ups. The topic's own note becomes the comment text.
            foreach (Topic topic in SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSecuritySurvey, "OSS_EHR1001"))
            {
                str4 = topic.GetSelectedChoice();
                if (!string.IsNullOrEmpty(topic.Note))
                    str5 = topic.Note;
            }
            // The security verdict is written only when a local EHR is reported.
            if (str3.ToUpper() == "YES")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S277", "Local EHR System"), bold: true, underline: true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S278", "Our company hosts its own EHR system locally."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Any answer other than YES, including an empty one when no topic was found, takes
                // the red deficiency branch.
                if (str4.ToUpper() == "YES")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S279", "We have examined the physical security and have confirmed the server is properly secured."));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                else
                {
                    // The deficiency line is bold red and followed by the survey comment in red.
                    // An empty comment still prints the "Comments: " prefix.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S280", "We have examined the physical security and have deficiencies in the physical security."), bold: true, color: "red");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, "Comments: " + str5, color: "red");
                }
            }
            string str6 = string.Empty;
            string str7 = string.Empty;
            // The cloud EHR note is read as the provider name. Only a non-empty note replaces
            // str7.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_EHR1002"))
            {
                str6 = topic.GetSelectedChoice();
                if (!string.IsNullOrEmpty(topic.GetNote()))
                    str7 = topic.GetNote();
            }
            // Unlike the local EHR block, this one starts with its own blank paragraph before the
            // heading.
            if (str6.ToUpper() == "YES")
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S281", "Cloud-based EHR System"), bold: true, underline: true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S282", "Our company uses a cloud-based EHR system."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The provider line appears only when the survey note holds text.
                if (!string.IsNullOrEmpty(str7))
                    OfficeWordAPIUtil.AddParagraph(doc, "Provider: " + str7);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            // The "Servers3" bookmark marks the start of section 5.3, placed just before its
            // Heading 2.
            OfficeWordAPIUtil.AddBookmark("Servers3", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S440", "5.3 - Disk Encryption Analysis of ePHI Computers"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            var paragraph = new Paragraph();
            // Same bordered citation layout as section 5.2: a bold citation run followed by the
            // description run.
            var run0 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(EvidenceOfCompliance2._category, "S441", "§164.312(a)(2)(iv): "), true);
            var run5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S442", "Encryption and Decryption - Implement a mechanism to encrypt and decrypt electronic protected health information."));
            paragraph.Add(run0);
            paragraph.Add(run5);
            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { paragraph });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S443", "Computer Disk Encryption"), bold: true, underline: true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S444", "A disk encryption analysis has been performed on accessible computer endpoints available on the network during the assessment process. To review the results of this analysis, please refer to the Disk Encryption report."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S445", "USB Drive Use"), bold: true, underline: true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Four lists are derived from ccwIssue: unmitigated and mitigated entries for
            // unencrypted USB drives and for USB drives in general. Mitigated entries are later
            // printed with " *" in "ccw" colour, and unmitigated ones in red.
            List<string> unencryptedListUndone = HIPAAIssueUtil.GetUnmitigatedStrings(ccwIssue, "UnencryptedUsbDrives");
            List<string> unencryptedListDone = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "UnencryptedUsbDrives");
            List<string> encryptedListUndone = HIPAAIssueUtil.GetUnmitigatedStrings(ccwIssue, "UsbDrives");
            List<string> encryptedListDone = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "UsbDrives");
            // Each "  Drive: " label is widened from two leading spaces to three in all four
            // lists. For example, "PC1  Drive: E:" becomes "PC1   Drive: E:".
            for (int i = 0; i < unencryptedListUndone.Count; i++)
                unencryptedListUndone[i] = unencryptedListUndone[i].Replace("  Drive: ", "   Drive: ");
            for (int i = 0; i < unencryptedListDone.Count; i++)
                unencryptedListDone[i] = unencryptedListDone[i].Replace("  Drive: ", "   Drive: ");
            for (int i = 0; i < encryptedListUndone.Count; i++)
                encryptedListUndone[i] = encryptedListUndone[i].Replace("  Drive: ", "   Drive: ");
            for (int i = 0; i < encryptedListDone.Count; i++)
                encryptedListDone[i] = encryptedListDone[i].Replace("  Drive: ", "   Drive: ");

            // If reading the physical disks throws, the error is logged and detection stays false,
            // so the report prints "No USB drives found" instead of stopping.
            var isDrivesDetectedInNetwork = false;
            try
            {
                var physicalDisks = ad.GetPhysicalDisks(true);
                isDrivesDetectedInNetwork = physicalDisks.Count > 0;
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }

            // The USB-use block depends on drives being detected, not on the issue lists. With
            // drives found but empty lists, the heading and reference line still appear.
            if (isDrivesDetectedInNetwork)
            {
                var detectedDrivesParagraph = new Paragraph();
                var mitigatedText = new Run();
                var unmitigatedText = new Run();

                // With no mitigated USB entries, the whole block is red. Only the unmitigated
                // entries appear in the list, and no footnote is added.
                if (encryptedListDone.Count == 0)
                {
                    mitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S447", "USB Drives Detected in Use on the Network - "), true, false, false, "red");
                    unmitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S448", "The use of USB drives increases the chance of data loss through theft and should be discouraged to the extent possible. Reduce or eliminate the use of USB drives in the environment."), true, false, false, "red");

                    detectedDrivesParagraph.Add(mitigatedText);
                    detectedDrivesParagraph.Add(unmitigatedText);

                    doc.Body.Add(detectedDrivesParagraph);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S449", "Refer to the Disk Encryption report for more details."), bold: true, color: "red");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // Mitigated entries carry a trailing " *" that refers to the Security
                    // Exception Worksheet footnote.
                    foreach (var driveString in encryptedListDone)
                        OfficeWordAPIUtil.AddListParagraph(doc, driveString + " *", type: 0, color: "ccw", bullet: false, bold: false);

                    foreach (var driveString in encryptedListUndone)
                        OfficeWordAPIUtil.AddListParagraph(doc, driveString, type: 0, color: "red", bullet: false, bold: false);
                }
                else
                {
                    // The "UsbDrives" issue record decides the colour when some entries are
                    // mitigated. It counts as handled if it is resolved or carries blanket text.
                    var unencryptedIssue = ccwIssue.Find(x => x.issueCodeId == "UsbDrives");

                    // In this case the heading, the reference line and the footnote all take the
                    // "ccw" colour. Unmitigated entries are still listed in red.
                    if (unencryptedIssue.resolved || unencryptedIssue.blanketText != null)
                    {
                        mitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S447", "USB Drives Detected in Use on the Network - "), true, false, false, "ccw");
                        unmitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S448", "The use of USB drives increases the chance of data loss through theft and should be discouraged to the extent possible. Reduce or eliminate the use of USB drives in the environment."), true, false, false, "ccw");

                        detectedDrivesParagraph.Add(mitigatedText);
                        detectedDrivesParagraph.Add(unmitigatedText);
                        // The shared superscript asterisk is appended after the two text runs, so
                        // it sits at the end of the heading sentence.
                        detectedDrivesParagraph.Add(run1);

                        // The paragraph, including the asterisk run, is given one RunContentColor
                        // built from the "ccw" colour name.
                        OfficeWordAPIUtil.ChangeParagraphTextColor(detectedDrivesParagraph, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));

                        doc.Body.Add(detectedDrivesParagraph);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S449", "Refer to the Disk Encryption report for more details."), bold: true, color: "ccw");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        // Mitigated entries are listed before unmitigated ones, so "ccw" lines
                        // come first and red lines follow.
                        foreach (var driveString in encryptedListDone)
                            OfficeWordAPIUtil.AddListParagraph(doc, driveString + " *", type: 0, color: "ccw", bullet: false, bold: false);

                        foreach (var driveString in encryptedListUndone)
                            OfficeWordAPIUtil.AddListParagraph(doc, driveString, type: 0, color: "red", bullet: false, bold: false);

                        // The footnote explaining the asterisk is added only when at least one
                        // mitigated entry was listed.
                        if (encryptedListDone.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S363", "* See Security Exception Worksheet"), color: "ccw", italic: true);
                        }
                    }
                    else
                    {
                        // If the issue is neither resolved nor covered by blanket text, the
                        // heading is red and has no asterisk, but mitigated entries still get " *"
                        // and the footnote.
                        mitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S447", "USB Drives Detected in Use on the Network - "), true, false, false, "red");
                        unmitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S448", "The use of USB drives increases the chance of data loss through theft and should be discouraged to the extent possible. Reduce or eliminate the use of USB drives in the environment."), true, false, false, "red");

                        detectedDrivesParagraph.Add(mitigatedText);
                        detectedDrivesParagraph.Add(unmitigatedText);

                        OfficeWordAPIUtil.ChangeParagraphTextColor(detectedDrivesParagraph, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));

                        doc.Body.Add(detectedDrivesParagraph);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S449", "Refer to the Disk Encryption report for more details."), bold: true, color: "red");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        foreach (var driveString in encryptedListDone)
                            OfficeWordAPIUtil.AddListParagraph(doc, driveString + " *", type: 0, color: "ccw", bullet: false, bold: false);

                        foreach (var driveString in encryptedListUndone)
                            OfficeWordAPIUtil.AddListParagraph(doc, driveString, type: 0, color: "red", bullet: false, bold: false);

                        if (encryptedListDone.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S363", "* See Security Exception Worksheet"), color: "ccw", italic: true);
                        }
                    }
                }
            }
            else
            {
                // Printed both when no physical disks are found and when reading them failed.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S446", "No USB drives found"), underline: true);
            }

            // Unencrypted removable drives are checked separately. A failure is logged and leaves
            // the flag false, so the whole block is skipped with no "none found" message.
            var areUnEncryptedDrivesDetected = false;
            try
            {
                var noEncryptedPhysicalDisks = ad.GetRemovableUnencryptedDrives();
                areUnEncryptedDrivesDetected = noEncryptedPhysicalDisks.Count > 0;
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }

            // Two blank paragraphs separate this block from the USB-use block above it.
            if (areUnEncryptedDrivesDetected)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                var noEncryptedDrivesParagraph = new Paragraph();
                var mitigatedText = new Run();
                var unmitigatedText = new Run();

                // This mirrors the USB-use logic but uses the "UnencryptedUsbDrives" lists and
                // issue record. With no mitigated entries, everything is red with no footnote.
                if (unencryptedListDone.Count == 0)
                {
                    mitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S450", "Unencrypted USB Drives Detected in Use on the Network - "), true, false, false, "red");
                    unmitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S451", "Theft is the most common form of data breach. Unencrypted USB drives in an environment with ePHI may allow data loss through theft. Eliminate the use of unencrypted USB drives."), true, false, false, "red");

                    noEncryptedDrivesParagraph.Add(mitigatedText);
                    noEncryptedDrivesParagraph.Add(unmitigatedText);

                    doc.Body.Add(noEncryptedDrivesParagraph);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S449", "Refer to the Disk Encryption report for more details."), bold: true, color: "red");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    foreach (var driveString in unencryptedListDone)
                        OfficeWordAPIUtil.AddListParagraph(doc, driveString + " *", type: 0, color: "ccw", bullet: false, bold: false);

                    foreach (var driveString in unencryptedListUndone)
                        OfficeWordAPIUtil.AddListParagraph(doc, driveString, type: 0, color: "red", bullet: false, bold: false);
                }
                else
                {
                    // The colour choice here depends on the "UnencryptedUsbDrives" issue,
                    // independent of the "UsbDrives" result above.
                    var unencryptedIssue = ccwIssue.Find(x => x.issueCodeId == "UnencryptedUsbDrives");

                    // Resolved or blanket-text issues render in "ccw" colour with the superscript
                    // asterisk and the worksheet footnote.
                    if (unencryptedIssue.resolved || unencryptedIssue.blanketText != null)
                    {
                        mitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S450", "Unencrypted USB Drives Detected in Use on the Network - "), true, false, false, "ccw");
                        unmitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S451", "Theft is the most common form of data breach. Unencrypted USB drives in an environment with ePHI may allow data loss through theft. Eliminate the use of unencrypted USB drives."), true, false, false, "ccw");

                        noEncryptedDrivesParagraph.Add(mitigatedText);
                        noEncryptedDrivesParagraph.Add(unmitigatedText);
                        // The same superscript run created at the top is appended here too, after
                        // the unencrypted-drive heading text.
                        noEncryptedDrivesParagraph.Add(run1);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(noEncryptedDrivesParagraph, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));

                        doc.Body.Add(noEncryptedDrivesParagraph);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S449", "Refer to the Disk Encryption report for more details."), bold: true, color: "ccw");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        foreach (var driveString in unencryptedListDone)
                            OfficeWordAPIUtil.AddListParagraph(doc, driveString + " *", type: 0, color: "ccw", bullet: false, bold: false);

                        foreach (var driveString in unencryptedListUndone)
                            OfficeWordAPIUtil.AddListParagraph(doc, driveString, type: 0, color: "red", bullet: false, bold: false);

                        // The footnote appears only when mitigated unencrypted entries were listed
                        // with " *".
                        if (unencryptedListDone.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S363", "* See Security Exception Worksheet"), color: "ccw", italic: true);
                        }
                    }
                    else
                    {
                        // The unresolved case keeps the heading red without the asterisk.
                        // Mitigated and unmitigated entries are still listed in their own colours.
                        mitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S450", "Unencrypted USB Drives Detected in Use on the Network - "), true, false, false, "red");
                        unmitigatedText = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S451", "Theft is the most common form of data breach. Unencrypted USB drives in an environment with ePHI may allow data loss through theft. Eliminate the use of unencrypted USB drives."), true, false, false, "red");

                        noEncryptedDrivesParagraph.Add(mitigatedText);
                        noEncryptedDrivesParagraph.Add(unmitigatedText);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(noEncryptedDrivesParagraph, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));

                        doc.Body.Add(noEncryptedDrivesParagraph);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S449", "Refer to the Disk Encryption report for more details."), bold: true, color: "red");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        foreach (var driveString in unencryptedListDone)
                            OfficeWordAPIUtil.AddListParagraph(doc, driveString + " *", type: 0, color: "ccw", bullet: false, bold: false);

                        foreach (var driveString in unencryptedListUndone)
                            OfficeWordAPIUtil.AddListParagraph(doc, driveString, type: 0, color: "red", bullet: false, bold: false);

                        if (unencryptedListDone.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S363", "* See Security Exception Worksheet"), color: "ccw", italic: true);
                        }
                    }
                }
            }
        }
    }
}
