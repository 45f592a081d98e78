/*
 * Turns survey topics into Word report content and resolves localized names for that content. The
 * main table builder produces a bordered one-column table for a topic. It adds a response row,
 * then optional respondent, note, image-thumbnail and attachment-list rows, and it calls
 * HasAttachedImages before asking CLGetAttachmentsPara for the thumbnails. All the attachment
 * methods decode each attachment's Contents bytes as an image and treat any exception as "not an
 * image", so a bad attachment is logged or listed by name instead of stopping the report. The
 * lookup methods map module codes and worksheet titles to localized strings through IL8NHelper,
 * with an English fallback, and GetBookmarkId reduces arbitrary text to a bookmark name. The
 * follow-up methods find the choice whose Label equals the topic's Response and write each of that
 * choice's follow-up topics to the document in order.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Paragraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        #region CyberLiability Document Functions

        /// <summary>
        /// Builds the exhibits table for one topic. Rows are appended in a fixed order: response,
        /// respondent, notes, attached images, attachment names. Each row is skipped when its data
        /// is empty. Every cell starts with a bold centered header label, then its content
        /// paragraphs, then a blank spacer paragraph, and gets single borders on all four sides.
        /// When cellFormatter is given, its paragraphs replace the default response rendering
        /// entirely, including the red "no response" text, and the response row is added whatever
        /// the topic style.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table CLTopicGetResponseToExhibitsTable(Topic topic, Func<Topic, List<Paragraph>> cellFormatter = null)
        {
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            // One column width is shared by every cell built below.
            int[] width = new int[] { 100 };

            Independentsoft.Office.Word.Tables.Row responseRow = new Independentsoft.Office.Word.Tables.Row();
            // The header label becomes the cell's first paragraph, and the response content is
            // appended after it.
            Independentsoft.Office.Word.Tables.Cell responseCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx,"S3", "Response"), HorizontalAlignmentType.Center, true, false, false, width[0], "");
            if (cellFormatter == null)
            {
                // An empty response gets the red placeholder unless the topic id is in the skip
                // set. Those topics fall to the else branch, where an empty string splits into no
                // lines, so the cell holds only the header and the spacer.
                if (string.IsNullOrEmpty(topic.Response) &&
                    !CyberInsuranceUtil.topicIdsSkipEmptyCheck.Contains(topic.Id))
                {
                    var response = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(categoryResx, "S58", "No response provided."),
                        HorizontalAlignmentType.Center, false, true, false);
                    OfficeWordAPIUtil.SetParagraphTextColor(response, "red");
                    responseCell.Add(response);
                }
                else
                {
                    // Splitting on both CR and LF with RemoveEmptyEntries turns "Yes\r\n\r\nSee
                    // note" into two lines, "Yes" and "See note". Blank lines disappear, and each
                    // remaining line becomes its own centered paragraph.
                    string[] resArr = topic.Response.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var s in resArr)
                    {
                        var response = OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Center, false, false, false);
                        responseCell.Add(response);
                    }
                    OfficeWordAPIUtil.SetRowColor(responseRow, "white", "black");
                }
            }
            else
            {
                foreach (var paragraph in cellFormatter(topic))
                {
                    responseCell.Add(paragraph);
                }
            }
            // The trailing empty paragraph leaves space under the content inside the border, and
            // the other cells below repeat the same pattern.
            Paragraph responseParagraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            responseCell.Add(responseParagraph1);
            responseCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
            responseCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
            responseCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
            responseCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
            // A Table-style topic with no formatter drops the response cell built above. The table
            // then starts with the respondent row, or stays empty if no later row applies.
            if (topic.Style != SurveyHelper.TopicStyle.Table || cellFormatter != null)
            {
                responseRow.Add(responseCell);
                OfficeWordAPIUtil.AddRowToTable(table, responseRow);
            }

            // The respondent row appears only when a respondent name is recorded; its colour is
            // set after the row joins the table.
            if (!string.IsNullOrEmpty(topic.Respondent))
            {
                Independentsoft.Office.Word.Tables.Row respondentRow = new Independentsoft.Office.Word.Tables.Row();
                Independentsoft.Office.Word.Tables.Cell respondentCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx,"S4", "Responded by"), HorizontalAlignmentType.Center, true, false, false, width[0], "");
                var respondentInfo = OfficeWordAPIUtil.CreateParagraph(topic.Respondent, HorizontalAlignmentType.Center, false, false, false);
                respondentCell.Add(respondentInfo);
                Paragraph responseParagraph2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                respondentCell.Add(responseParagraph2);
                respondentCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                respondentCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                respondentCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                respondentCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                respondentRow.Add(respondentCell);
                OfficeWordAPIUtil.AddRowToTable(table, respondentRow);
                OfficeWordAPIUtil.SetRowColor(respondentRow, "white", "black");
            }
            if (!string.IsNullOrEmpty(topic.Note))
            {
                Independentsoft.Office.Word.Tables.Row noteRow = new Independentsoft.Office.Word.Tables.Row();
                Independentsoft.Office.Word.Tables.Cell noteCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx,"S46", "Additional Notes"), HorizontalAlignmentType.Center, true, false, false, width[0], "");
                noteCell.GridSpan = 2;
                noteRow.Add(noteCell);
                // Note text is split with the same CR/LF rule as the response, so each non-blank
                // line of the note becomes one centered paragraph.
                string[] resArr = topic.Note.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var s in resArr)
                {
                    var noteContent = OfficeWordAPIUtil.CreateParagraph(s, HorizontalAlignmentType.Center, false, false, false);
                    noteCell.Add(noteContent);
                }
                Paragraph noteParagraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                noteCell.Add(noteParagraph1);
                noteCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                noteCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                noteCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                noteCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                OfficeWordAPIUtil.AddRowToTable(table, noteRow);
                OfficeWordAPIUtil.SetRowColor(noteRow, "white", "black");
            }
            // The image row is added only when at least one attachment decodes as an image. A
            // topic whose attachments are all non-image files gets the name list below but no
            // thumbnail row.
            if (topic.Attachments.Count > 0)
            {
                if (HasAttachedImages(topic))
                {
                    Independentsoft.Office.Word.Tables.Row imageRow = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell imageCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx,"S55", "Attached Images"), HorizontalAlignmentType.Center, true, false, false, width[0], "");
                    imageCell.GridSpan = 2;
                    Paragraph imageParagraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                    imageCell.Add(imageParagraph1);
                    imageRow.Add(imageCell);
                    // All thumbnails go into one paragraph, between two blank spacer paragraphs.
                    imageCell.Add(CLGetAttachmentsPara(topic));
                    Paragraph imageParagraph2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                    imageCell.Add(imageParagraph2);
                    imageCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    imageCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    imageCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    imageCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                    OfficeWordAPIUtil.AddRowToTable(table, imageRow);
                    OfficeWordAPIUtil.SetRowColor(imageRow, "white", "black");
                }
            }
            // This list covers every attachment, images included, so an image attachment shows
            // both as a thumbnail above and by name here.
            if (topic.Attachments.Count > 0)
            {
                Independentsoft.Office.Word.Tables.Row attachmentRow = new Independentsoft.Office.Word.Tables.Row();
                Independentsoft.Office.Word.Tables.Cell attachmentCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx,"S68", "Attachments"), HorizontalAlignmentType.Center, true, false, false, width[0], "");
                attachmentCell.GridSpan = 2;
                Paragraph imageParagraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                attachmentRow.Add(attachmentCell);
                List<string> attachmentNames = new List<string>();
                foreach (Attachment att in topic.Attachments)
                {
                    // The displayed name is the file part of FilePath, for example "scan.png" from
                    // a path ending in "\docs\scan.png". When that is empty, the attachment's Name
                    // is used instead.
                    string attachmentName = Path.GetFileName(att.FilePath);
                    if (string.IsNullOrEmpty(attachmentName))
                    {
                        attachmentName = att.Name;
                    }

                    // check if it is a itglue url
                    if (!string.IsNullOrWhiteSpace(att.Id))
                    {
                        // An Id beginning with "https", in any letter case, replaces the file name
                        // with the Name followed by the Id in parentheses.
                        if (att.Id.ToLower().StartsWith("https"))
                        {
                            attachmentName = string.Format("{0} (IT Glue - {1})", att.Name, att.Id);
                        }
                    }

                    attachmentNames.Add(attachmentName);
                }
                foreach (string att in attachmentNames)
                {
                    // Each name paragraph points at numbering definition 1, level 0, of the
                    // document, so the names render as a list rather than plain lines.
                    var newAttachmentNumbering = new Independentsoft.Office.Word.Numbering.NumberingReference();
                    newAttachmentNumbering.NumberingLevelID = 0;
                    newAttachmentNumbering.NumberingID = 1;


                    Paragraph modifiedAttachmentParagraph = null;
                    if (string.IsNullOrEmpty(""))
                        modifiedAttachmentParagraph = OfficeWordAPIUtil.CreateParagraph(att, HorizontalAlignmentType.Center, false, true, false);

                    // Zero space after each item keeps the list entries tight within the cell.
                    modifiedAttachmentParagraph.Spacing = new Spacing() { After = 0 };
                    modifiedAttachmentParagraph.NumberingReference = newAttachmentNumbering;
                    attachmentCell.Add(modifiedAttachmentParagraph);
                }
                // The blank paragraph created when the cell was built is appended only now, so it
                // lands after the last name as the cell's bottom spacer.
                attachmentCell.Add(imageParagraph1);
                attachmentCell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                attachmentCell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                attachmentCell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                attachmentCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                OfficeWordAPIUtil.AddRowToTable(table, attachmentRow);
                OfficeWordAPIUtil.SetRowColor(attachmentRow, "white", "black");
            }
            return table;
        }
        /// <summary>
        /// Returns one paragraph per attachment, in attachment order, and an empty list when there
        /// are none. Attachments that decode become image paragraphs. Any other attachment becomes
        /// a "- name" text paragraph at size 14 with light blue shading, named by the same rules as
        /// the table's attachment list. Its signature matches the cellFormatter parameter of the
        /// table builder.
        /// </summary>
        public static List<Paragraph> GetFiles(Topic topic)
        {
            List<Paragraph> paraList = new List<Paragraph>();
            if (topic.Attachments.Count > 0)
            {
                foreach (Attachment att in topic.Attachments)
                {
                    try
                    {
                        // Image.FromStream throws on bytes that are not a supported image format,
                        // and the MemoryStream constructor throws on null Contents. Both land in
                        // the catch below, which lists the attachment by name instead.
                        MemoryStream ms = new MemoryStream(att.Contents);
                        Image imageFromStream = Image.FromStream(ms);
                        Paragraph p = ChartsAndGraphs.GetParagraphFromImage(imageFromStream, HorizontalAlignmentType.Left);
                        // KeepNext and KeepLines ask Word to keep the image on the same page as
                        // the following paragraph and not to split it.
                        p.KeepNext = ExtendedBoolean.True;
                        p.KeepLines = ExtendedBoolean.True;
                        p.WordWrap = ExtendedBoolean.True;
                        paraList.Add(p);
                    }
                    catch (Exception)
                    {
                        string attachmentName = Path.GetFileName(att.FilePath);
                        if (string.IsNullOrEmpty(attachmentName))
                        {
                            attachmentName = att.Name;
                        }
                        // check if it is a itglue url
                        if (!string.IsNullOrWhiteSpace(att.Id))
                        {
                            if (att.Id.ToLower().StartsWith("https"))
                            {
                                attachmentName = string.Format("{0} (IT Glue - {1})", att.Name, att.Id);
                            }
                        }
                        Paragraph modifiedAttachment = new Paragraph();
                        Run modified = new Run("- " + attachmentName);
                        modifiedAttachment.Add(modified);
                        // The font and shading helpers return the paragraph to use, so their
                        // results are reassigned rather than discarded.
                        modifiedAttachment = OfficeWordAPIUtil.ChangeParagraphFontSize(modifiedAttachment, 14);
                        modifiedAttachment = OfficeWordAPIUtil.ChangeParagraphShadingColor(modifiedAttachment, lightBlueBGColorString);
                        paraList.Add(modifiedAttachment);
                    }
                }
            }
            return paraList;
        }
        /// <summary>
        /// Packs every decodable attachment into a single paragraph as picture runs scaled to fit a
        /// 144 by 144 box. Attachments that fail to decode or to build a picture are logged and
        /// skipped. The result is an empty paragraph when none succeed, so callers check
        /// HasAttachedImages first.
        /// </summary>
        public static Paragraph CLGetAttachmentsPara(Topic topic)
        {
            Paragraph newParagraph = new Paragraph();
            if (topic.Attachments.Count > 0)
            {
                foreach (Attachment att in topic.Attachments)
                {
                    try
                    {
                        MemoryStream ms = new MemoryStream(att.Contents);
                        Image imageFromStream = Image.FromStream(ms);

                        // ToArray returns the stream's whole buffer regardless of where the
                        // decoder left the position, so the picture gets all of the original
                        // bytes.
                        byte[] content = ms.ToArray();

                        decimal imgWidth = imageFromStream.Width;
                        decimal imgHeight = imageFromStream.Height;
                        decimal widthScaleValue = 1;
                        decimal heightScaleValue = 1;

                        // Each side longer than 144 gets the factor 144 divided by its length, and
                        // the smaller factor is applied to both sides to keep the aspect ratio.
                        // For 600x300 the factors are 0.24 and 0.48, so 0.24 applies and the
                        // result is 144x72. For 100x400 the factors are 1 and 0.36, giving 36x144.
                        if (imageFromStream.Width > 144)
                        {
                            widthScaleValue = 144 / (decimal)imageFromStream.Width;
                        }   
                        if (imageFromStream.Height > 144)
                        {
                            heightScaleValue = 144 / (decimal)imageFromStream.Height;
                        }
                        if (widthScaleValue > heightScaleValue)
                        {
                            imgWidth = imgWidth * heightScaleValue;
                            imgHeight = imgHeight * heightScaleValue;
                        }
                        else if (widthScaleValue < heightScaleValue)
                        {
                            imgWidth = imgWidth * widthScaleValue;
                            imgHeight = imgHeight * widthScaleValue;
                        }
                        // The int casts truncate the scaled decimals, so a computed width of 72.9
                        // becomes 72.
                        DrawingObject picture = Graphics.GetPicture(content, (int)imgWidth, (int)imgHeight);
                        Run run = new Run();

                        run.Add(picture);

                        newParagraph.Add(run);
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged, and the loop moves on to the next attachment.
                        ReportLogger.Log("Error loading image: " + ex);

                    }
                }
            }
            return newParagraph;
        }
        /// <summary>
        /// Reports whether any attachment gets through the same decode, scaling and picture steps
        /// that CLGetAttachmentsPara uses. It returns true at the first attachment that succeeds,
        /// so later attachments are not examined. It returns false when the topic has no
        /// attachments or every one throws, and each failure along the way is logged.
        /// </summary>
        public static bool HasAttachedImages(Topic topic)
        {
            if (topic.Attachments.Count > 0)
            {
                foreach (Attachment att in topic.Attachments)
                {
                    try
                    {
                        MemoryStream ms = new MemoryStream(att.Contents);
                        Image imageFromStream = Image.FromStream(ms);

                        byte[] content = ms.ToArray();

                        decimal imgWidth = imageFromStream.Width;
                        decimal imgHeight = imageFromStream.Height;
                        decimal widthScaleValue = 1;
                        decimal heightScaleValue = 1;

                        if (imageFromStream.Width > 144)
                        {
                            widthScaleValue = 144 / (decimal)imageFromStream.Width;
                        }
                        if (imageFromStream.Height > 144)
                        {
                            heightScaleValue = 144 / (decimal)imageFromStream.Height;
                        }
                        if (widthScaleValue > heightScaleValue)
                        {
                            imgWidth = imgWidth * heightScaleValue;
                            imgHeight = imgHeight * heightScaleValue;
                        }
                        else if (widthScaleValue < heightScaleValue)
                        {
                            imgWidth = imgWidth * widthScaleValue;
                            imgHeight = imgHeight * widthScaleValue;
                        }
                        DrawingObject picture = Graphics.GetPicture(content, (int)imgWidth, (int)imgHeight);
                        Run run = new Run();
                        run.Add(picture);
                        // The first success decides the answer. The picture built here only proves
                        // the step works and is not kept.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error loading image: " + ex);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Appends the topic's images straight to the document body rather than returning them.
        /// Every decodable attachment becomes an unscaled run in one paragraph that keeps with the
        /// next paragraph and is not split. That paragraph is preceded by a shaded empty paragraph.
        /// When no attachment decodes, nothing at all is written, not even the spacer.
        /// </summary>
        public static void GetOneImageParagraph(Topic topic, WordDocument doc)
        {
            Paragraph imageParagraph = new Paragraph();
            imageParagraph.KeepNext = ExtendedBoolean.True;
            imageParagraph.KeepLines = ExtendedBoolean.True;
            imageParagraph.WordWrap = ExtendedBoolean.True;
            if (topic.Attachments.Count > 0)
            {
                int numberOfImagesDetected = 0;
                foreach (Attachment att in topic.Attachments)
                {
                    try
                    {
                        MemoryStream ms = new MemoryStream(att.Contents);
                        Image imageFromStream = Image.FromStream(ms);
                        // RawFormat passes the image's original encoding through, so the run is
                        // built in the format the attachment arrived in.
                        Run run = ChartsAndGraphs.GetRunFromImage(imageFromStream, imageFromStream.RawFormat);
                        imageParagraph.Add(run);
                        numberOfImagesDetected++;
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error loading image: " + ex);
                    }
                }
                // The counter counts only decoded images, so a topic whose attachments all fail
                // leaves the document unchanged.
                if (numberOfImagesDetected > 0)
                {
                    // Both the preceding empty paragraph and the image paragraph use the same
                    // light blue shading.
                    OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Center, false, false, false);
                    imageParagraph = OfficeWordAPIUtil.ChangeParagraphFontSize(imageParagraph, 14);
                    imageParagraph = OfficeWordAPIUtil.ChangeParagraphShadingColor(imageParagraph, lightBlueBGColorString);
                    doc.Body.Add(imageParagraph);
                }
            }
        }
        #endregion
        #region Missing Report Names
        /// <summary>
        /// Maps a module code such as "SA" or "CMMC" to its localized display name. Matching is
        /// exact and case-sensitive, so "sa", an unknown code or null falls through every case and
        /// yields an empty string.
        /// </summary>
        public static string GetModuleName(string moduleName)
        {
            string module = string.Empty;

            switch (moduleName)
            {
                case "NA":
                    module = IL8NHelper._getstring(categoryResx,"S15", "Network Assessment");
                    break;
                case "SA":
                    module = IL8NHelper._getstring(categoryResx,"S16", "Security Assessment");
                    break;
                case "EA":
                    module = IL8NHelper._getstring(categoryResx,"S17", "Exchange Assessment");
                    break;
                case "SQLA":
                    module = IL8NHelper._getstring(categoryResx,"S18", "SQL Server Assessment");
                    break;
                case "HIPAA":
                    module = IL8NHelper._getstring(categoryResx,"S19", "HIPAA Assessment");
                    break;
                case "PCI":
                    module = IL8NHelper._getstring(categoryResx,"S20", "PCI Assessment");
                    break;
                case "BDR":
                    module = IL8NHelper._getstring(categoryResx,"S45", "BDR Assessment");
                    break;
                case "GDPR":
                    module = IL8NHelper._getstring(categoryResx, "S52", "GDPR Assessment");
                    break;
                case "CyberLiability":
                    module = IL8NHelper._getstring(categoryResx,"S56", "Cyber Risk Assessment");
                    break;
                case "NIST":
                    module = IL8NHelper._getstring(categoryResx, "S59", "NIST CSF Assessment");
                    break;
                case "MicrosoftCloudAssessment":
                    module = IL8NHelper._getstring(categoryResx, "S61", "Microsoft Cloud Assessment");
                    break;
                case "CMMC":
                    module = IL8NHelper._getstring(categoryResx, "S63", "CMMC Assessment");
                    break;
                case "UKGDPR":
                    module = IL8NHelper._getstring(categoryResx, "S66", "UK GDPR Assessment");
                    break;
				// This key is matched in mixed case here, while GetModuleNameUpper expects it in
				// upper case.
				case "No Assessment Type":
                    module = IL8NHelper._getstring(categoryResx,"S21", "No Assessment Type");
                    break;
            }
            return module;
        }
        /// <summary>
        /// Covers the same codes as GetModuleName, and several cases share its resource keys, so
        /// the localized text may arrive in mixed case. The final ToUpper forces upper case either
        /// way. Unknown codes still give an empty string, because ToUpper on an empty string is
        /// empty.
        /// </summary>
        public static string GetModuleNameUpper(string moduleName)
        {
            string module = string.Empty;

            switch (moduleName)
            {
                case "NA":
                    // The fallback text here ends with a space, and it is returned as is because
                    // ToUpper does not trim.
                    module = IL8NHelper._getstring(categoryResx,"S15", "NETWORK ASSESSMENT ");
                    break;
                case "SA":
                    module = IL8NHelper._getstring(categoryResx,"S16", "SECURITY ASSESSMENT");
                    break;
                case "EA":
                    module = IL8NHelper._getstring(categoryResx,"S17", "EXCHANGE ASSESSMENT");
                    break;
                case "SQLA":
                    module = IL8NHelper._getstring(categoryResx,"S18", "SQL SERVER ASSESSMENT");
                    break;
                case "HIPAA":
                    module = IL8NHelper._getstring(categoryResx,"S19", "HIPAA ASSESSMENT");
                    break;
                case "PCI":
                    module = IL8NHelper._getstring(categoryResx,"S20", "PCI ASSESSMENT");
                    break;
                case "BDR":
                    module = IL8NHelper._getstring(categoryResx, "S44", "BDR ASSESSMENT");
                    break;
                case "GDPR":
                    module = IL8NHelper._getstring(categoryResx, "S53", "GDPR ASSESSMENT");
                    break;
                case "CyberLiability":
                    module = IL8NHelper._getstring(categoryResx ,"S56", "CYBER RISK ASSESSMENT");
                    break;
                case "NIST":
                    module = IL8NHelper._getstring(categoryResx, "S60", "NIST CSF ASSESSMENT");
                    break;
                case "MicrosoftCloudAssessment":
                    module = IL8NHelper._getstring(categoryResx, "S62", "MICROSOFT CLOUD ASSESSMENT");
                    break;
                case "CMMC":
                    module = IL8NHelper._getstring(categoryResx, "S64", "CMMC ASSESSMENT");
                    break;
                case "UKGDPR":
                    module = IL8NHelper._getstring(categoryResx, "S67", "UK GDPR ASSESSMENT");
                    break;
				// Only the upper-case spelling of this key matches here, unlike GetModuleName.
				case "NO ASSESSMENT TYPE":
                    module = IL8NHelper._getstring(categoryResx,"S21", "NO ASSESSMENT TYPE");
                    break;
            }
            return module.ToUpper();
        }
        /// <summary>
        /// Localizes the fixed set of worksheet and questionnaire titles listed below. Any other
        /// name, including a null, is returned unchanged, so custom report names pass through as
        /// given.
        /// </summary>
        public static string GetReportName(string name)
        {
            string report = string.Empty;
            switch (name)
            {
                case "Issue Exception Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S29", "Issue Exception Worksheet");
                    break;
                case "Cardholder Data Environment ID Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S30", "Cardholder Data Environment ID Worksheet");
                    break;
                case "Necessary Functions Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S31", "Necessary Functions Worksheet");
                    break;
                case "PCI Pre-Scan Questionnaire":
                    report = IL8NHelper._getstring(categoryResx,"S32", "PCI Pre-Scan Questionnaire");
                    break;
                case "PCI Post-Scan Questionnaire":
                    report = IL8NHelper._getstring(categoryResx,"S33", "PCI Post-Scan Questionnaire");
                    break;
                case "External Port Security Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S34", "External Port Security Worksheet");
                    break;
                case "Server Function ID Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S35", "Server Function ID Worksheet");
                    break;
                case "Antivirus Capability Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S36", "Antivirus Capability Worksheet");
                    break;
                case "PCI Verification Questionnaire":
                    report = IL8NHelper._getstring(categoryResx,"S37", "PCI Verification Questionnaire");
                    break;
                case "User Identification Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S38", "User Identification Worksheet");
                    break;
                case "Compensating Controls Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S39", "Compensating Controls Worksheet");
                    break;
                case "PAN Scan Verification Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S40", "PAN Scan Verification Worksheet");
                    break;
                case "Gate 1 Completion Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S41", "Gate 1 Completion Worksheet");
                    break;
                case "Gate 2 Completion Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S42", "Gate 2 Completion Worksheet");
                    break;
                case "Deep Scan Selection Worksheet":
                    report = IL8NHelper._getstring(categoryResx,"S43", "Deep Scan Selection Worksheet");
                    break;
                default:
                    report = name;
                    break;
            }
            return report;
        }

        /// <summary>
        /// Reduces text to a Word bookmark name. Null or whitespace-only input gives "blank".
        /// Otherwise spaces are removed, one of two long type prefixes is shortened, and colons,
        /// backslashes, CR and LF are stripped. The id is shortened when long, and a letter is
        /// forced at the start. For example "CyberInsuranceIssueType.Weak Passwords" becomes
        /// "CIIT.WeakPasswords", and "1: Scope" becomes "b1Scope".
        /// </summary>
        public static string GetBookmarkId(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return "blank";
            }
            else
            {
                text = !string.IsNullOrEmpty(text)
                        ? text.Replace(" ", "")
                        : "";
                // The else-if means only one prefix is shortened. Text that holds both keeps the
                // ISO prefix at full length.
                if (text.Contains("CyberInsuranceIssueType"))
                {
                    text = text.Replace("CyberInsuranceIssueType.", "CIIT.");
                }
                else if (text.Contains("ISO27001IssueDetailType"))
                {
                    text = text.Replace("ISO27001IssueDetailType.", "ISOIDT.");
                }

                text = text.Replace(":", "");
                text = text.Replace("\\", "");
                text = text.Replace("\r", "");
                text = text.Replace("\n", "");
                // long ids cause report errors, so replace them with a short hash
                if (text.Length >= 40)
                {
                    // X8 prints the hash as eight upper-case hex digits, with negative hashes in
                    // two's complement, for example -1 becomes FFFFFFFF. Different long texts can
                    // therefore map to the same id.
                    text = text.GetHashCode().ToString("X8");
                }
                //if the first character is a number you need to add a character....b...for bookmark
                if (!Char.IsLetter(text[0]))
                {
                    // The "b" prefix also covers hashes, which can begin with a digit, such as
                    // "0A1B2C3D" becoming "b0A1B2C3D".
                    text = "b" + text;
                }
                return text;
            }
        }
        #endregion

        /// <summary>
        /// Writes the follow-ups that apply to the topic's chosen answer. Every choice whose Label
        /// equals Response exactly qualifies, and no match means nothing is written. Each follow-up
        /// gets a bold centered heading and a blank line. Next comes either a fixed "not
        /// documented" notice or the full topic via DisplayTopics, followed by another blank line.
        /// </summary>
        public static void checkForFollowUp(WordDocument doc, Topic topic)
        {
            string choice = topic.Response;
            foreach (Choice uChoice in topic.Choices)
            {
                if (choice == uChoice.Label)
                {
                    if (uChoice.FollowUpTopics.Count > 0)
                    {
                        foreach (Topic t in uChoice.FollowUpTopics)
                        {
                            // With the default strings, follow-up "3.1" of topic "3" answered "No"
                            // gives "3.1 Follow-up to 3 if you answered No above".
                            string item = t.SectionNumber + " " + IL8NHelper._getstring(categoryResx,"S47", "Follow-up") + " to " + topic.SectionNumber + " " + IL8NHelper._getstring(categoryResx,"S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx,"S49", "above");
                            OfficeWordAPIUtil.AddParagraph(doc, item, HorizontalAlignmentType.Center, true, true, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            // Only an undocumented follow-up under this exact choice text gets the
                            // notice. A follow-up that has a response is displayed normally.
                            if (choice == "Mitigated through Compensating Control" && string.IsNullOrEmpty(t.Response))
                            {
                                OfficeWordAPIUtil.AddPara(doc, IL8NHelper._getstring(categoryResx,"S70", "The issue's mitigation or compensating control for this issue's entry is not documented."));
                            }
                            else
                            {
                                DisplayTopics(doc, t);
                            }
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Follow-up writer for the cyber liability report. It skips any follow-up whose Id is in
        /// exceptFollowupTopicIds, and a null list skips none. It writes a "Follow-up: parent name"
        /// line only when the parent topic has a name, and a Heading 2 with the follow-up's own
        /// name when that is present. It then renders the follow-up with DisplayCLTopics and ends
        /// with two blank paragraphs.
        /// </summary>
        public static void CLcheckForFollowUp(WordDocument doc, Topic topic, List<string> exceptFollowupTopicIds = null)
        {
            string choice = topic.Response;
            foreach (Choice uChoice in topic.Choices)
            {
                if (choice == uChoice.Label)
                {
                    if (uChoice.FollowUpTopics.Count > 0)
                    {
                        foreach (Topic t in uChoice.FollowUpTopics)
                        {
                            if (exceptFollowupTopicIds != null)
                            {
                                if (exceptFollowupTopicIds.Contains(t.Id))
                                {
                                    continue;
                                }
                            }
                            // The text is built every time, but the next line writes it only when
                            // the parent name is non-empty, so an unnamed parent leaves no
                            // "Follow-up:" line.
                            string followupText = IL8NHelper._getstring(categoryResx,"S47", "Follow-up") + ": "+topic.Name;
                            if (!string.IsNullOrEmpty(topic.Name))
                                OfficeWordAPIUtil.AddParagraph(doc, followupText, HorizontalAlignmentType.Center, true, true, false);
                            string item = t.Name;
                            if (IsTopicNameNotEmpty(t))
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(doc, item, "Heading 2");
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            }
                            DisplayCLTopics(doc, t, null, null);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc,2);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// GDPR variant of the follow-up writer. For each follow-up of the matching choice it
        /// writes shaded paragraphs: an empty one, the "Follow-up to ... if you answered ... above"
        /// line and, when named, "section - name". It closes with another empty shaded paragraph
        /// before DisplayGDPRTopics renders the topic using the caller's populateResponses and
        /// surveyName.
        /// </summary>
        public static void checkForGDPRFollowUp(WordDocument doc, Topic topic, bool populateResponses, string surveyName)
        {
            string choice = topic.Response;
            foreach (Choice uChoice in topic.Choices)
            {
                if (choice == uChoice.Label)
                {
                    if (uChoice.FollowUpTopics.Count > 0)
                    {
                        foreach (Topic t in uChoice.FollowUpTopics)
                        {
                            OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Center, false, false, false);
                            string item = IL8NHelper._getstring(categoryResx,"S47", "Follow-up") + " to " + topic.SectionNumber + " " + IL8NHelper._getstring(categoryResx,"S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx,"S49", "above");
                            OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, item, HorizontalAlignmentType.Center, true, false, false, 288, 288);
                            if (IsTopicNameNotEmpty(t))
                            {
                                // The follow-up's name is passed through Translations with the
                                // survey name before it is written, so the heading uses the
                                // translated text rather than the raw Name.
                                string tname = Translations(surveyName, t.Name, true);

                                OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, t.SectionNumber + " - " + tname, HorizontalAlignmentType.Center, true, false, false, 288, 288);
                            }
                            OfficeWordAPIUtil.AddParagraph(10, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Center, false, false, false);
                            DisplayGDPRTopics(doc, t, true, populateResponses, surveyName);
                        }
                    }
                }
            }
        }
    }
}
