/*
 * Writes section 12 of the GDPR evidence-of-compliance report, organisation of information
 * security, into a Word document as five subsections, 12.1 to 12.5. Each subsection adds a
 * bookmark, a numbered light blue title and a bordered box quoting the ISO 27001 clause, then
 * branches on the answers held by GDPRSurveyHelper. A met control gives a plain statement. An
 * unmet control gives red bold text pointing to the Risk Treatment Plan, and the
 * compensating-control entries stored under a fixed issue key then decide whether the finding gets
 * a marker, a Compensating Control block and a footnote. Wording comes from IL8NHelper by key,
 * while category, singleUnderline and the period runs come from other parts of the partial class.
 * Everything is appended to doc.Body as it is built, so the order of statements here is the order
 * of the document.
 */
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Appends the whole section in one pass and ends with a page break. doc must be the
        /// document under construction, and surveyHelper must hold the answered questionnaire and
        /// its Compensating list, since the branches and the compensating-control lookups both read
        /// from it.
        /// </summary>
        public static void OrganisationOfInformation(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            // The bookmark is added before the heading so that it marks the start of the section.
            OfficeWordAPIUtil.AddBookmark("OrganisationOfInformation", doc);
            // The section number is joined outside the translated text, so "12 - " is the same in
            // every language. The heading uses the Word style named Heading 1.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "12 - " + IL8NHelper._getstring(category, "S72", "ORGANISATION OF INFORMATION SECURITY"), "Heading 1");
            AddEmptyPara(doc);

            // Subsection 12.1 covers ISO 27001 A.6.1.3. Its answer is checked in two steps: first
            // whether the control is claimed at all, ignoring attachments, and then whether
            // supporting documentation was attached.
            OfficeWordAPIUtil.AddBookmark("RelevantAuthorities", doc);
            AddLightBlueTitle(doc, "12.1 - " + IL8NHelper._getstring(category, "S467", "RELEVANT AUTHORITIES"));
            // CreateBorderParagraph takes a list of lines. Here the list holds one line naming the
            // ISO clause, which appears in a bordered box under the title.
            List<string> ParagraphLightBlue = new List<string>() {
                 IL8NHelper._getstring(category, "S73", "ISO 27001 (6.1.3):  Contact with authorities")
                };

            // The bordered box goes straight after the title and before any finding, the same
            // order every subsection below follows.
            doc.Body.Add(CreateBorderParagraph(ParagraphLightBlue));

            // A.6.1.3 
            if (surveyHelper.ISOComplianceQuestionnaire_6_1_3WithoutAttachmentCheck())
            {
                // This statement is written whenever the control is claimed. The attachment check
                // below only decides what follows it.
                AddPara(doc, IL8NHelper._getstring(category, "S75", "Our organisation has documentation that specifies when and which authorities should be contact and how identified information security incidents should be reported in a timely manner."));

                if (surveyHelper.ISOComplianceQuestionnaire_6_1_3_Attachment())
                {
                    // With an attachment, a reference sentence follows in normal text: a plain
                    // run, the underlined questionnaire name, then the shared period run, added in
                    // reading order. No compensating-control lookup is made on this path.
                    AddEmptyPara(doc);
                    Paragraph Para = new Paragraph();
                    Run run = new Run(IL8NHelper._getstring(category, "S76", "Separate documentation is available. See the "));
                    Run singleUnderlineRun = new Run(IL8NHelper._getstring(category, "S77", "ISO 27001 Compliance Questionnaire"));
                    singleUnderlineRun.Underline = singleUnderline;
                    Para.Add(run);
                    Para.Add(singleUnderlineRun);
                    Para.Add(periodRun);
                    doc.Body.Add(Para);
                }
                else
                {
                    // The control is claimed but nothing is attached. The report asks for
                    // documentation and, as for an unmet control, looks up compensating controls
                    // for the missing documentation.
                    AddEmptyPara(doc);
                    Paragraph Para = new Paragraph();

                    Run runb = new Run(IL8NHelper._getstring(category, "S370", "Please add documentation to "));
                    Run singleUnderlineRun = new Run(IL8NHelper._getstring(category, "S77", "ISO 27001 Compliance Questionnaire"));
                    singleUnderlineRun.Underline = singleUnderline;
                    Para.Add(runb);
                    Para.Add(singleUnderlineRun);
                    Para.Add(periodRun);

                    // GDPR_Issue selects the survey's compensating-control entries for this fixed
                    // issue key, and GDPR_Resovled reduces them to one flag that picks between the
                    // two layouts below. The key must match the text stored with the entries. The
                    // not-met branch further down uses the same key.
                    List<CCWResolved> ccwR = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "DOCUMENTATION OF CONTACT WITH AUTHORITIES NOT PROVIDED");
                    var resolved = GDPRCCWHelper.GDPR_Resovled(ccwR);
                    // The superscript asterisk is built up front but is only appended when the
                    // flag is set. It ties the finding to the footnote added at the end of the
                    // block.
                    Run CCW = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                    CCW.VerticalAlignment = VerticalAlignment.Superscript;
                    if (resolved)
                    {
                        // The marker is appended before the paragraph is given the ccw colour and
                        // added to the body. This way it ends the finding sentence and is already
                        // present when the colour is applied.
                        Para.Add(CCW);
                        OfficeWordAPIUtil.SetParagraphTextColor(Para, "ccw");
                        doc.Body.Add(Para);

                        // The compensating-control block is laid out as: a blank line, a centred
                        // Compensating Control heading, a blank line, one centred line per
                        // resolved entry, a blank line, the footnote, and a final blank line.
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // Only entries whose resolved flag is set are printed. With three matching
                        // entries of which two are flagged, two mitigation lines appear. Each
                        // line's run is set to black explicitly.
                        foreach (CCWResolved ccw in ccwR)
                        {
                            if (ccw.resolved)
                            {

                                Paragraph PCCWList = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                                Run ccwText = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                                ccwText.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                PCCWList.Add(ccwText);
                                doc.Body.Add(PCCWList);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // The footnote text repeats the finding title. The first argument is the
                        // same 1 in every block of this section.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S422", "Documentation of Contact with Authorities Not Provided")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                        doc.Body.Add(Para);
                }
            }
            else
            {
                // The control is not claimed. This builds a red bold sentence ending in an
                // underlined Risk Treatment Plan reference, closed by the shared red bold period
                // run.
                Paragraph Para = new Paragraph();
                Run run = new Run(IL8NHelper._getstring(category, "S74", "Our organisation has not properly maintained contact with authorities. Steps to remediate the issue are available in the "));
                // Both runs get RedBoldOn, but only the second also gets UnderlineOn, so only the
                // reference text is underlined.
                RedBoldOn(run);
                Run redBoldUnderlineRun = new Run(IL8NHelper._getstring(category, "S7400", "Risk Treatment Plan"));
                RedBoldOn(redBoldUnderlineRun);
                UnderlineOn(redBoldUnderlineRun);
                Para.Add(run);
                Para.Add(redBoldUnderlineRun);
                Para.Add(periodRedBoldRun);

                // This uses the same issue key and the same block layout as the no-attachment
                // branch above. Both ways of failing 12.1 are therefore answered by the same
                // compensating-control entries.
                List<CCWResolved> ccwR = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "DOCUMENTATION OF CONTACT WITH AUTHORITIES NOT PROVIDED");
                var resolved = GDPRCCWHelper.GDPR_Resovled(ccwR);
                Run CCW = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                CCW.VerticalAlignment = VerticalAlignment.Superscript;
                if (resolved)
                {
                    Para.Add(CCW);
                    OfficeWordAPIUtil.SetParagraphTextColor(Para, "ccw");
                    doc.Body.Add(Para);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (CCWResolved ccw in ccwR)
                    {
                        if (ccw.resolved)
                        {

                            Paragraph PCCWList = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                            Run ccwText = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            ccwText.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            PCCWList.Add(ccwText);
                            doc.Body.Add(PCCWList);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, "Documentation of Contact with Authorities Not Provided"));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                    doc.Body.Add(Para);
            }
            // Two blank paragraphs separate each subsection from the next title.
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            // A.6.1.4
            OfficeWordAPIUtil.AddBookmark("SpecialInterestGroups", doc);
            // Subsection 12.2 covers ISO 27001 A.6.1.4, contact with special interest groups.
            AddLightBlueTitle(doc, "12.2 - " + IL8NHelper._getstring(category, "S404", "SPECIAL INTEREST GROUPS"));
            List<string> ParagraphLightBlue1 = new List<string>() {
                 IL8NHelper._getstring(category, "S78", "ISO 27001 (6.1.4):  Contact with special interest groups")
                };

            doc.Body.Add(CreateBorderParagraph(ParagraphLightBlue1));
            // Unlike 12.1 there is no attachment step. When the control is met, any recorded topic
            // details follow the statement instead.
            if (surveyHelper.ISOComplianceQuestionnaire_6_1_4())
            {
                AddPara(doc, IL8NHelper._getstring(category, "S81", "Our organisation maintains appropriate contacts with special interest groups, security forums, and professional organisation."));
                AddEmptyPara(doc);
                // The topic getter is called twice, once for the null check and once for the call.
                // When it returns null, only the statement and a blank line are written.
                if (surveyHelper.ISOComplianceQuestionnaire_6_1_4_Topic() != null)
                {
                    SurveyResults.GDPRTopicDetails(doc, surveyHelper.ISOComplianceQuestionnaire_6_1_4_Topic(), false, true, "ISO 27001 Compliance Questionnaire");
                }
            }
            else
            {
                Paragraph Para = new Paragraph();
                Run run = new Run(IL8NHelper._getstring(category, "S79", "Our organisation has not properly maintained contact with special interest groups. Steps to remediate the issue are available in the "));
                RedBoldOn(run);
                Run redBoldUnderlineRun = new Run(IL8NHelper._getstring(category, "S7400", "Risk Treatment Plan"));
                RedBoldOn(redBoldUnderlineRun);
                UnderlineOn(redBoldUnderlineRun);
                Para.Add(run);
                Para.Add(redBoldUnderlineRun);
                Para.Add(periodRedBoldRun);

                // This is the issue key for an unmet 12.2. Entries stored under any other key do
                // not affect this subsection.
                List<CCWResolved> ccwR = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "CONTACT WITH SPECIAL INTEREST GROUPS NOT PROVIDED");
                var resolved = GDPRCCWHelper.GDPR_Resovled(ccwR);
                Run CCW = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                CCW.VerticalAlignment = VerticalAlignment.Superscript;
                if (resolved)
                {
                    Para.Add(CCW);
                    OfficeWordAPIUtil.SetParagraphTextColor(Para, "ccw");
                    doc.Body.Add(Para);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (CCWResolved ccw in ccwR)
                    {
                        if (ccw.resolved)
                        {

                            Paragraph PCCWList = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                            Run ccwText = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            ccwText.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            PCCWList.Add(ccwText);
                            doc.Body.Add(PCCWList);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S423", "Contact with Special Interest Groups Not Provided")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                    doc.Body.Add(Para);
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            // A.6.1.5
            OfficeWordAPIUtil.AddBookmark("ProjectManagement", doc);
            // Subsection 12.3 covers ISO 27001 A.6.1.5. A met control gives a single statement
            // with nothing after it.
            AddLightBlueTitle(doc, "12.3 - " + IL8NHelper._getstring(category, "S405", "PROJECT MANAGEMENT"));
            List<string> ParagraphLightBlue2 = new List<string>() {
                 IL8NHelper._getstring(category, "S82", "ISO 27001 (6.1.5):  Information security in project management")
                };

            doc.Body.Add(CreateBorderParagraph(ParagraphLightBlue2));
            if (surveyHelper.ISOComplianceQuestionnaire_6_1_5())
            {
                AddPara(doc, IL8NHelper._getstring(category, "S85", "We have verified that our organisation has integrated information security into the project management process, regardless of type of project."));
            }
            else
            {
                Paragraph Para = new Paragraph();
                Run run = new Run(IL8NHelper._getstring(category, "S83", "Our organisation does not currently integrate information security into the project management process, regardless of type of project. Steps to remediate the issue are available in the "));
                RedBoldOn(run);
                // The reference text here comes from key S84 rather than the S7400 used in the
                // other subsections, although the English wording passed alongside is the same.
                Run redBoldUnderlineRun = new Run(IL8NHelper._getstring(category, "S84", "Risk Treatment Plan"));
                RedBoldOn(redBoldUnderlineRun);
                UnderlineOn(redBoldUnderlineRun);
                Para.Add(run);
                Para.Add(redBoldUnderlineRun);
                Para.Add(periodRedBoldRun);

                // This is the issue key for an unmet 12.3, looked up the same way as in the
                // subsections above.
                List<CCWResolved> ccwR = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "INFORMATION SECURITY NOT INTEGRATED INTO THE PROJECT MANAGEMENT PROCESS");
                var resolved = GDPRCCWHelper.GDPR_Resovled(ccwR);
                Run CCW = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                CCW.VerticalAlignment = VerticalAlignment.Superscript;
                if (resolved)
                {
                    Para.Add(CCW);
                    OfficeWordAPIUtil.SetParagraphTextColor(Para, "ccw");
                    doc.Body.Add(Para);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (CCWResolved ccw in ccwR)
                    {
                        if (ccw.resolved)
                        {

                            Paragraph PCCWList = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                            Run ccwText = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                            ccwText.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            PCCWList.Add(ccwText);
                            doc.Body.Add(PCCWList);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S424", "Information Security Not Integrated into the Project Management Process")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                    doc.Body.Add(Para);
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);


            // A.6.2
            OfficeWordAPIUtil.AddBookmark("MobileDeviceManagement", doc);
            // Subsection 12.4 covers ISO 27001 A.6.2.1 and branches three levels deep: whether
            // mobile devices connect, whether MDM is used, and whether the MDM product was named.
            AddLightBlueTitle(doc, "12.4 - " + IL8NHelper._getstring(category, "S406", "MOBILE DEVICE MANAGEMENT"));
            List<string> Para1 = new List<string>() {
                 IL8NHelper._getstring(category, "S86", "ISO 27001 (6.2.1):  Mobile device policy")
                };

            doc.Body.Add(CreateBorderParagraph(Para1));
            // When mobile devices are not allowed on the network, the else branch writes one plain
            // statement and makes no compensating-control lookup.
            if (surveyHelper.ISOComplianceQuestionnaire_HasMobileNetwork())
            {
                // The statement that mobile devices may connect always comes first on this path.
                // The MDM answer then decides what follows.
                AddPara(doc, IL8NHelper._getstring(category, "S88", "Mobile devices are allowed to connect to our network."));
                AddEmptyPara(doc);
                if (surveyHelper.ISOComplianceQuestionnaire_HasMDM())
                {
                    AddPara(doc, IL8NHelper._getstring(category, "S89", "To mitigate the risks from mobile devices, we employ a Mobile Device Management (MDM) system."));
                    AddEmptyPara(doc);
                    // A null or empty name counts as not filled in. The getter is read a second
                    // time to write the name.
                    if (!string.IsNullOrEmpty(surveyHelper.ISOComplianceQuestionnaire_MDMFilled()))
                    {
                        AddPara(doc, IL8NHelper._getstring(category, "S90", "Mobile Device Management (MDM) system name: "));
                        AddEmptyPara(doc);
                        // The name from the survey is written as entered, after a tab, without
                        // translation.
                        AddPara(doc, "\t" + surveyHelper.ISOComplianceQuestionnaire_MDMFilled());
                    }
                    else
                    {
                        // A missing MDM name is reported in red bold, followed by a centred red
                        // prompt to fill it in. No compensating-control lookup is made for this
                        // case.
                        AddParaRedBold(doc, IL8NHelper._getstring(category, "S407", "However, the manner of mobile device management system was not specified."));
                        AddEmptyPara(doc);

                        OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8NHelper._getstring(category, "S371", "Please fill out the name of your Mobile Device Management system"), HorizontalAlignmentType.Center, false, false, false, "red", false);
                        Paragraph PCCWList = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);

                        Run ccw = OfficeWordAPIUtil.CreateRun(" *", false);
                        ccw.VerticalAlignment = VerticalAlignment.Superscript;
                        Run ccwText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S341", " See "), false);
                        Run singleUnderlineRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S372", "ISO 27001 Compliance Questionnaire"), false, false, true);
                        Run dot = OfficeWordAPIUtil.CreateRun(".", false);
                        PCCWList.Add(ccw);
                        PCCWList.Add(ccwText);
                        PCCWList.Add(singleUnderlineRun);
                        PCCWList.Add(dot);
                        OfficeWordAPIUtil.SetFooterColor(PCCWList, "red");
                    }
                }
                else
                {
                    // MDM is not used. The paragraph reads "We", then an underlined "do not", then
                    // the rest of the sentence. It is coloured red first, then recoloured ccw if
                    // the flag below is set.
                    Paragraph PCCWList = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
                    Run ccwText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S391", "We "), true);
                    Run singleUnderlineRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S392", "do not"), true, false, false);
                    singleUnderlineRun.Underline = singleUnderline;

                    Run dot = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S393", " employ a Mobile Device Management (MDM) system."), true);
                    PCCWList.Add(ccwText);
                    PCCWList.Add(singleUnderlineRun);
                    PCCWList.Add(dot);
                    OfficeWordAPIUtil.SetParagraphTextColor(PCCWList, "red");

                    // This is the issue key for a network that allows mobile devices but has no
                    // MDM.
                    List<CCWResolved> ccwR = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "MOBILE DEVICE MANAGEMENT (MDM) NOT EMPLOYED");
                    var resolved = GDPRCCWHelper.GDPR_Resovled(ccwR);
                    Run CCW = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                    CCW.VerticalAlignment = VerticalAlignment.Superscript;
                    if (resolved)
                    {
                        PCCWList.Add(CCW);
                        OfficeWordAPIUtil.SetParagraphTextColor(PCCWList, "ccw");
                        doc.Body.Add(PCCWList);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        foreach (CCWResolved ccw in ccwR)
                        {
                            if (ccw.resolved)
                            {
                                // Each item paragraph gets its own name because PCCWList is still
                                // in scope and holds the finding paragraph.
                                Paragraph PCCWListItem = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                                Run ccwTextItem = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                                ccwTextItem.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                PCCWListItem.Add(ccwTextItem);
                                doc.Body.Add(PCCWListItem);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S425", "Mobile Device Management (MDM) Not Employed")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    }
                    else
                    {
                        doc.Body.Add(PCCWList);
                    }
                }
            }
            else
            {
                // PBlue holds a single run with no formatting applied here.
                Paragraph PBlue = new Paragraph();
                Run rBlue = new Run(IL8NHelper._getstring(category, "S91", "We currently do not employ a Mobile Device Management(MDM) system."));
                PBlue.Add(rBlue);
                doc.Body.Add(PBlue);
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            // A.6.2.2
            OfficeWordAPIUtil.AddBookmark("Teleworking", doc);
            // Subsection 12.5 covers ISO 27001 A.6.2.2 and has the same three-level shape as 12.4:
            // teleworking allowed, secure remote access used, and the method named.
            AddLightBlueTitle(doc, "12.5 - " + IL8NHelper._getstring(category, "S408", "TELEWORKING"));
            List<string> Para2 = new List<string>() {
                 IL8NHelper._getstring(category, "S93", "ISO 27001 (6.2.2):  Teleworking")
                };

            doc.Body.Add(CreateBorderParagraph(Para2));
            if (surveyHelper.ISOComplianceQuestionnaire_HasTeleworking())
            {
                // The statement that teleworking is allowed always comes first on this path. The
                // remote-access answer then decides what follows.
                AddPara(doc, IL8NHelper._getstring(category, "S95", "Teleworking and remote access is allowed in our networking environment."));
                AddEmptyPara(doc);
                if (surveyHelper.ISOComplianceQuestionnaire_HasRemoteAccess())
                {
                    AddPara(doc, IL8NHelper._getstring(category, "S96", "To mitigate the risks from teleworking and remote access, we employ secure methods for remote connectivity."));
                    AddEmptyPara(doc);
                    // A null or empty method counts as not specified. When present, it is written
                    // verbatim after a tab.
                    if (!string.IsNullOrEmpty(surveyHelper.ISOComplianceQuestionnaire_RemoteMethod()))
                    {
                        AddPara(doc, IL8NHelper._getstring(category, "S97", "Method of remote access: "));
                        AddEmptyPara(doc);
                        AddPara(doc, "\t" + surveyHelper.ISOComplianceQuestionnaire_RemoteMethod());
                    }
                    else
                    {
                        // A missing method is reported in red bold, followed by a centred red
                        // prompt listing example methods. No compensating-control lookup is made
                        // for this case.
                        AddParaRedBold(doc, IL8NHelper._getstring(category, "S98", "However, the manner of remote access was not specified."));
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8NHelper._getstring(category, "S409", "Please describe the manner of remote access (VPN, Remote Desktop, Virtualisation, etc.)"), HorizontalAlignmentType.Center, false, false, false, "red", false);
                        Paragraph PCCWList = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);

                        Run ccw = OfficeWordAPIUtil.CreateRun("*", false);
                        ccw.VerticalAlignment = VerticalAlignment.Superscript;
                        Run ccwText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S341", " See "), false);
                        Run singleUnderlineRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S372", "ISO 27001 Compliance Questionnaire"), false, false, true);
                        Run dot = OfficeWordAPIUtil.CreateRun(".", false);
                        PCCWList.Add(ccw);
                        PCCWList.Add(ccwText);
                        PCCWList.Add(singleUnderlineRun);
                        PCCWList.Add(dot);
                        OfficeWordAPIUtil.SetFooterColor(PCCWList, "red");
                    }
                }
                else
                {
                    // No secure remote access is used. A single run, coloured red, forms the
                    // finding, and the compensating-control lookup for the teleworking key
                    // follows.
                    Paragraph PCCWList = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
                    Run ccwText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S98", "However, the manner of remote access was not specified."), true);
                    PCCWList.Add(ccwText);
                    OfficeWordAPIUtil.SetParagraphTextColor(PCCWList, "red");

                    // This is the issue key for teleworking without a secure remote method. The
                    // block that follows has the same layout as in the earlier subsections.
                    List<CCWResolved> ccwR = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "SECURE REMOTE ACCESS METHOD FOR TELEWORKING NOT EMPLOYED");
                    var resolved = GDPRCCWHelper.GDPR_Resovled(ccwR);
                    Run CCW = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                    CCW.VerticalAlignment = VerticalAlignment.Superscript;
                    if (resolved)
                    {
                        PCCWList.Add(CCW);
                        OfficeWordAPIUtil.SetParagraphTextColor(PCCWList, "ccw");
                        doc.Body.Add(PCCWList);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        foreach (CCWResolved ccw in ccwR)
                        {
                            if (ccw.resolved)
                            {
                                Paragraph PCCWListItem = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                                Run ccwTextItem = OfficeWordAPIUtil.CreateRun(ccw.mitigation);
                                ccwTextItem.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                PCCWListItem.Add(ccwTextItem);
                                doc.Body.Add(PCCWListItem);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S426", "Secure Remote Access Method for Teleworking Not Employed")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                    {
                        doc.Body.Add(PCCWList);
                    }
                }
            }
            else
            {
                // Teleworking is not allowed. The statement is built from three runs with only the
                // middle one underlined, and no compensating-control lookup is made.
                Paragraph PBlue = new Paragraph();
                Run r1 = new Run(IL8NHelper._getstring(category, "S94", "Teleworking and remote access "));
                Run singleUnderlineRun1 = new Run(IL8NHelper._getstring(category, "S9400", "is not allowed"));
                singleUnderlineRun1.Underline = singleUnderline;
                Run r3 = new Run(IL8NHelper._getstring(category, "S94000", " to our networking environment."));

                PBlue.Add(r1);
                PBlue.Add(singleUnderlineRun1);

                PBlue.Add(r3);
                doc.Body.Add(PBlue);
            }
            // The page break closes the section, so whatever is written after this method starts
            // on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

    }
}
