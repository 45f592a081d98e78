/*
 * Writes section 9, Business Associates, of a HIPAA evidence-of-compliance Word document by
 * appending headings, bordered regulation quotes, tables and paragraphs to doc.Body in a fixed
 * order. Business is the entry point: it calls each subsection writer in turn, so the order of
 * calls is the order of the printed sections. Which statements appear, and in which color, depends
 * on class-level flags for the data center and for sending and receiving eFax, their Business
 * Associate Agreement (BA) counterparts, and the explanation strings dataCenterCCWBA, sendCCWBA
 * and receiveCCWBA. All of these must be set before Business runs. Gaps are printed in "red", and
 * gaps that have an explanation are printed in "ccw" color with a pointer to the Security
 * Exception Worksheet.
 */
#region Using Directives

using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

#endregion Using Directives

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        #region Business

        /// <summary>
        /// Only doc, the computer identification survey, the onsite survey and ccwIssue are passed
        /// on to the subsection writers; inactiveComputerIdentificationWorksheet is accepted but
        /// not used in this method.
        /// </summary>
        private static void Business(WordDocument doc, AssessmentData ad, NetworkAssessment.Survey.Model.Survey onsiteSurvey, NetworkAssessment.Survey.Model.Survey computerIdentificationSurvey, NetworkAssessment.Survey.Model.Survey inactiveComputerIdentificationWorksheet, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // The bookmark is added before the heading so that it sits at the heading's position
            // in the body.
            OfficeWordAPIUtil.AddBookmark("Business", doc);

            //the Network Assessment Document should always have the the Business section, bookmark title as "Business"
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S378", "9 - Business Associates"), "Heading 1");
            // Blank paragraphs between the subsection calls keep each subsection visually
            // separated, because every writer appends directly to the end of doc.Body.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            BusinessServiceProviders(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            BusinessDataCenterAndCloudServers(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The eFax subsection is written only when at least one fax direction is used.
            // BusinessFaxService then checks each direction on its own, so with only sendeFax
            // true, only 9.3.1 appears.
            if (sendeFax || receiveeFax) {
                BusinessFaxService(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // The cloud services and sync-folder contract subsections always follow, whatever the
            // fax and data center flags are, and they receive the survey data and the ccwIssue
            // list.
            BusinessCloudServices(doc, ad, computerIdentificationSurvey, ccwIssue);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            BusinessAssociateContractsForSyncFolders(doc, ad, onsiteSurvey, computerIdentificationSurvey, ccwIssue);
        }

        /// <summary>
        /// Prints 9.1 with the §164.308(b)(1) quote, then one of four summary variants chosen from
        /// the BA flags, then an optional pointer to the exception worksheet. Exactly one variant
        /// runs on every call. It is the all-agreements branch when every BA flag is true.
        /// Otherwise it is the partial-agreement branch when any BA flag is true, and one of the
        /// two "not applicable" branches when none is.
        /// </summary>
        private static void BusinessServiceProviders(WordDocument doc)
        {
            OfficeWordAPIUtil.AddBookmark("Business1", doc);
            //the Network Assessment Document should always have the the Business Service Providers subsection, bookmark title as "Business1"
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S379", "9.1 - Business Associate Agreements with Service Providers"), "Heading 2");
            // The 2 requests two blank paragraphs, where the other subsections use one.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // The quote is built as one paragraph with two runs: a citation run created with a
            // true flag, then the body text.
            var s1 = new Paragraph();
            var r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S410", "§164.308(b)(1): "), true);
            var s1p2 = IL8NHelper._getstring(_category, "S411", "Business Associate Agreements and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in ");
            var s1p3 = IL8NHelper._getstringSectional(_category, "S4110", "§160.103. The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with ");
            var s1p4 = IL8NHelper._getstringSectional(_category, "S41100", "§164.314(a)(1) standards.");
            // The three localized pieces are joined without separators, so each piece must carry
            // its own trailing space. For example, S411 ends in "in " so that it runs straight
            // into "§160.103."
            var t1 = s1p2 + s1p3 + s1p4;
            var r2 = OfficeWordAPIUtil.CreateRun(t1);
            s1.Add(r1);
            s1.Add(r2);
            // Wrapping the single paragraph in a list lets the bordered-block helper draw the box
            // around it.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { s1 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //Custom Text for if the Business has a data center and/or fax sending and receiving

            if (hasDataCenterBA && sendeFaxBA && receiveeFaxBA) {
                // This branch is reached only when all three BA flags are true, and it lists an
                // indented line for each service that is in use.
                Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S432", "Our organization has one or more Business Associates Agreements. Please refer to the provided copies of the BAAs in the attached documentation."));
                doc.Body.Add(p1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The nested checks mean that a line is listed only for a service that is both
                // used and covered by an agreement.
                if (hasDataCenter) {
                    if (hasDataCenterBA) {
                        Paragraph p3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S437", "Business Associate Agreement with the Data Center."));
                        OfficeWordAPIUtil.ParagraphIndentation(p3, 1);
                        doc.Body.Add(p3);
                    }
                }
                if (sendeFax) {
                    if (sendeFaxBA) {
                        Paragraph p4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S438", "Business Associate Agreement with the eFax Service used to send faxes."));
                        OfficeWordAPIUtil.ParagraphIndentation(p4, 1);
                        doc.Body.Add(p4);
                    }
                }
                if (receiveeFax) {
                    if (receiveeFaxBA) {
                        Paragraph p5 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S439", "Business Associate Agreement with the eFax Service used to receive faxes."));
                        OfficeWordAPIUtil.ParagraphIndentation(p5, 1);
                        doc.Body.Add(p5);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

            } else if (hasDataCenter && !hasDataCenterBA && !sendeFaxBA && !receiveeFaxBA) {
                // All BA flags are false here, but a data center exists, so the "not applicable"
                // statement is colored red to mark it. Without a data center, the same text is
                // printed uncolored in the next branch.
                Paragraph p1c = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S433", "Our organization does not have any Business Associates that meet the requirements of the 2013 HIPAA Omnibus Final Rule. This compliance requirement is not applicable."), HorizontalAlignmentType.Justified, false, false, false, "red");
                doc.Body.Add(p1c);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

            } else if (!hasDataCenter && !hasDataCenterBA && !sendeFaxBA && !receiveeFaxBA) {
                // This branch has no data center and no agreements at all, so the statement is
                // printed in the default color.
                Paragraph p2c = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S433", "Our organization does not have any Business Associates that meet the requirements of the 2013 HIPAA Omnibus Final Rule. This compliance requirement is not applicable."));
                doc.Body.Add(p2c);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

            } else if ((hasDataCenterBA || sendeFaxBA) || receiveeFaxBA) {
                // At least one BA flag is true but not all three. For example, hasDataCenter true,
                // hasDataCenterBA false, sendeFaxBA true and receiveeFaxBA false fails the first
                // three tests and lands here. Each used service is then listed in default color if
                // covered, in ccw color if an explanation exists, and in red otherwise.
                Paragraph p3c = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S434", "We do not have a Business Associate Agreement with one or more of our Service Providers."));
                doc.Body.Add(p3c);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // For each service, the color rule is checked in this order: an agreement first,
                // then a non-empty explanation string, then red as the fallback.
                if (hasDataCenter) {
                    if (hasDataCenterBA) {
                        Paragraph p3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S437", "Business Associate Agreement with the Data Center."));
                        OfficeWordAPIUtil.ParagraphIndentation(p3, 1);
                        doc.Body.Add(p3);
                    } else if (!string.IsNullOrEmpty(dataCenterCCWBA)) {
                        // The text is the same as for a covered data center; only the "ccw" color
                        // marks that an exception explanation was recorded.
                        Paragraph p3d = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S437", "Business Associate Agreement with the Data Center."), HorizontalAlignmentType.Justified, false, false, false, "ccw");
                        OfficeWordAPIUtil.ParagraphIndentation(p3d, 1);
                        doc.Body.Add(p3d);
                    } else {
                        Paragraph p3d = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S437", "Business Associate Agreement with the Data Center."), HorizontalAlignmentType.Justified, false, false, false, "red");
                        OfficeWordAPIUtil.ParagraphIndentation(p3d, 1);
                        doc.Body.Add(p3d);
                    }
                }
                if (sendeFax) {
                    if (sendeFaxBA) {
                        Paragraph p4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S438", "Business Associate Agreement with the eFax Service used to send faxes."));
                        OfficeWordAPIUtil.ParagraphIndentation(p4, 1);
                        doc.Body.Add(p4);
                    } else if (!string.IsNullOrEmpty(sendCCWBA)) {
                        Paragraph p4d = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S438", "Business Associate Agreement with the eFax Service used to send faxes."), HorizontalAlignmentType.Justified, false, false, false, "ccw");
                        OfficeWordAPIUtil.ParagraphIndentation(p4d, 1);
                        doc.Body.Add(p4d);
                    } else {
                        Paragraph p4d = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S438", "Business Associate Agreement with the eFax Service used to send faxes."), HorizontalAlignmentType.Justified, false, false, false, "red");
                        OfficeWordAPIUtil.ParagraphIndentation(p4d, 1);
                        doc.Body.Add(p4d);
                    }
                }
                if (receiveeFax) {
                    if (receiveeFaxBA) {
                        Paragraph p5 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S439", "Business Associate Agreement with the eFax Service used to receive faxes."));
                        OfficeWordAPIUtil.ParagraphIndentation(p5, 1);
                        doc.Body.Add(p5);
                    } else if (!string.IsNullOrEmpty(receiveCCWBA)) {
                        Paragraph p5d = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S439", "Business Associate Agreement with the eFax Service used to receive faxes."), HorizontalAlignmentType.Justified, false, false, false, "ccw");
                        OfficeWordAPIUtil.ParagraphIndentation(p5d, 1);
                        doc.Body.Add(p5d);
                    } else {
                        Paragraph p5d = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S439", "Business Associate Agreement with the eFax Service used to receive faxes."), HorizontalAlignmentType.Justified, false, false, false, "red");
                        OfficeWordAPIUtil.ParagraphIndentation(p5d, 1);
                        doc.Body.Add(p5d);
                    }
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // This check stands apart from the branch chain above, so the worksheet pointer
            // appears whenever any explanation string is non-empty. That includes the
            // all-agreements branch.
            if (!string.IsNullOrEmpty(dataCenterCCWBA) || !string.IsNullOrEmpty(sendCCWBA) || !string.IsNullOrEmpty(receiveCCWBA)) {
                Paragraph p6 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S435", "Please refer to our explanation of how we handle Business Associates in the Security Exception Worksheet."), HorizontalAlignmentType.Justified, false, false, false, "ccw");
                doc.Body.Add(p6);
            }

        }

        /// <summary>
        /// Writes 9.2 with the backup and restore quote. When hasDataCenter is true, it adds a
        /// contact table and a 9.2.2 data center statement colored by the same agreement,
        /// explanation or red rule. When hasDataCenter is false, only a single sentence follows the
        /// 9.2.1 heading.
        /// </summary>
        private static void BusinessDataCenterAndCloudServers(WordDocument doc)
        {
            OfficeWordAPIUtil.AddBookmark("Business2", doc);
            //the Network Assessment Document should always have the the Business Data Center and Cloud Servers subsection, bookmark title as "Business2"
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S380", "9.2 - Cloud Servers and Data Centers"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var s1 = new Paragraph();

            // The citation run uses the true flag, as in 9.1. The text passed to the body run
            // joins S382, the second citation S3820 and S3821 with no extra spacing, relying on
            // the trailing spaces inside those strings.
            var r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S381", "§164.308(a)(7)(ii)(a): "), true);
            var s1p2 = IL8NHelper._getstring(_category, "S382", "Data Backup Plan - Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information. ");
            var s1p3 = IL8NHelper._getstringSectional(_category, "S3820", "§164.308(a)(7)(ii)(b): ");
            var s1p4 = IL8NHelper._getstring(_category, "S3821", "Establish (and implement as needed) procedures to restore any loss of data.");
            var t1 = s1p2 + s1p3 + s1p4;

            var r2 = OfficeWordAPIUtil.CreateRun(t1);
            s1.Add(r1);
            s1.Add(r2);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { s1 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //Option for the value to be highlighted blue if a previous response was added
            var ccwRun = OfficeWordAPIUtil.CreateRun(" *");
            // The marker run is prepared once and is appended only in the explanation branch
            // below, after the ccw-colored statement. It ties that statement to the "* See
            // Security Exception Worksheet" note.
            OfficeWordAPIUtil.CreateRunColor(ccwRun, "ccw");
            ccwRun.VerticalAlignment = VerticalAlignment.Superscript;


            //Cloud Servers

            OfficeWordAPIUtil.AddBookmark("Business2.1", doc);
            // The number prefix is fixed text concatenated outside the localized lookup, so
            // translations cover only the title.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "9.2.1 - " + IL8NHelper._getstring(_category, "S383", "Cloud Servers"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The 9.2.1 heading and bookmark are written before this test, so they appear even
            // when there is no data center.
            if (hasDataCenter == true) {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S384", "We host computers at an external hosted facility/data center that could possibly contain ePHI."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The table holds a single row: a label cell and a value cell, with width
                // arguments 30 and 70.
                Table cloud = OfficeWordAPIUtil.BasicTable();

                Row r1a = new Row();
                Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S385", "Contact Information: "), HorizontalAlignmentType.Justified, false, false, false, 30);
                r1a.Content.Add(c1);
                // A null or empty dataCenterInfo prints "None provided." with the fourth flag set
                // to true, where the supplied-text cell passes false.
                if (string.IsNullOrEmpty(dataCenterInfo)) {
                    Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S386", "None provided."), HorizontalAlignmentType.Justified, false, true, false, 70);
                    r1a.Content.Add(c2);
                } else {
                    Cell c3 = OfficeWordAPIUtil.CreateCell(dataCenterInfo, HorizontalAlignmentType.Justified, false, false, false, 70);
                    r1a.Content.Add(c3);
                }
                OfficeWordAPIUtil.AddRowToTable(cloud, r1a);

                // Text sizing is applied after the row is added, so that it reaches every cell
                // already in the table.
                OfficeWordAPIUtil.TableTextSize(cloud);

                doc.Body.Add(cloud);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);


                //Data Center

                OfficeWordAPIUtil.AddBookmark("Business2.2", doc);
                // This heading and the 2.2 bookmark are written only inside the data center
                // branch, so 9.2.2 is absent when hasDataCenter is false.
                OfficeWordAPIUtil.AddParagraphStyle(doc, "9.2.2 - " + IL8NHelper._getstring(_category, "S387", "Data Center"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S468", "We use an data center."));
                // When an agreement exists, the explanation string is ignored even if it is set,
                // because this test comes first.
                if (hasDataCenterBA == true) {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S389", "We have a Business Associate Agreement with the Data Center."));
                } else if (!string.IsNullOrEmpty(dataCenterCCWBA)) {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // The explanation branch prints three ccw-colored parts in order: the
                    // statement with the superscript marker, "Explanation: " followed by the
                    // stored text, and the worksheet note. The last two pass a trailing true flag.
                    Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S390", "We do not have a Business Associate Agreement with the Data Center."), HorizontalAlignmentType.Justified, false, false, false, "ccw");
                    p1.Add(ccwRun);
                    doc.Body.Add(p1);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, "Explanation: " + dataCenterCCWBA, HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                } else {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // These locals only label the positional arguments of the red-text call. bCol
                    // takes the slot that the ccw calls fill with false.
                    var bCol = true;
                    var bPar = false;
                    // Auto assign the collor to red.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S390", "We do not have a Business Associate Agreement with the Data Center."), HorizontalAlignmentType.Justified, bCol, false, false, "red", bPar);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            } else {
                // This sentence is the whole content for the no-data-center case; no table,
                // agreement statement or extra blank paragraph follows it.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S471", "Our organization does not use a cloud-based EHR system."));
            }

        }

        /// <summary>
        /// Prints 9.3 and then, independently, 9.3.1 for sending and 9.3.2 for receiving. Each
        /// subsection applies the order agreement, explanation, red. Business calls this only when
        /// at least one direction is used, so the heading never stands empty.
        /// </summary>
        private static void BusinessFaxService(WordDocument doc)
        {
            //Fax Service
            OfficeWordAPIUtil.AddBookmark("Business3", doc);
            // The bookmark comes first, so "Business3" marks the 9.3 heading.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "9.3 - " + IL8NHelper._getstring(_category, "S391", "eFax Service"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //Option for the value to be highlighted blue if a previous response was added
            var ccwRun = OfficeWordAPIUtil.CreateRun(" *");
            // One marker run is created per call, and each direction's explanation branch appends
            // it. When both directions have explanations, the same run object is added to both
            // paragraphs.
            OfficeWordAPIUtil.CreateRunColor(ccwRun, "ccw");
            ccwRun.VerticalAlignment = VerticalAlignment.Superscript;

            // Sending and receiving are separate if statements, not an if/else, so both
            // subsections print when both flags are true.
            if (sendeFax == true) {
                OfficeWordAPIUtil.AddBookmark("Business3.1", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "9.3.1 - " + IL8NHelper._getstring(_category, "S392", "Send Faxes"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S393", "We use an eFax Service to send faxes."));
                // With sendeFaxBA true, sendCCWBA is never read, and the statement prints in the
                // default color.
                if (sendeFaxBA == true) {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S394", "We have a Business Associate Agreement with the eFax Service used to send faxes."));
                } else if (!string.IsNullOrEmpty(sendCCWBA)) {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // The ccw branch mirrors the data center branch: a statement with the marker,
                    // the "Explanation: " line built from sendCCWBA, then the worksheet note.
                    Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S395", "We do not have a Business Associate Agreement with the eFax Service used to send faxes."), HorizontalAlignmentType.Justified, false, false, false, "ccw");
                    p1.Add(ccwRun);
                    doc.Body.Add(p1);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, "Explanation: " + sendCCWBA, HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                } else {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // The red fallback uses S396, which names no fax direction, while the covered
                    // and explained branches use direction-specific texts.
                    var bCol = true;
                    var bPar = false;
                    // Auto assign the collor to red.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S396", "We do not have a Business Associate Agreement with the eFax Service."), HorizontalAlignmentType.Justified, bCol, false, false, "red", bPar);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // The receive block repeats the send logic using receiveeFaxBA and receiveCCWBA, under
            // its own "Business3.2" bookmark and 9.3.2 heading.
            if (receiveeFax == true) {

                OfficeWordAPIUtil.AddBookmark("Business3.2", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "9.3.2 - " + IL8NHelper._getstring(_category, "S397", "Receive Faxes"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S398", "We use an eFax Service to receive faxes."));
                if (receiveeFaxBA == true) {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S399", "We have a Business Associate Agreement with the eFax Service used to receive faxes."));
                } else if (!string.IsNullOrEmpty(receiveCCWBA)) {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // As in 9.3.1, this receive branch shares the ccwRun marker created at the top
                    // of the method.
                    Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S400", "We do not have a Business Associate Agreement with the eFax Service used to receive faxes."), HorizontalAlignmentType.Justified, false, false, false, "ccw");
                    p1.Add(ccwRun);
                    doc.Body.Add(p1);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, "Explanation: " + receiveCCWBA, HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                } else {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    var bCol = true;
                    var bPar = false;

                    // Auto assign the collor to red.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S396", "We do not have a Business Associate Agreement with the eFax Service."), HorizontalAlignmentType.Justified, bCol, false, false, "red", bPar);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

        #endregion
    }
}
