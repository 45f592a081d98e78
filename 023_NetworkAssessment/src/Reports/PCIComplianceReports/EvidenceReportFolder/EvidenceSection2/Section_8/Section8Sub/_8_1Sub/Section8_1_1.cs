using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using System.Collections.Generic;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using System;
using NetworkAssessment.IL8N;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub._8_1Sub
{
    class Section8_1_1
    {
        /// <summary>
        /// Key group for every IL8NHelper lookup in this class; changing it changes the key under
        /// which all of the S1 to S20 strings are looked up.
        /// </summary>
        private static string category = "Section8_1_1";

        /// <summary>
        /// Passed to the requirement and guidance paragraph builders with each of those paragraphs.
        /// </summary>
        private static string Maincategory = "Evidence Report";

        /// <summary>
        /// The two ref flags only ever move one way here: hasIssues can only be set to true and
        /// areMitigated can only be turned false. Their final values therefore depend on what the
        /// caller passed in. For that reason the same variables can be threaded through several
        /// sections in a row.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.8.1.1",doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.8.1.1 - Unique User Identification"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            // The leading space is concatenated in front of the translated requirement number, so
            // it stays even when a translation is used.
            Independentsoft.Office.Word.Paragraph requirementText = OfficeWordAPIUtil.GetPCiDssRequirementParagraph
                (" " + IL8NHelper._getstring(category, "S2", "8.1.1"), IL8NHelper._getstring(category, "S3", "Assign all users a unique ID before allowing them to access system components or cardholder data."), Maincategory);

            // This empty paragraph separates the requirement from the guidance inside the bordered
            // block.
            Independentsoft.Office.Word.Paragraph nullParagraph = new Independentsoft.Office.Word.Paragraph();

            Independentsoft.Office.Word.Paragraph text1 = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph
                (IL8NHelper._getstring(category, "S4", "By ensuring each user is uniquely identified- instead of using one ID for several employees- an organization can maintain individual responsibility for actions and an effective audit trail per employee. This will help speed issue resolution and containment when misuse or malicious intent occurs."), Maincategory);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Independentsoft.Office.Word.Paragraph>() { requirementText, nullParagraph, text1 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "We employ the use of Windows Authenticated users as a means for unique user identification."), HorizontalAlignmentType.Left);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // These seven runs form one sentence. Only the three report names are created with the
            // second and third flags set, so only they are styled differently from the connecting
            // text and punctuation.
            Independentsoft.Office.Word.Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S6", "As part our regular review of system activity, we validate the list of current users and identify former employees and third parties who may still have access. This review involves looking at audit logs, access reports, and reviewing security incident tracking reports. During the review, generic accounts logins are also identified for further investigation. See the"), false, false, false);
            Independentsoft.Office.Word.Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S7", "User Identification Worksheet"), false, true, true);
            Independentsoft.Office.Word.Run run2a = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S8", ","), false, false, false);
            Independentsoft.Office.Word.Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S9", "User Behavior Analysis"), false, true, true);
            Independentsoft.Office.Word.Run run4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S10", ", and "), false, false, false);
            Independentsoft.Office.Word.Run run5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S11", "Login History by Computer Report"), false, true, true);
            Independentsoft.Office.Word.Run run5a = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", "."), false, false, false);

            // The runs are added in order, giving "...See the X, Y, and Z." The paragraph is then
            // appended straight to doc.Body rather than through a helper.
            Independentsoft.Office.Word.Paragraph p2 = new Independentsoft.Office.Word.Paragraph();
            p2.Add(run1);
            p2.Add(run2);
            p2.Add(run2a);
            p2.Add(run3);
            p2.Add(run4);
            p2.Add(run5);
            p2.Add(run5a);
            doc.Body.Add(p2);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Only the first matching worksheet survey is used, because the loop breaks after its
            // first item. When there is none, the section ends after the narrative text.
            NetworkAssessment.Survey.Model.Survey cont = null;
            foreach (var survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET))
            {
                cont = survey;
                break;
            }
            if (cont != null)
            {
                // Topics with id GENERIC are collected, and generic1 keeps only those whose Name
                // IsSystemUser does not flag.
                var generic = SurveyHelper.GetTopicWithId(cont, "GENERIC");
                var generic1 = new List<Topic>();

                foreach (var g in generic)
                {
                    if (NetworkDetectiveHelper.NdHelper.IsSystemUser(g.Name, "") == true) continue;
                    generic1.Add(g);
                }
                // Records whether at least one data row was written to the table; it decides
                // whether the closing "no generic accounts" sentence is added.
                bool topicPlaced = false;
                // The red warning, the explanation and the table appear only when at least one
                // non-system topic remains.
                if (generic1.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    Independentsoft.Office.Word.Paragraph p3 = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run run1b = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S13", "Potential Generic Accounts found"), true, true, true, "red");
                    p3.Add(run1b);
                    doc.Body.Add(p3);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the CDE.  If access is deemed inappropriate, further action should be taken to ensure the situation is remediated.  "), HorizontalAlignmentType.Left, true, true, false, "red");
                    doc.Body.Add(p);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    Table table = OfficeWordAPIUtil.BasicTable();

                    // Five equal widths, used by index for the header cell and the data cell of
                    // each column.
                    int[] widths = new[] { 20, 20, 20, 20, 20 };

                    Cell HeaderCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Generic Account"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
                    Cell HeaderCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "First Name"), HorizontalAlignmentType.Left, true, false, false, widths[1], "center");
                    Cell HeaderCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Last Name"), HorizontalAlignmentType.Left, true, false, false, widths[2], "center");
                    Cell HeaderCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Computer"), HorizontalAlignmentType.Left, true, false, false, widths[3], "center");
                    Cell HeaderCell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "IP Address"), HorizontalAlignmentType.Left, true, false, false, widths[4], "center");

                    Row HeaderRow = new Row();
                    HeaderRow.Add(HeaderCell1);
                    HeaderRow.Add(HeaderCell2);
                    HeaderRow.Add(HeaderCell3);
                    HeaderRow.Add(HeaderCell4);
                    HeaderRow.Add(HeaderCell5);

                    // The header row goes in at position 0 before any data rows are added, and the
                    // margin is applied to it afterwards.
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, HeaderRow, 0);
                    OfficeWordAPIUtil.RowAddMargin(HeaderRow);

                    foreach (Topic g in generic1)
                    {
                        var Tags = g.Tags;
                        // A topic with no tags is skipped entirely: it produces no row and does
                        // not touch either flag.
                        if (Tags.Count > 0)
                        {
                            // The first tag is converted to the integer id used for both the user
                            // lookup and the local-account lookup.
                            var user_id = Convert.ToInt32(Tags[0]);
                            var user = ad.GetUserById(user_id);
                            // An id with no matching user is skipped without marking an issue.
                            if (user == null) continue;

                            var cname = "";
                            var caddress = "";
                            // When a local account has the same id, its FullName and Name replace
                            // the user's names, and its computer supplies the name and IP columns.
                            // Otherwise those two columns stay empty.
                            var local_account = ad.GetLocalAccountById(user_id);
                            if (local_account != null)
                            {
                                // A disabled local account is skipped before any flag is changed,
                                // so it counts neither as an issue nor as unmitigated.
                                if (local_account.Disabled == true) continue;
                                user = new User() { DisplayName = local_account.FullName, UserName = local_account.Name };
                                var computer = ad.GetComputerDetails(local_account.ComputerId, AssessmentData.ComputerParts.Base);
                                cname = computer.Name;
                                caddress = computer.IpAddresses;
                            }

                            var fname = string.Empty;
                            var lname = string.Empty;


                            // For example, "Jane Q Doe" gives first name "Jane" and last name
                            // "Doe", because the middle parts are dropped. A single word such as
                            // "scanner" gives first name "scanner" and an empty last name.
                            var splits = user.DisplayName.Split(' ');
                            if (splits.Length > 1)
                            {
                                fname = splits[0];
                                lname = splits[splits.Length - 1];
                            }
                            else if (splits.Length == 1)
                            {
                                fname = splits[0];
                            }

                            // Only topics without a response get a table row. A topic that has a
                            // response is left out of the table but still reaches the flag updates
                            // below.
                            if (String.IsNullOrEmpty(g.Response) == true)
                            {
                                topicPlaced = true;
                                Cell cell1a = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Left, false, false, false, widths[0], "");
                                Cell cell2a = OfficeWordAPIUtil.CreateCell(fname, HorizontalAlignmentType.Left, false, false, false, widths[1], "");
                                Cell cell3a = OfficeWordAPIUtil.CreateCell(lname, HorizontalAlignmentType.Left, false, false, false, widths[2], "");
                                Cell cell4a = OfficeWordAPIUtil.CreateCell(cname, HorizontalAlignmentType.Left, false, false, false, widths[3], "");
                                Cell cell5a = OfficeWordAPIUtil.CreateCell(caddress, HorizontalAlignmentType.Left, false, false, false, widths[4], "");
                                Row CurrentRow19a = new Row();
                                CurrentRow19a.Add(cell1a);
                                CurrentRow19a.Add(cell2a);
                                CurrentRow19a.Add(cell3a);
                                CurrentRow19a.Add(cell4a);
                                CurrentRow19a.Add(cell5a);
                                OfficeWordAPIUtil.AddRowToTable(table, CurrentRow19a, 1);
                            }

                            // For example, two counted topics, one answered and one blank, give
                            // hasIssues true and areMitigated false. If both are answered,
                            // hasIssues is true and areMitigated keeps its incoming value.
                            hasIssues = true;
                            areMitigated = areMitigated && (String.IsNullOrEmpty(g.Response) == false);
                        }
                    }
                    // The table is appended whenever generic1 is non-empty, even if every topic
                    // was answered or skipped and it holds only the header row.
                    doc.Body.Add(table);
                }
                // This sentence appears when no data row was written. That covers an empty
                // generic1, as well as the case where every topic was skipped or already answered.
                if (!topicPlaced)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S20", "Users are assigned unique logins. No potential generic accounts found."), HorizontalAlignmentType.Left, true);
                }
            }
        }
    }
}
