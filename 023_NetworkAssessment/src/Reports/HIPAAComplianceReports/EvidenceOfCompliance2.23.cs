/*
 * Reads survey answers and exception-worksheet explanations into static flags and strings shared
 * across this partial class, then turns them into the electronic fax section of a Word report.
 * GetSelectedChoiceForTopicWithId has to run before BusinessFaxService, because BusinessFaxService
 * writes nothing of its own choosing: it branches only on those shared values. For each fax
 * direction the section states that a Business Associate Agreement exists, or states that none
 * exists and adds the worksheet explanation in "ccw" styling, or, when there is no explanation,
 * flags the gap in red.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
   /// <summary>
   /// Produces the evidence of compliance content of the HIPAA report.
   /// </summary>
   public partial class EvidenceOfCompliance2
   {
      #region Service Entry Points

      /// <summary>
      /// For ticket #15463.
      /// Based on answers in Onsite survey, determine if we have data centers and if we have any associated exception worksheets
      /// for right now (this could change as the IL8N strings are changed)
      /// </summary>
      /// <param name="onsiteSurvey"> the 'Onsite' survey (we look at answers in the 'Onsite' survey); the data center and eFax answers are located in this survey</param>
      /// <param name="ccw"> the compliance worksheet (we need to extract explanations (ie 'blanket text') from this); the data center and eFax ccw's are in this exception worksheet (if they exist)</param>
      public static void GetSelectedChoiceForTopicWithId(NetworkAssessment.Survey.Model.Survey onsiteSurvey, List<HIPAAIssueUtil.HIPAACCW> ccw)
      {
         #region Data Center Exception Worksheet, Data Center eFax
         // Yes/no answers are compared after ToUpper, so "yes", "Yes" and "YES" all match.
         if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_DC1000").ToUpper().Equals("YES"))
         {
            hasDataCenter = true;
         }
         if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_DC1001").ToUpper().Equals("YES"))
         {
            hasDataCenterBA = true;
         }

         // The fax answers are tested with Contains rather than equality, so any answer text that
         // includes the phrase "Electronic Fax Service" counts.
         if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1000").Contains("Electronic Fax Service"))
         {
            sendeFax = true;
         }
         if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1001").Contains("Electronic Fax Service"))
         {
            receiveeFax = true;
         }
         // Business Associate answers are spread over five numbered topics, with suffixes _0 to
         // _4. A yes in any one of them sets the matching flag; for example, only
         // "OSS_FAX1001BA_3" being yes still sets receiveeFaxBA.
         for (int i = 0; i < 5; i++)
         {
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1000BA_" + i).ToUpper().Equals("YES"))
            {
               sendeFaxBA = true;
            }
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1001BA_" + i).ToUpper().Equals("YES"))
            {
               receiveeFaxBA = true;
            }
         }

         // The raw answer text is stored as it is, with no yes/no test.
         dataCenterInfo = SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_DC1002");
         #endregion

         // Each flag records whether the worksheet list holds an entry with the given issue code.
         // Checking first means the Find calls below run only when a match exists.
         bool w34 = false;
         bool w36 = false;
         bool w38 = false;
         // A null worksheet list leaves all three flags false, so the explanation strings keep
         // whatever values they already had.
         if (ccw != null)
         {
            w34 = ccw.Exists(x => x.issueCodeId.Equals("DataCenterBA"));
            w36 = ccw.Exists(x => x.issueCodeId.Equals("eFaxSendBA"));
            w38 = ccw.Exists(x => x.issueCodeId.Equals("eFaxReceiveBA"));
         }
         // The Find calls are skipped entirely when none of the three issue codes is present.
         if (w34 || w36 || w38)
         {
            // An exception from any lookup is swallowed. The remaining assignments in the block
            // are then skipped, and report generation continues.
            try
            {
               if (w34)
               {
                  HIPAAIssueUtil.HIPAACCW w34CCW = ccw.Find(x => x.issueCodeId.Equals("DataCenterBA"));
                  // A null blanketText leaves the stored explanation unchanged rather than
                  // overwriting it with null. If several entries share an issue code, Find returns
                  // only the first one.
                  if (w34CCW.blanketText != null)
                     dataCenterCCWBA = w34CCW.blanketText;
               }

               if (w36)
               {
                  HIPAAIssueUtil.HIPAACCW w36CCW = ccw.Find(x => x.issueCodeId.Equals("eFaxSendBA"));
                  if (w36CCW.blanketText != null)
                     sendCCWBA = w36CCW.blanketText;
               }

               if (w38)
               {
                  HIPAAIssueUtil.HIPAACCW w38CCW = ccw.Find(x => x.issueCodeId.Equals("eFaxReceiveBA"));
                  if (w38CCW.blanketText != null)
                     receiveCCWBA = w38CCW.blanketText;
               }
            }
            catch (Exception)
            {
               // ignored exception
            }
         }
      }
      #endregion

      #region The "Business Fax Services" Content.

      /// <summary>
      ///   Produces the content of the "Business Fax Services" section of the security assessment document.
      ///   #15463
      /// </summary>
      /// <param name="doc"> the report</param> 
      private static void BusinessFaxService(Independentsoft.Office.Word.WordDocument doc)
      {
         // The bookmark and the "9.3" heading are written even when neither fax direction applies,
         // so the section heading always appears in the report.
         OfficeWordAPIUtil.AddBookmark("Business3", doc);
         OfficeWordAPIUtil.AddParagraphStyle(doc, "9.3 - " +
                                                  IL8NHelper._getstring(_category, "S391", "eFax Service"), "Heading 2");
         OfficeWordAPIUtil.AddEmptyParagraph(doc);

         // The superscript " *" run marks a statement that has an exception-worksheet explanation.
         // It points to the "* See Security Exception Worksheet" note written after each
         // explanation.
         Independentsoft.Office.Word.Run infoAboutCCWRun = OfficeWordAPIUtil.CreateRun(" *");
         OfficeWordAPIUtil.CreateRunColor(infoAboutCCWRun, "ccw");
         infoAboutCCWRun.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;

         // The sending subsection, numbered 9.3.1, appears only when the survey reported that
         // faxes are sent through an electronic fax service.
         if (sendeFax)
         {
            OfficeWordAPIUtil.AddBookmark("Business3.1", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "9.3.1 - " +
                                                     IL8NHelper._getstring(_category, "S392", "Send Faxes"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc,
                                           IL8NHelper._getstring(_category, "S393",
                                                                 "We use an eFax Service to send faxes."));

            // An agreement answer overrides any worksheet explanation: when sendeFaxBA is true,
            // sendCCWBA is never shown.
            if(sendeFaxBA)
            {
               OfficeWordAPIUtil.AddEmptyParagraph(doc);
               OfficeWordAPIUtil.AddParagraph(doc,
                                              IL8NHelper._getstring(_category, "S394",
                                                                    "We have a Business Associate Agreement with the eFax Service used to send faxes."));
            }
            else
            {
               // With no agreement, a non-empty worksheet explanation turns the missing-agreement
               // statement into an excused exception. An explanation that is null or "" is treated
               // as absent.
               if (!String.IsNullOrEmpty(sendCCWBA))
               {
                  OfficeWordAPIUtil.AddEmptyParagraph(doc);
                  Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(
                     IL8NHelper._getstring(_category, "S395",
                        "We do not have a Business Associate Agreement with the eFax Service used to send faxes."), 
                     Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, false, false, "ccw");
                  // The paragraph is built by hand instead of through AddParagraph so that the
                  // superscript marker can be appended to the end of its text.
                  p.Add(infoAboutCCWRun);
                  doc.Body.Add(p);
                  OfficeWordAPIUtil.AddEmptyParagraph(doc);
                  // The explanation text is prefixed with "Explanation: " and printed in the same
                  // "ccw" style as the statement it supports.
                  OfficeWordAPIUtil.AddParagraph(doc, "Explanation: " + sendCCWBA, Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                  OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                  OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
               }
               else
               {
                  // With neither an agreement nor an explanation, the missing agreement is written
                  // in "red" styling. It uses the general S396 wording, which does not mention the
                  // fax direction.
                  OfficeWordAPIUtil.AddEmptyParagraph(doc);
                  OfficeWordAPIUtil.AddParagraph(doc,
                     IL8NHelper._getstring(_category, "S396",
                        "We do not have a Business Associate Agreement with the eFax Service."),
                     Independentsoft.Office.Word.HorizontalAlignmentType.Justified, true, false, false, "red");
               }
            }

            // This blank paragraph separates the sending subsection from the receiving one, or
            // from whatever content follows.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
         }

         // The receiving subsection, numbered 9.3.2, mirrors the sending one. It uses receiveeFax,
         // receiveeFaxBA and receiveCCWBA in their place, along with its own string keys.
         if (receiveeFax)
         {
            OfficeWordAPIUtil.AddBookmark("Business3.2", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "9.3.2 - " +
                                                     IL8NHelper._getstring(_category, "S397", "Receive Faxes"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc,
                                           IL8NHelper._getstring(_category, "S398",
                                                                 "We use an eFax Service to receive faxes."));

            if(receiveeFaxBA)
            {
               OfficeWordAPIUtil.AddEmptyParagraph(doc);
               OfficeWordAPIUtil.AddParagraph(doc,
                                              IL8NHelper._getstring(_category, "S399",
                                                                    "We have a Business Associate Agreement with the eFax Service used to receive faxes."));
            }
            else
            {
               // As in the sending case, only a non-empty explanation produces the "ccw" exception
               // block. Otherwise the red statement is written.
               if (!String.IsNullOrEmpty(receiveCCWBA))
               {
                  OfficeWordAPIUtil.AddEmptyParagraph(doc);
                  Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(
                     IL8NHelper._getstring(_category, "S400",
                        "We do not have a Business Associate Agreement with the eFax Service used to receive faxes."), 
                     Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, false, false, "ccw");
                  p.Add(infoAboutCCWRun);
                  doc.Body.Add(p);
                  OfficeWordAPIUtil.AddEmptyParagraph(doc);
                  OfficeWordAPIUtil.AddParagraph(doc, "Explanation: " + receiveCCWBA, Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                  OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                  OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), Independentsoft.Office.Word.HorizontalAlignmentType.Justified, false, false, false, "ccw", true);

               }
               else
               {
                  // This reuses S396, the same text as the sending case, so both subsections show
                  // identical wording when there is no agreement.
                  OfficeWordAPIUtil.AddEmptyParagraph(doc);
                  OfficeWordAPIUtil.AddParagraph(doc,
                     IL8NHelper._getstring(_category, "S396",
                        "We do not have a Business Associate Agreement with the eFax Service."),
                     Independentsoft.Office.Word.HorizontalAlignmentType.Justified, true, false, false, "red");
               }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
         }
      }
      #endregion
   }
}
