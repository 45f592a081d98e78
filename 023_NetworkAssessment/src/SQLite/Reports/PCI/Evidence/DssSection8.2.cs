/*
 * Writes the PCI DSS requirement 8.3 and 8.5 evidence subsections into the Word document from
 * survey answers and assessment user data. DssSection8_3.AddReportSection appends a bordered block
 * quoting requirement 8.3. It then reads the pre-questionnaire's REMOTE_ACCESS_CDE answer and the
 * user identification worksheet's REMOTE_ACCESS answers, sorting remote users into employee and
 * third-party id lists by their first tag. AddAccessTable is called once per list; each call
 * rescans the worksheet and emits rows only for users in the list it was given. DssSection8_5
 * quotes requirement 8.5 and tabulates GENERIC topics from the compensating controls worksheet,
 * looking each account up in the assessment data.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.SQLite.Reports.PCI.Evidence.DssSection8_3;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    internal class DssSection8_3
    {
        /// <summary>
        /// Body text uses this field, while section headings use PciEvidence._defaultFontName, so
        /// changing one does not change the other.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Builds one three-column table of remote users. A row is produced only for a worksheet
        /// REMOTE_ACCESS answer of YES (any case) with at least two tags, whose second tag parses
        /// to an id in userIds. The whole worksheet is walked on each call, so the employee and
        /// third-party tables differ only by the id list, and a user answered twice yields two
        /// rows. The table is styled and appended even when no row qualifies, leaving only the
        /// header.
        /// </summary>
        public static void AddAccessTable(Independentsoft.Office.Word.WordDocument doc, AssessmentData ad, List<int> userIds, Survey.Model.Survey userIdentificationWorksheet)
        {

            var table = new Independentsoft.Office.Word.Tables.Table();
            table.BorderStyle = Independentsoft.Office.Word.StandardBorderStyle.Grid4_Accent1;

            var headerPercentages = new[]
            {
                34,33,33,33,                          //Table Data Columns
                };
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);
            table.Layout = Independentsoft.Office.Word.Tables.TableLayout.Autofit;
            // The data rows below reuse the same width array and alignments as this header row, so
            // the columns line up.
            OfficeApiUtil.AddRowToTable(table,
                new[] { "User", "System Components Accessed", "Multi-Factor Authentication Method" },
                new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Left },
                _defaultFontName, 22, false, false, headerPercentages, Independentsoft.Office.Word.ShadingPattern.Clear);

            //Find remote access questions for users
            var remote_access_users = SurveyHelper.GetTopicOrFollowupTopicWithId(userIdentificationWorksheet, "REMOTE_ACCESS");
            foreach (Topic answer in remote_access_users)
            {
                // Tags[1] holds the user id; the count check keeps that index in range.
                if (answer.Response != null && answer.Response.ToUpper() == "YES" && answer.Tags != null && answer.Tags.Count > 1)
                {
                    // Anything thrown while building the row is logged, and that user is left out
                    // while the loop moves to the next answer. This covers a non-numeric id from
                    // Convert.ToInt32, missing choices or follow-up topics, and a null response or
                    // user.
                    try
                    {
                        int user_id = Convert.ToInt32(answer.Tags[1]);
                        if (userIds.Contains(user_id))
                        {
                            User user = ad.GetUserById(user_id);
                            string domain = ad.GetDomainNameForUserId(user_id);
                            // The layout is positional. The first follow-up of the first choice
                            // holds the authentication method and the second holds the systems
                            // accessed, so reordering those follow-ups would swap the columns.
                            Topic accessQuestion = answer.Choices[0].FollowUpTopics[0];
                            Topic systemsQuestion = answer.Choices[0].FollowUpTopics[1];
                            string systems = systemsQuestion.Response;
                            string auth_method = accessQuestion.Response;
                            // Two responses are rewritten: "Other" becomes "Other: " plus the
                            // note, and "Password only" becomes "<None>". For example, a user who
                            // answered Password only shows <None> and is coloured red below. Every
                            // other method is shown as answered.
                            if (auth_method.ToUpper() == "OTHER")
                            {
                                auth_method = "Other: " + accessQuestion.Note;
                            }
                            else if (auth_method.ToUpper() == "PASSWORD ONLY")
                            {
                                auth_method = "<None>";
                            }
                            var row = OfficeApiUtil.AddRowToTable(table,
                                    new[] { $"{domain}\\{user.UserName}", systems, auth_method },
                                    new[] { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Left },
                                    _defaultFontName, 22, false, false, headerPercentages, Independentsoft.Office.Word.ShadingPattern.Clear);
                            // This compares against the rewritten password-only value
                            // case-insensitively, so only users without a second factor are turned
                            // red.
                            if (auth_method.ToUpper() == "<NONE>")
                            {
                                OfficeApiUtil.SetRowTextColor(row, "red");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error adding table: " + e);
                    }
                }

            }

            // Styling is applied once all rows exist, just before the table is appended.
            PciEvidence.ApplyBlueTableStyle(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Appends the requirement 8.3 content in this order: a bordered quotation block, the 8.3.2
        /// requirement and guidance, a status statement, the employee remote access table, then the
        /// third-party table.
        /// </summary>
        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa)
        {
            OfficeApiUtil.AddBookmark("Section2.8.3", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.3 Multi-Factor authentication requirement for remote network access by users", "Heading31", PciEvidence._defaultFontName);

            var pciDssReq8_3Paragraph = OfficeApiUtil.GetPCiDssRequirementParagraph("8.3", "Secure all individual non-console administrative access and all remote access to the CDE using multi-factor authentication.", _defaultFontName, 22);
            // The empty paragraphs created here serve as blank-line spacers inside the bordered
            // block. The list order passed below fixes the order on the page.
            var spaceBeforeNote = new Independentsoft.Office.Word.Paragraph();
            var noteParagraph = new Independentsoft.Office.Word.Paragraph();
            var noteLabelRun = new Independentsoft.Office.Word.Run("Note: ");
            noteLabelRun.Bold = Independentsoft.Office.ExtendedBoolean.True;
            noteLabelRun.Italic = Independentsoft.Office.ExtendedBoolean.True;
            noteParagraph.Add(noteLabelRun);
            var noteTextRun = new Independentsoft.Office.Word.Run("Multi-factor authentication requires that a minimum of two of the three authentication methods (see Requirement 8.2 for descriptions of authentication methods) be used for authentication. Using one factor twice (for example, using two separate passwords) is not considered multi-factor authentication.");
            noteParagraph.Add(noteTextRun);

            var spaceBeforeGuidance = new Independentsoft.Office.Word.Paragraph();
            var guidance8_3 = OfficeApiUtil.GetPCiDssGuidanceParagraph("Multi-factor authentication provides additional assurance that the individual attempting to gain access is who they claim to be. With multi-factor authentication, an attacker would need to compromise at least two different authentication mechanisms, increasing the difficulty of compromise and thus reducing the risk.", _defaultFontName, 22);

            var spaceBeforeLevelNote = new Independentsoft.Office.Word.Paragraph();
            var levelNoteParagraph = new Independentsoft.Office.Word.Paragraph();
            var levelNoteRun = new Independentsoft.Office.Word.Run("Multi-factor authentication is not required at both the system-level and application-level for a particular system component. Multi-factor authentication can be performed either upon authentication to the particular network or to the system component.");
            levelNoteRun.Italic = Independentsoft.Office.ExtendedBoolean.True;
            levelNoteParagraph.Add(levelNoteRun);

            var spaceBeforeExamples = new Independentsoft.Office.Word.Paragraph();
            var examplesParagraph = new Independentsoft.Office.Word.Paragraph();
            var examplesRun = new Independentsoft.Office.Word.Run("Examples of multi-factor technologies include but are not limited to remote authentication and dial-in service (RADIUS) with tokens; terminal access controller access control system (TACACS) with tokens; and other technologies that facilitate multi-factor authentication.");
            examplesRun.Italic = Independentsoft.Office.ExtendedBoolean.True;
            examplesParagraph.Add(examplesRun);

            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>()
                {
                    pciDssReq8_3Paragraph,
                    spaceBeforeNote,
                    noteParagraph,
                    spaceBeforeGuidance,
                    guidance8_3,
                    spaceBeforeLevelNote,
                    levelNoteParagraph,
                    spaceBeforeExamples,
                    examplesParagraph
                });

            OfficeApiUtil.AddEmptyParagraph(doc);

            var pciDssReq8_3_2Paragraph = OfficeApiUtil.GetPCiDssRequirementParagraph("8.3.2", "Incorporate multi-factor authentication for all remote network access (both user and administrator, and including third-party access for support or maintenance) originating from outside the entity's network.", _defaultFontName, 22);
            doc.Body.Add(pciDssReq8_3_2Paragraph);

            OfficeApiUtil.AddEmptyParagraph(doc);

            var guidance8_3_2 = OfficeApiUtil.GetPCiDssGuidanceParagraph("This requirement is intended to apply to all personnel including general users, administrators, and third parties (for support or maintenance) with remote access to the network- where that remote access could lead to access to the CDE. If remote access is to an entity's network that has appropriate segmentation, such that remote users cannot access or impact the cardholder data environment, multi-factor authentication for remote access to that network would not be required. However, multi-factor authentication is required for any remote access to networks with access to the cardholder data environment, and is recommended for all remote access to the entity's networks.", _defaultFontName, 22);
            doc.Body.Add(guidance8_3_2);

            // Only the first survey with each title is used, and both variables stay null when
            // none matches.
            Survey.Model.Survey presq = null;
            Survey.Model.Survey userIdWorksheet = null;

            foreach (Survey.Model.Survey survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ))
            {
                presq = survey;
                break;
            }

            foreach (Survey.Model.Survey survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                userIdWorksheet = survey;
                break;
            }

            bool hasRemoteCdeAccess = false;
            var employeeIds = new List<int>();
            var thirdPartyIds = new List<int>();

            // hasRemoteCdeAccess becomes true on the first YES (any case) and the scan stops
            // there. It stays false when no such topic exists.
            foreach (Topic answer in SurveyHelper.GetTopicWithId(presq, "REMOTE_ACCESS_CDE"))
            {
                if (answer.Response.ToUpper() == "YES")
                {
                    hasRemoteCdeAccess = true;
                    break;
                }
            }

            //Sort remote access users into employees and third parties
            foreach (Topic answer in SurveyHelper.GetTopicOrFollowupTopicWithId(userIdWorksheet, "REMOTE_ACCESS"))
            {
                // These are the same conditions AddAccessTable applies, so the id lists and the
                // table rows come from the same answers.
                if (answer.Response != null && answer.Response.ToUpper() == "YES" && answer.Tags != null && answer.Tags.Count > 1)
                {
                    // A non-numeric second tag makes Convert.ToInt32 throw. The empty catch drops
                    // that answer without logging, unlike AddAccessTable.
                    try
                    {
                        // The first tag decides the type, checked case-insensitively. A type
                        // containing EMPLOYEE goes to employees; otherwise one containing VENDOR
                        // or THIRD PARTY goes to third parties. EMPLOYEE is tested first, so a
                        // type mentioning both lands with employees. Any other type appears in
                        // neither table.
                        string userType = answer.Tags[0];
                        int user_id = Convert.ToInt32(answer.Tags[1]);
                        if (userType.ToUpper().Contains("EMPLOYEE"))
                        {
                            employeeIds.Add(user_id);
                        }
                        else if (userType.ToUpper().Contains("VENDOR") || userType.ToUpper().Contains("THIRD PARTY"))
                        {
                            thirdPartyIds.Add(user_id);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // The status statement depends only on the CDE answer and the employee count. No CDE
            // access and no employees gives the plain statement; no CDE access with employees
            // gives the red warning. When CDE access was answered YES, neither is written, and
            // third-party ids never affect the choice.
            if (!hasRemoteCdeAccess && employeeIds.Count == 0)
            {
                OfficeApiUtil.AddParagraph(doc, "There are no remote access accounts set up for our organization's personnel (i.e.  any employee user or administrator) to access any system components or applications within the Cardholder Data Environment from a remote location.", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);
            }

            if (!hasRemoteCdeAccess && employeeIds.Count > 0)
            {
                OfficeApiUtil.AddParagraph(doc, "Although we believed that we require no remote access to the Cardholder Data Environment, some users were identified as having remote access.", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, true, true, new Independentsoft.Office.Word.Color(System.Drawing.Color.Red));
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            OfficeApiUtil.AddParagraph(doc, "Remote Employee Access", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, true);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // The sentence is split into three runs so that only the word RED takes the red
            // colour.
            var employeeRun1 = OfficeApiUtil.CreateRun("All employee account(s) that do not have multi-factor authentication configured and integrated within the remote login process, are listed in the table above in ", _defaultFontName, 22, false, false);
            var employeeRun2 = OfficeApiUtil.CreateRun("RED", _defaultFontName, 22, false, false, false, new Independentsoft.Office.Word.Color(System.Drawing.Color.Red));
            var employeeRun3 = OfficeApiUtil.CreateRun(" text.", _defaultFontName, 22, false, false);
            var employeeParagraph = new Independentsoft.Office.Word.Paragraph();
            employeeParagraph.Add(employeeRun1);
            employeeParagraph.Add(employeeRun2);
            employeeParagraph.Add(employeeRun3);
            doc.Body.Add(employeeParagraph);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // The employee table comes first and the third-party table after it; both read the
            // same worksheet.
            AddAccessTable(doc, ad, employeeIds, userIdWorksheet);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            OfficeApiUtil.AddParagraph(doc, "Remote Third-Party Access", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, true);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            var thirdPartyRun1 = OfficeApiUtil.CreateRun("All third-party account(s) that do not have multi-factor authentication configured and integrated within the remote login process, are listed in the table above in ", _defaultFontName, 22, false, false);
            var thirdPartyRun2 = OfficeApiUtil.CreateRun("RED", _defaultFontName, 22, false, false, false, new Independentsoft.Office.Word.Color(System.Drawing.Color.Red));
            var thirdPartyRun3 = OfficeApiUtil.CreateRun(" text.", _defaultFontName, 22, false, false);
            var thirdPartyParagraph = new Independentsoft.Office.Word.Paragraph();
            thirdPartyParagraph.Add(thirdPartyRun1);
            thirdPartyParagraph.Add(thirdPartyRun2);
            thirdPartyParagraph.Add(thirdPartyRun3);
            doc.Body.Add(thirdPartyParagraph);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            AddAccessTable(doc, ad, thirdPartyIds, userIdWorksheet);
        }
    }

    internal class DssSection8_5
    {
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Appends the requirement 8.5 content under bookmark Section2.8.4: a bordered block
        /// quoting the requirement, its three bullet points and guidance, then findings from the
        /// compensating controls worksheet. When that worksheet is absent, nothing follows the
        /// block, not even the no-generic-logins line.
        /// </summary>
        public static void AddReportSection(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            OfficeApiUtil.AddBookmark("Section2.8.4", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.4 Group, shared, and Generic IDs prohibition policy", "Heading41", PciEvidence._defaultFontName);

            var pciDssReq8Paragraph = OfficeApiUtil.GetPCiDssRequirementParagraph("8.5", $"Do not use group, shared, or generic IDs, passwords, or other authentication methods as follows:", _defaultFontName, 22);
            var spaceBeforeParagraphs = new Independentsoft.Office.Word.Paragraph();
            var noteParagraph8_5_1 = OfficeApiUtil.CreateParagraph($"*  Generic user IDs are disabled or removed.", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            var noteParagraph8_5_2 = OfficeApiUtil.CreateParagraph($"*  Shared user IDs do not exist for system administration and other critical functions.", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            var noteParagraph8_5_3 = OfficeApiUtil.CreateParagraph($"*  Shared and generic user IDs are not used to administer any system components.", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

            var spaceBeforeGuidance = new Independentsoft.Office.Word.Paragraph();
            // This guidance uses PciEvidence's font name, while the other paragraphs here use this
            // class's own field.
            var guidance8_5 = OfficeApiUtil.GetPCiDssGuidanceParagraph("If multiple users share the same authentication credentials (for example, user account and password), it becomes impossible to trace system access and activities to an individual. This in turn prevents an entity from assigning accountability for, or having effective logging of, an individual's actions, since a given action could have been performed by anyone in the group that has knowledge of the authentication credentials.", PciEvidence._defaultFontName, 22);

            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>()
                {
                    pciDssReq8Paragraph,
                    spaceBeforeParagraphs,
                    noteParagraph8_5_1,
                    noteParagraph8_5_2,
                    noteParagraph8_5_3,
                    spaceBeforeGuidance,
                    guidance8_5
                });

            OfficeApiUtil.AddEmptyParagraph(doc);

            var compCtrlSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            if (compCtrlSurvey != null)
            {
                // Each GENERIC topic is one potential generic login. A non-empty result switches
                // to the red findings layout with a table; otherwise the single no-generic-logins
                // line is written.
                var genericAccounts = SurveyHelper.GetTopicWithId(compCtrlSurvey, "GENERIC");
                if (genericAccounts.Count > 0)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    var noGenericUsersParagraph = new Independentsoft.Office.Word.Paragraph();
                    var noGenericUsersRun = OfficeApiUtil.CreateRun($"Potential Generic Accounts found", _defaultFontName, 22, true, true, true);
                    noGenericUsersRun.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                    noGenericUsersParagraph.Add(noGenericUsersRun);
                    doc.Body.Add(noGenericUsersParagraph);
                    OfficeApiUtil.AddParagraph(doc, "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the CDE.  If access is deemed inappropriate, further action should be taken to ensure the situation is remediated.  ", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, true, true, new Independentsoft.Office.Word.Color("red"));
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);

                    var table = new Independentsoft.Office.Word.Tables.Table();
                    table.BorderStyle = Independentsoft.Office.Word.StandardBorderStyle.Grid4_Accent1;

                    var headerPercentages = new[]
                    {
                    20,20,20,20,20
                    };
                    table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
                    table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
                    table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);
                    table.Layout = Independentsoft.Office.Word.Tables.TableLayout.Autofit;
                    // This header overload takes one alignment for all five cells, and each column
                    // is given 20% of the width.
                    OfficeApiUtil.AddRowToTable(table,
                        new[] { "Generic Account", "First Name", "Last Name", "Computer", "IP Address" },
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        _defaultFontName, 22, true, false, headerPercentages, Independentsoft.Office.Word.ShadingPattern.Clear);

                    foreach (Topic generic in genericAccounts)
                    {
                        //Multiple 'generic logins' can exist in the same section
                        var tags = generic.Tags;
                        // Topics without tags are skipped. The first tag is read as the user id,
                        // and a user the assessment data cannot find is skipped too, so the table
                        // can end with only its header.
                        if (tags.Count > 0)
                        {
                            int id = Convert.ToInt32(tags[0]);
                            User user = ad.GetUserById(id);
                            if (user == null)
                            {
                                continue;
                            }
                            string first_name = string.Empty;
                            string last_name = string.Empty;
                            // The display name is split on single spaces. The first word becomes
                            // the first name and the last word the last name, with middle words
                            // dropped: "A B C" gives A and C. A single word fills only the first
                            // name. Repeated spaces leave empty entries, so a trailing space gives
                            // an empty last name.
                            var names = user.DisplayName.Split(' ');
                            if (names.Length > 1)
                            {
                                first_name = names[0];
                                last_name = names[names.Length - 1];
                            }
                            else if (names.Length == 1)
                            {
                                first_name = names[0];
                            }
                            // Data rows use font size 18, against the header's 22.
                            var row = OfficeApiUtil.AddRowToTable(table,
                                    new[] { $"{user.UserName}", $"{first_name}", $"{last_name}", "", "" },
                                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                                    _defaultFontName, 18, false, true, headerPercentages, Independentsoft.Office.Word.ShadingPattern.Clear);
                            // A generic account whose topic has no response (null or empty) is
                            // coloured red.
                            if (string.IsNullOrEmpty(generic.Response))
                            {
                                OfficeApiUtil.SetRowTextColor(row, "red");
                            }
                        }
                    }

                    // Styling is applied after the last row, then the table is appended.
                    PciEvidence.ApplyBlueTableStyle(table);
                    doc.Body.Add(table);
                }
                else
                {
                    OfficeApiUtil.AddParagraph(doc, "No generic logins were noted.", Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);
                }

            }

        }

    }
}
