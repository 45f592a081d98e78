/*
 * Writes the PCI DSS 8.1.1 unique-user-identification section into a Word document. It adds a
 * bookmark, heading, bordered requirement block and fixed explanatory text, then looks for
 * generic-account findings in the compensating controls worksheet survey. Each flagged topic whose
 * response is empty becomes a table row naming the account, with the user resolved from the
 * assessment data. If no such row is written, a closing sentence says no potential generic
 * accounts were found.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// Holds only static members; the section is produced by one call to AddReportSection.
    /// </summary>
    class DssSection8_1_1
    {
        /// <summary>
        /// Font used for most runs in this section; being public and static, changing it affects
        /// every later call.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad)
        {
            OfficeApiUtil.AddBookmark("Section2.8.1.1", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.1.1 Unique User Identification", "Heading41", PciEvidence._defaultFontName);
            Paragraph requirementParagraph = OfficeApiUtil.GetPCiDssRequirementParagraph("8.1.1", "Assign all users a unique ID before allowing them to access system components or cardholder data.", _defaultFontName, 22);
            // Left empty, it sits between the requirement and guidance paragraphs inside the
            // bordered block.
            Paragraph testParagraph = new Paragraph();
            Paragraph guidanceParagraph = OfficeApiUtil.GetPCiDssGuidanceParagraph("By ensuring each user is uniquely identified- instead of using one ID for several employees- an organization can maintain individual responsibility for actions and an effective audit trail per employee. This will help speed issue resolution and containment when misuse or malicious intent occurs.", PciEvidence._defaultFontName, 22);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { requirementParagraph, testParagraph, guidanceParagraph });
            OfficeApiUtil.AddEmptyParagraph(doc);

            OfficeApiUtil.AddParagraph(doc, @"We employ the use of Windows Authenticated users as a means for unique user identification.", HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // The report names in runs 2, 4 and 6 are created with extra formatting flags that
            // differ from the plain connecting text around them.
            Run helpRun1 = OfficeApiUtil.CreateRun(@"As part our regular review of system activity, we validate the list of current users and identify former employees and third parties who may still have access. This review involves looking at audit logs, access reports, and reviewing security incident tracking reports. During the review, generic accounts logins are also identified for further investigation. See the ", _defaultFontName, 22, false, false);
            Run helpRun2 = OfficeApiUtil.CreateRun("User Identification Worksheet", _defaultFontName, 22, false, true, true);
            Run helpRun3 = OfficeApiUtil.CreateRun(", ", _defaultFontName, 22, false, false);
            Run helpRun4 = OfficeApiUtil.CreateRun("User Behavior Analysis", _defaultFontName, 22, false, true, true);
            Run helpRun5 = OfficeApiUtil.CreateRun(", and ", _defaultFontName, 22, false, false);
            Run helpRun6 = OfficeApiUtil.CreateRun("Login History by Computer Report", _defaultFontName, 22, false, true, true);
            Run helpRun7 = OfficeApiUtil.CreateRun(".", _defaultFontName, 22, false, false);
            Paragraph helpParagraphy = new Paragraph();
            helpParagraphy.Add(helpRun1);
            helpParagraphy.Add(helpRun2);
            helpParagraphy.Add(helpRun3);
            helpParagraphy.Add(helpRun4);
            helpParagraphy.Add(helpRun5);
            helpParagraphy.Add(helpRun6);
            helpParagraphy.Add(helpRun7);
            doc.Body.Add(helpParagraphy);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            Survey.Model.Survey survey = null;

            // Only the first survey with the compensating controls worksheet title is used. With
            // none, the method ends here and neither the findings nor the closing sentence is
            // written.
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET))
            {
                survey = s;
                break;
            }

            if (survey != null)
            {
                // Generic-account findings are the topics with id "GENERIC"; with none, no table
                // is built.
                List<Topic> topics = SurveyHelper.GetTopicWithId(survey, "GENERIC");
                // Becomes true once any row is written to the table; it alone decides whether the
                // closing sentence appears.
                bool remediated = false;
                if (topics.Count > 0)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    Paragraph genericParagraph = new Paragraph();
                    Run genericRun = OfficeApiUtil.CreateRun(@"Potential Generic Accounts found", _defaultFontName, 22, true, true, true);
                    genericRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                    genericParagraph.Add(genericRun);
                    doc.Body.Add(genericParagraph);

                    OfficeApiUtil.AddParagraph(doc, "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the CDE.  If access is deemed inappropriate, further action should be taken to ensure the situation is remediated.  ", HorizontalAlignmentType.Justified, _defaultFontName, 22, true, true, new Independentsoft.Office.Word.Color("red"));
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);

                    Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.Single);
                    // Five equal shares of the 100% table width, one per header column.
                    int[] columnWidthPercentages = new int[] { 20, 20, 20, 20, 20 };
                    // Dxa is twentieths of a point, so 50 gives a 2.5 pt inner margin on each
                    // side.
                    table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
                    table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
                    table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);
                    table.Layout = Independentsoft.Office.Word.Tables.TableLayout.Fixed;
                    OfficeApiUtil.AddRowToTable(table, new string[] { "Generic Account", "First Name", "Last Name", "Computer", "IP Address" }, HorizontalAlignmentType.Justified, _defaultFontName, 22, true, false, columnWidthPercentages);

                    foreach (Topic topic in topics)
                    {
                        List<string> tags = topic.Tags;
                        // Topics without tags are skipped; only the first tag is read, as a
                        // numeric user id.
                        if (tags.Count > 0)
                        {
                            int userId = Convert.ToInt32(tags[0]);

                            User user = ad.GetUserById(userId);
                            // Ids that do not match a user in the assessment data are skipped
                            // without a row.
                            if (user == null)
                                continue;

                            string firstName = String.Empty;
                            string lastName = String.Empty;
                            // The first word becomes the first name and the last word the last
                            // name, so "Alex Lee Smith" gives "Alex" and "Smith" and drops the
                            // middle word. A one-word name fills only the first name.
                            string[] nameParts = user.DisplayName.Split(' ');
                            if (nameParts.Length > 1)
                            {
                                firstName = nameParts[0];
                                lastName = nameParts[nameParts.Length - 1];
                            }
                            else if (nameParts.Length == 1)
                            {
                                firstName = nameParts[0];
                            }

                            // Only findings with no response are listed; a topic that has a
                            // response produces no row.
                            if (String.IsNullOrEmpty(topic.Response))
                            {
                                // Rows use size 18 against 22 for the header, and the computer and
                                // IP address cells are left blank.
                                Row genericRow = OfficeApiUtil.AddRowToTable(table, new string[] { user.UserName, firstName, lastName, "", "" }, HorizontalAlignmentType.Justified, _defaultFontName, 18, false, true, columnWidthPercentages);
                                remediated = true;
                            }
                        }
                    }

                    // The style is applied after all rows are added so it covers every row.
                    PciEvidence.ApplyBlueTableStyle(table);
                    doc.Body.Add(table);
                }

                // This also runs when topics exist but every one was skipped, so the sentence can
                // follow a table that holds only its header row.
                if (!remediated)
                    OfficeApiUtil.AddParagraph(doc, "Users are assigned unique logins. No potential generic accounts found.", HorizontalAlignmentType.Justified, _defaultFontName, 22, true, false);

            }
        }
    }
}
