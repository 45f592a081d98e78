/*
 * Writes the PCI DSS 8.5 evidence section on group, shared and generic IDs into a Word document.
 * AddReportSection adds bookmark Section2.8.4, a heading and a bordered requirement block, then
 * looks up the compensating controls worksheet. When that worksheet holds GENERIC topics, it
 * writes a red notice and a five-column table of the accounts they name, resolved through the
 * assessment data. When it holds none, it writes a "no generic logins" line; without the worksheet
 * it writes nothing more. The caller's hasIssues and areMitigated flags are passed by reference
 * and are only raised or cleared here.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub
{
    class Section8_5
    {
        /// <summary>
        /// Key group for every _getstring call in this class, with keys S1 through S15.
        /// </summary>
        static string category = "Section8_5";
        static string Maincategory = "Evidence Report";

        #region Requirement8.5

        /// <summary>
        /// The surveys list is searched only for the compensating controls worksheet; ad turns the
        /// user ids in topic tags into user records.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad, ref Boolean hasIssues, ref Boolean areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.8.4", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S1", "2.8.4 Group, shared, and Generic IDs prohibition policy"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            Paragraph para1 = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" "
                + IL8N.IL8NHelper._getstring(category, "S2", "8.5"),
                IL8N.IL8NHelper._getstring(category, "S3", "Do not use group, shared, or generic IDs, passwords, or other authentication methods as follows:"), Maincategory);
            // para2 and para6 stay empty and space the bullet lines and the guidance inside the
            // bordered block.
            Paragraph para2 = new Paragraph();
            Paragraph para3 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S4", "* Generic user IDs are disabled or removed."),
                HorizontalAlignmentType.center, false, false, false);
            Paragraph para4 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S5", "* Shared user IDs do not exist for system administration and other critical functions."),
                HorizontalAlignmentType.center, false, false, false);
            Paragraph para5 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S6", "* Shared and generic user IDs are not used to administer any system components."),
                HorizontalAlignmentType.center, false, false, false);
            Paragraph para6 = new Paragraph();
            Paragraph para7 = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8N.IL8NHelper._getstring(category, "S7", "If multiple users share the same authentication credentials (for example, user account and password), it becomes impossible to trace system access and activities to an individual. This in turn prevents an entity from assigning accountability for, or having effective logging of, an individual's actions, since a given action could have been performed by anyone in the group that has knowledge of the authentication credentials."), Maincategory);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { para1, para2, para3, para4, para5, para6, para7 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // This can yield null, which is checked next. In that case the section ends after the
            // bordered block with no result text at all.
            Survey.Model.Survey compensatoryWorksheet =
                        SurveyHelper.GetFirstSurveyWithTitle(surveys,
                        PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);

            if (compensatoryWorksheet != null)
            {
                List<Topic> generics = SurveyHelper.GetTopicWithId(compensatoryWorksheet, "GENERIC");

                // generics.Count counts topics, not listed users. Topics that are later skipped
                // for unknown or system users still send control here, so the table can end up
                // with only its header.
                if (generics.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    Paragraph para11 = new Paragraph();
                    Run run11 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S8", "Potential Generic Accounts found"), true, true, true, "red");
                    para11.Add(run11);
                    doc.Body.Add(para11);

                    Paragraph para12 = OfficeWordAPIUtil.CreateParagraph(
                        IL8N.IL8NHelper._getstring(category, "S9", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the CDE.  If access is deemed inappropriate, further action should be taken to ensure the situation is remediated.  "),
                        HorizontalAlignmentType.center, true, true, false, "red");
                    doc.Body.Add(para12);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    Table repTable = OfficeWordAPIUtil.BasicTable();

                    // Five equal columns of 20 percent each, summing to 100.
                    int[] percent = { 20, 20, 20, 20, 20 };

                    Cell accountCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S10", "Generic Account"), HorizontalAlignmentType.center, true, false, false, percent[0], alignment: "center");
                    Cell firstNameCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S11", "First Name"), HorizontalAlignmentType.center, true, false, false, percent[1], alignment: "center");
                    Cell lastNameCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S12", "Last Name"), HorizontalAlignmentType.center, true, false, false, percent[2], alignment: "center");
                    Cell computerCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S13", "Computer"), HorizontalAlignmentType.center, true, false, false, percent[3], alignment: "center");
                    Cell ipCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S14", "IP Address"), HorizontalAlignmentType.center, true, false, false, percent[4], alignment: "center");

                    var headerRow = new Row();
                    headerRow.Add(accountCell);
                    headerRow.Add(firstNameCell);
                    headerRow.Add(lastNameCell);
                    headerRow.Add(computerCell);
                    headerRow.Add(ipCell);
                    OfficeWordAPIUtil.AddHeaderRowToTable(repTable, headerRow, 0);
                    OfficeWordAPIUtil.RowAddMargin(headerRow);

                    // tags[0] carries the user id; topics with an empty tag list are passed over
                    // without a row.
                    foreach (Topic t in generics)
                    {
                        List<string> tags = t.Tags;
                        if (tags.Count > 0)
                        {
                            int userId = Convert.ToInt32(tags[0]);
                            User user = ad.GetUserById(userId);
                            // Ids that the assessment data cannot resolve to a user are skipped
                            // with no row and no flag change.
                            if (user == null)
                            {
                                continue;
                            }

                            // The system-user check here passes an empty domain, unlike the 8.3
                            // table, which passes the user's domain.
                            if (NetworkDetectiveHelper.NdHelper.IsSystemUser(user.UserName, ""))
                            {
                                continue;
                            }

                            string firstName = string.Empty;
                            string lastName = string.Empty;
                            // DisplayName is split on single spaces. "First Middle Last" gives
                            // first name "First" and last name "Last", and middle parts are
                            // dropped. A one-word name fills only the first name. String.Split
                            // always returns at least one element, so an empty display name gives
                            // an empty first name and the length-0 case never arises.
                            String[] splitName = user.DisplayName.Split(' ');

                            if (splitName.Length > 1)
                            {
                                firstName = splitName[0];
                                lastName = splitName[splitName.Length - 1];
                            }
                            else if (splitName.Length == 1)
                            {
                                firstName = splitName[0];
                            }

                            Cell accountCell1 = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.center, false, false, false, percent[0]);
                            Cell firstNameCell1 = OfficeWordAPIUtil.CreateCell(firstName, HorizontalAlignmentType.center, false, false, false, percent[1]);
                            Cell lastNameCell1 = OfficeWordAPIUtil.CreateCell(lastName, HorizontalAlignmentType.center, false, false, false, percent[2]);
                            // The Computer and IP Address cells are written empty in every row.
                            Cell computerCell1 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.center, false, false, false, percent[3]);
                            Cell ipCell1 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.center, false, false, false, percent[4]);

                            var accountRow = new Row();
                            accountRow.Add(accountCell1);
                            accountRow.Add(firstNameCell1);
                            accountRow.Add(lastNameCell1);
                            accountRow.Add(computerCell1);
                            accountRow.Add(ipCell1);

                            OfficeWordAPIUtil.AddRowToTable(repTable, accountRow, 1);

                            // A null or empty response on the GENERIC topic turns the row red; a
                            // row with any response keeps its normal colour.
                            if (string.IsNullOrEmpty(t.Response))
                            {
                                OfficeWordAPIUtil.ColorRowText(accountRow, "red");
                            }

                            // Every listed account raises hasIssues whatever its response.
                            // areMitigated is ANDed with "has a response", so one row without a
                            // response clears it and later rows cannot restore it. For example,
                            // responses "Approved" and "" leave areMitigated false.
                            hasIssues = true;
                            areMitigated = areMitigated && (!string.IsNullOrEmpty(t.Response));
                        }
                    }
                    // Appended once after the loop, holding only the rows that passed both skip
                    // checks.
                    doc.Body.Add(repTable);
                } else
                {
                    OfficeWordAPIUtil.AddParagraph(doc,
                        IL8N.IL8NHelper._getstring(category, "S15", "No generic logins were noted."),
                        HorizontalAlignmentType.center, true, false, false);
                }
            }
        }
        #endregion 
    }
}
