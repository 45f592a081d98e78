/*
 * Writes the PCI DSS 8.3 evidence section on multi-factor authentication for remote access into a
 * Word document. AddReportSection adds a bookmark, a heading and two bordered requirement and
 * guidance blocks. It then takes the pre-questionnaire and the user identification worksheet from
 * the surveys and splits the REMOTE_ACCESS answers into employee and third-party user id lists by
 * each topic's first tag. It writes a status paragraph chosen from the pre-questionnaire answer
 * and the employee count, then calls AddAccessTable once per list to append a table of those
 * users. Both methods share the caller's hasIssues and areMitigated flags by reference and only
 * ever raise hasIssues or clear areMitigated.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using Utility;

using Independentsoft.Office;
namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub
{
    /// <summary>
    /// Static-only class: it holds no per-call state besides the two string fields below and the
    /// caller's ref flags.
    /// </summary>
    class Section8_3
    {
        /// <summary>
        /// Key group passed to every IL8N.IL8NHelper._getstring call in this class, paired with
        /// keys S1 through S24.
        /// </summary>
        static string category = "Section8_3";
        static string Maincategory = "Evidence Report";

        #region MakeUpSections

        /// <summary>
        /// Builds a three-column table with one row per REMOTE_ACCESS topic that is answered YES
        /// and whose second tag is a user id in userIds, then appends it to the body. Row order
        /// follows the worksheet's topic order, not the order of userIds. A row is flagged red when
        /// the first follow-up's answer maps to &lt;None&gt;.
        /// </summary>
        public static void AddAccessTable(WordDocument doc, SQLite.Data.AssessmentData ad,
            List<int> userIds, Survey.Model.Survey userIdentificationWorksheet, ref Boolean hasIssues, ref Boolean areMitigated)
        {
            Table repTable = OfficeWordAPIUtil.BasicTable();
            // Column widths as percentages; the first three, used by the header and row cells, sum
            // to 100.
            int[] percent = { 34, 33, 33, 33 };

            Cell userCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S1", "User"),
                HorizontalAlignmentType.center, true, false, false, percent[0], alignment: "center");
            Cell systemComponentsCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S2", "System Components Accessed"),
                HorizontalAlignmentType.center, true, false, false, percent[1], alignment: "center");
            Cell affectedCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S3", "Multi-Factor Authentication Method"),
                HorizontalAlignmentType.center, true, false, false, percent[2], alignment: "center");

            var headerRow = new Row();
            headerRow.Add(userCell);
            headerRow.Add(systemComponentsCell);
            headerRow.Add(affectedCell);
            OfficeWordAPIUtil.AddHeaderRowToTable(repTable, headerRow, 0);
            OfficeWordAPIUtil.RowAddMargin(headerRow);

            // Walks the worksheet's REMOTE_ACCESS topics, follow-ups included. userIds only
            // decides which of them get rows, so a user id that appears on two YES topics gives
            // two rows.
            foreach (Topic t in SurveyHelper.GetTopicOrFollowupTopicWithId(userIdentificationWorksheet, "REMOTE_ACCESS"))
            {
                if (t.Response != null && t.Response.ToUpper() == "YES")
                {
                    // Tags[0] holds the category text and Tags[1] the user id. Topics with fewer
                    // than two tags are skipped.
                    if (t.Tags != null && t.Tags.Count > 1)
                    {
                        // Any exception inside this block is logged, and only that topic is
                        // skipped while earlier rows stay in the table. Examples are a non-numeric
                        // Tags[1], a missing choice or follow-up, or a null follow-up response.
                        try
                        {
                            int userId = Convert.ToInt32(t.Tags[1]);

                            if (userIds.Contains(userId))
                            {
                                User currentUser = ad.GetUserById(userId);
                                string domain = ad.GetDomainNameForUserId(userId);

                                // Accounts that NdHelper judges to be system accounts for this
                                // user name and domain are left out of the table without touching
                                // the flags.
                                if (NdHelper.IsSystemUser(currentUser.UserName, domain))
                                {
                                    continue;
                                }

                                // The first choice's first two follow-ups supply the row text:
                                // index 0 gives the answer normalised below, and index 1 is shown
                                // as given.
                                Topic systemComponentTopic = t.Choices[0].FollowUpTopics[0];
                                Topic systemComponentTopic2 = t.Choices[0].FollowUpTopics[1];

                                string multiFactorAuthResponse = systemComponentTopic2.Response;

                                string systemComponenetRes = systemComponentTopic.Response;
                                // Normalises the first follow-up's answer, ignoring case. "Other"
                                // with note "Token app" becomes "Other: Token app", and "Password
                                // Only" becomes "<None>". Other answers pass through unchanged.
                                if (systemComponenetRes.ToUpper() == "OTHER")
                                {
                                    systemComponenetRes = "Other: " + systemComponentTopic.Note;
                                }
                                else if (systemComponenetRes.ToUpper() == "PASSWORD ONLY")
                                {
                                    systemComponenetRes = "<None>";
                                }

                                Cell userNameCell = OfficeWordAPIUtil.CreateCell(domain + "\\" + currentUser.UserName, HorizontalAlignmentType.center,
                                    false, false, false, percent[0]);
                                Cell systemComponentsCell1 = OfficeWordAPIUtil.CreateCell(multiFactorAuthResponse, HorizontalAlignmentType.center,
                                    false, false, false, percent[1]);
                                Cell multiFactorAuthResponseCell = OfficeWordAPIUtil.CreateCell(systemComponenetRes, HorizontalAlignmentType.center,
                                    false, false, false, percent[2]);

                                var userRow = new Row();
                                userRow.Add(userNameCell);
                                userRow.Add(systemComponentsCell1);
                                userRow.Add(multiFactorAuthResponseCell);

                                OfficeWordAPIUtil.AddRowToTable(repTable, userRow, 1);

                                // Only a <None> value, which normally comes from "Password Only",
                                // marks an issue: the row text turns red, hasIssues is raised and
                                // areMitigated is cleared. Nothing here sets them back.
                                if (systemComponenetRes.ToUpper() == "<NONE>")
                                {
                                    OfficeWordAPIUtil.ColorRowText(userRow, "red");
                                    hasIssues = true;
                                    areMitigated = false;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log("Error adding rows: " + e);
                        }
                    }
                }
            }
            // The table is appended even when no topic qualified, which leaves a header-only
            // table.
            doc.Body.Add(repTable);
        }

        #endregion

        #region Requirement8.3
        /// <summary>
        /// The order of the writes fixes the section layout. It runs bookmark Section2.8.3,
        /// heading, the 8.3 block, the 8.3.2 block and the status paragraph. Then come the employee
        /// heading, caption and table, followed by the third-party heading, caption and table.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad, SecurityAssessment sa,
            ref Boolean hasIssues, ref Boolean areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.8.3", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S4", "2.8.3 Multi-Factor authentication requirement for remote network access by users"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // para2, para4, para6 and para8 stay empty and space out the texts inside the bordered
            // block.
            Paragraph para1 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" "
                + IL8N.IL8NHelper._getstring(category, "S5", "8.3"),
                IL8N.IL8NHelper._getstring(category, "S6", "Secure all individual non-console administrative access and all remote access to the CDE using multi-factor authentication."), Maincategory);
            Paragraph para2 = new Paragraph();

            Paragraph para3 = new Paragraph();
            Run noteRun = new Run(IL8N.IL8NHelper._getstring(category, "S18", "Note: "));
            noteRun.Bold = ExtendedBoolean.False;
            noteRun.Italic = ExtendedBoolean.False;
            para3.Add(noteRun);
            Run noteTextRun = new Run(IL8N.IL8NHelper._getstring(category, "S19", "Multi-factor authentication requires that a minimum of two of the three authentication methods (see Requirement 8.2 for descriptions of authentication methods) be used for authentication. Using one factor twice (for example, using two separate passwords) is not considered multi-factor authentication."));
            para3.Add(noteTextRun);

            Paragraph para4 = new Paragraph();
            Paragraph para5 = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8N.IL8NHelper._getstring(category, "S7", "Multi-factor authentication provides additional assurance that the individual attempting to gain access is who they claim to be. With multi-factor authentication, an attacker would need to compromise at least two different authentication mechanisms, increasing the difficulty of compromise and thus reducing the risk."), Maincategory);

            Paragraph para6 = new Paragraph();
            Paragraph para7 = new Paragraph();
            Run b7run = new Run(IL8N.IL8NHelper._getstring(category, "S20", "Multi-factor authentication is not required at both the system-level and application-level for a particular system component. Multi-factor authentication can be performed either upon authentication to the particular network or to the system component."));
            b7run.Italic = ExtendedBoolean.False;
            para7.Add(b7run);

            Paragraph para8 = new Paragraph();
            Paragraph para9 = new Paragraph();
            Run b9run = new Run(IL8N.IL8NHelper._getstring(category, "S21", "Examples of multi-factor technologies include but are not limited to remote authentication and dial-in service (RADIUS) with tokens; terminal access controller access control system (TACACS) with tokens; and other technologies that facilitate multi-factor authentication."));
            b9run.Italic = ExtendedBoolean.False;
            para9.Add(b9run);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { para1, para2, para3, para4, para5, para6, para7, para8, para9 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph para = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" "
                + IL8N.IL8NHelper._getstring(category, "S22", "8.3.2"),
                IL8N.IL8NHelper._getstring(category, "S23", "Incorporate multi-factor authentication for all remote network access (both user and administrator, and including third-party access for support or maintenance) originating from outside the entity's network."), Maincategory);
            Paragraph para10 = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8N.IL8NHelper._getstring(category, "S24", "This requirement is intended to apply to all personnel including general users, administrators, and third parties (for support or maintenance) with remote access to the network- where that remote access could lead to access to the CDE. If remote access is to an entity's network that has appropriate segmentation, such that remote users cannot access or impact the cardholder data environment, multi-factor authentication for remote access to that network would not be required. However, multi-factor authentication is required for any remote access to networks with access to the cardholder data environment, and is recommended for all remote access to the entity's networks."), Maincategory);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { para, para10 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // Only the first survey returned for each title is used. If none matches, the variable
            // stays null and is passed on as it is.
            Survey.Model.Survey preSq = null;
            Survey.Model.Survey userIdWorksheet = null;
            foreach (Survey.Model.Survey survey in SurveyHelper.GetSurveysWithTitle(surveys,
                PciConstants.TITLE_PRESQ))
            {
                preSq = survey;
                break;
            }

            foreach (Survey.Model.Survey survey in SurveyHelper.GetSurveysWithTitle(surveys,
                PciConstants.TITLE_USERIDWORKSHEET))
            {
                userIdWorksheet = survey;
                break;
            }
            // Set to true as soon as any REMOTE_ACCESS_CDE topic in the pre-questionnaire is
            // answered YES, in any case. The status paragraphs below are written only while it
            // stays false.
            Boolean allRemoteAccessToCdeDenied = false;
            List<int> remoteEmployees = new List<int>();
            List<int> remoteThirdPartyOrganizations = new List<int>();
            foreach (Topic t in SurveyHelper.GetTopicWithId(preSq, "REMOTE_ACCESS_CDE"))
            {
                if (t.Response.ToUpper() == "YES")
                {
                    allRemoteAccessToCdeDenied = true;
                    break;
                }
            }

            // Sorts the same REMOTE_ACCESS topics that AddAccessTable later reads into two id
            // lists by their first tag, ignoring case. Tag text containing EMPLOYEE goes to the
            // employee list; otherwise text containing VENDOR or THIRD PARTY goes to the
            // third-party list. Other tags join neither list. For example, tags ["Vendor Support",
            // "42"] put 42 in the third-party list.
            foreach (Topic t in SurveyHelper.GetTopicOrFollowupTopicWithId(userIdWorksheet, "REMOTE_ACCESS"))
            {
                if (t.Response != null && t.Response.ToUpper() == "YES")
                {
                    if (t.Tags != null && t.Tags.Count > 1)
                    {
                        try
                        {
                            // This local hides the static category field only inside the try
                            // block, so the _getstring calls after the loop still use the class's
                            // key group.
                            string category = t.Tags[0];
                            int userId = Convert.ToInt32(t.Tags[1]);
                            if (category.ToUpper().Contains("EMPLOYEE"))
                            {
                                remoteEmployees.Add(userId);
                            }
                            else if (category.ToUpper().Contains("VENDOR") || category.ToUpper().Contains("THIRD PARTY"))
                            {
                                remoteThirdPartyOrganizations.Add(userId);
                            }
                        }
                        catch (Exception e)
                        {
                            // A non-numeric id tag lands here. The topic then stays out of both
                            // lists, so it never reaches either table.
                            ReportLogger.Log("Error adding third party: " + e);
                        }
                    }
                }
            }

            // Only the employee list decides these two paragraphs; third-party accounts change
            // neither the text nor the flags here.
            if (!allRemoteAccessToCdeDenied && remoteEmployees.Count == 0)
            {
                //if there are no remote access to the networks and no remote access accounts
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8N.IL8NHelper._getstring(category, "S8", "There are no remote access accounts set up for our organization's personnel (i.e.  any employee user or administrator) to access any system components or applications within the Cardholder Data Environment from a remote location."),
                    HorizontalAlignmentType.center, true, false, false);
            }

            // When employees have remote access and the pre-questionnaire flag is false, a red
            // warning is written and the shared flags are set before any table row is checked.
            if (!allRemoteAccessToCdeDenied && remoteEmployees.Count > 0)
            {
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S9", "Although we believed that we require no remote access to the Cardholder Data Environment, some users were identified as having remote access."),
                    HorizontalAlignmentType.center, true, true, false, "red");
                doc.Body.Add(p);

                hasIssues = true;
                areMitigated = false;
            }


            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8N.IL8NHelper._getstring(category, "S10", "Remote Employee Access"),
                HorizontalAlignmentType.center, true, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The caption is built from three runs in one paragraph: plain text, the word RED in
            // red, then plain closing text, so the coloured word sits inline.
            Run run1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S11", "All employee account(s) that do not have multi-factor authentication configured and integrated within the remote login process, are listed in the table above in "), false, false, false);
            Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S12", "RED"), false, false, false, "red");
            Run run3 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S13", " text."), false, false, false);
            Paragraph paragraph = new Paragraph();
            paragraph.Add(run1);
            paragraph.Add(run2);
            paragraph.Add(run3);
            doc.Body.Add(paragraph);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The employee table gets rows only for employee ids that still have a YES
            // REMOTE_ACCESS topic. This call may further raise hasIssues and clear areMitigated.
            AddAccessTable(doc, ad, remoteEmployees, userIdWorksheet, ref hasIssues, ref areMitigated);


            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8N.IL8NHelper._getstring(category, "S14", "Remote Third-Party Access"),
                HorizontalAlignmentType.center, true, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Run run21 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S15", "All third-party account(s) that do not have multi-factor authentication configured and integrated within the remote login process, are listed in the table above in "), false, false, false);
            Run run22 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S16", "RED"), false, false, false, "red");
            Run run23 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S17", " text."), false, false, false);
            Paragraph paragraph2 = new Paragraph();
            paragraph2.Add(run21);
            paragraph2.Add(run22);
            paragraph2.Add(run23);
            doc.Body.Add(paragraph2);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The third-party table follows the same worksheet and flag rules; an empty list still
            // produces a header-only table.
            AddAccessTable(doc, ad, remoteThirdPartyOrganizations, userIdWorksheet, ref hasIssues, ref areMitigated);
        }

        #endregion

    }
}
